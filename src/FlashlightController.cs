/*
 * Flickers the flashlight's light cone by toggling its renderer at random intervals, playing a
 * random flicker clip each time the cone turns off. SetHighlight swaps the flashlight sprite for
 * highlighting. Kill marks it dying and lowers the upper bounds of both interval ranges, so later
 * on and off periods are capped shorter. Start expects child 0 to hold the flashlight sprite and
 * child 1 the cone.
 */
using UnityEngine;

public class FlashlightController : MonoBehaviour {

	[SerializeField]
	Sprite normalSprite;
	[SerializeField]
	Sprite hightlighedSprite;
    [SerializeField]
    AudioClip[] flickerSoundFX;

    SpriteRenderer flashlightSpriteRenderer;
	SpriteRenderer lightconeSpriteRenderer;

    AudioSource audioPlayer;

    //timers for lightcone flickering
    [SerializeField]
    float minimalTimeOn, maximalTimeOn, minimalTimeOff, maximalTimeOff;
	float changeTime;

    public bool isHeld { get; set; }
    public bool dying { get; private set; }

    public void Kill()
    {
        dying = true;
        // Resetting changeTime to 0 makes the next Update toggle the cone immediately.
        changeTime = 0;

        maximalTimeOn = 0.4f;
        maximalTimeOff = 0.7f;
    }

	// Use this for initialization
	void Start () {
		flashlightSpriteRenderer = transform.GetChild(0).GetComponent<SpriteRenderer>();
		lightconeSpriteRenderer = transform.GetChild(1).GetComponent<SpriteRenderer>();

        audioPlayer = GetComponent<AudioSource>();

        isHeld = true;
        dying = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (Time.time > changeTime) {
			lightconeSpriteRenderer.enabled = !lightconeSpriteRenderer.enabled;
			if (lightconeSpriteRenderer.enabled) {
				// Each toggle schedules the next one; with on times of 1 to 3 at Time.time 10, the
				// cone stays lit until somewhere between 11 and 13.
				changeTime = Time.time + Random.Range(minimalTimeOn, maximalTimeOn);
			} else {
				// flickerSoundFX needs at least one clip, since the index is drawn from 0 up to
				// its length.
				audioPlayer.clip = flickerSoundFX[Random.Range(0, flickerSoundFX.Length)];
                audioPlayer.Play();

				changeTime = Time.time + Random.Range(minimalTimeOff, maximalTimeOff);
			}
		}
	}

	public void SetHighlight(bool set) {
		if (set)
			flashlightSpriteRenderer.sprite = hightlighedSprite;
		else
			flashlightSpriteRenderer.sprite = normalSprite;
	}
}
