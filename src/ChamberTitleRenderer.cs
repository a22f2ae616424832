/*
 * Shows a chamber title banner once an object tagged "Player" enters this trigger. Update advances
 * a timer and destroys this object after 3 seconds. Meanwhile, OnRenderObject slides the
 * background in, holds it, then slides it out, drawing the title for number 1 to 5 relative to the
 * game camera.
 */
using UnityEngine;

public class ChamberTitleRenderer : MonoBehaviour {

	[SerializeField]
	int number;

	[SerializeField]
	Texture2D backgroundSprite;

	UIRenderer uiRenderer;

	bool isTriggering;
	float timer;

	GameObject gameCamera;

	// Use this for initialization
	void Start () {
		uiRenderer = GetComponent<UIRenderer>();
		gameCamera = GameObject.Find("Game Camera");
		isTriggering = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (!isTriggering)
			return;

		timer += Time.deltaTime;
		//end of title display, destroy it
		if (timer > 3)
			GameObject.Destroy(this.gameObject);
	}

	void OnRenderObject() {
		if (!isTriggering)
			return;

		// offset is the visible fraction of the banner: it rises from 0 to 1 over the first half
		// second, stays at 1, then falls back to 0 between 2.5 and 3 seconds. At timer 2.75, for
		// example, it is 1 - (0.25 * 2) = 0.5.
		float offset = 1;
		if (timer < 0.5f)
			offset = timer * 2;
		else if (timer > 2.5f) {
			offset = (timer - 2.5f) * 2;
			offset = -offset + 1;
		}

		// Turns the fraction into a y position: at full visibility the sprite sits at 100 minus
		// its height, and at 0 it sits at 100.
		offset = 100 - backgroundSprite.height * offset;
		uiRenderer.DrawSprite(backgroundSprite, new Vector3(-160, offset, 0) + gameCamera.transform.position);
		string text = string.Empty;
		if (number == 1)
			text = "Chamber 1:]DENIAL";
		else if (number == 2)
			text = "Chamber 2:]ANGER";
		else if (number == 3)
			text = "Chamber 3:]BARGAINING";
		else if (number == 4)
			text = "Chamber 4:]DEPRESSION";
		else if (number == 5)
			text = "Chamber 5:]ACCEPTANCE";

		// The text is centred horizontally by shifting it left by half its width, and placed 46
		// units above the banner's y.
		uiRenderer.DrawTextShadowed(text, new Vector3(-uiRenderer.getTextSize(text).x / 2.0f, offset + 46, 0) + gameCamera.transform.position, Color.white, Color.black);
	}

	//is called by the trigger to make the title appear over the player
	void OnTriggerEnter2D(Collider2D collider) {
		// Entering again while the title is showing does not restart the timer.
		if (isTriggering)
			return;

		if (collider.tag == "Player") {
			isTriggering = true;
			timer = 0;
		}
	}
}
