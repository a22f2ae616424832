/*
 * Adds visuals and sound to FuncTrigger. On an accepted enter it shows the triggered sprite and
 * active glow and plays turnOnSound. On an accepted exit it restores the default sprite and
 * inactive glow and plays turnOffSound. It then calls the base method, which fires the output. The
 * overrides repeat the base's once-check and tag checks, so sprites and sound change only when the
 * base is also going to fire. The base runs the same checks again on unchanged state, so they pass
 * there too.
 */
using UnityEngine;

namespace Assets.Scripts.Logic
{
  public class FuncTriggerVisual : FuncTrigger
  {
    [SerializeField]
    private Sprite triggeredStateSprite;

    [SerializeField]
    private Sprite defaultStateSprite;

    [SerializeField]
    private Sprite glowActiveSprite;

    [SerializeField]
    private Sprite glowInactiveSprite;

    [SerializeField]
    private SpriteRenderer handledSpriteRenderer;

    [SerializeField]
    private SpriteRenderer glowRepresentation;

    [SerializeField]
    private AudioClip turnOnSound;

    [SerializeField]
    private AudioClip turnOffSound;

    public override void OnTriggerEnter2D(Collider2D other)
    {
      // This check has to be repeated here because the visuals run before the base call. Without
      // it, a repeat or a filtered-out collider would still swap the sprites and play the sound.
      if (this.triggerEnteredOnce && this.triggerOnce == true)
      {
        return;
      }
      if (string.IsNullOrEmpty(this.triggerTag) == false &&
        string.IsNullOrEmpty(this.secondTriggerTag) == true &&
        other.gameObject.CompareTag(this.triggerTag) == false)
      {
        return;
      }
      if (string.IsNullOrEmpty(this.triggerTag) == true &&
        string.IsNullOrEmpty(this.secondTriggerTag) == false &&
        other.gameObject.CompareTag(this.secondTriggerTag) == false)
      {
        return;
      }
      if (string.IsNullOrEmpty(this.triggerTag) == false &&
        string.IsNullOrEmpty(this.secondTriggerTag) == false &&
        other.gameObject.CompareTag(this.triggerTag) == false &&
        other.gameObject.CompareTag(this.secondTriggerTag) == false)
      {
        return;
      }

      // triggerEnteredOnce is still false at this point; the base call below is what sets it.
      this.handledSpriteRenderer.sprite = this.triggeredStateSprite;
      this.glowRepresentation.sprite = this.glowActiveSprite;
      this.PlaySound(this.turnOnSound);
      // The base re-runs the same filters on the same collider, fires OnTriggerEnter and marks the
      // enter as done.
      base.OnTriggerEnter2D(other);
    }

    public override void OnTriggerExit2D(Collider2D other)
    {
      // With triggerOnce, the exit visuals and sound also happen only once, so after that the
      // default sprite stays shown.
      if (this.triggerExitedOnce && this.triggerOnce == true)
      {
        return;
      }
      if (string.IsNullOrEmpty(this.triggerTag) == false &&
        string.IsNullOrEmpty(this.secondTriggerTag) == true &&
        other.gameObject.CompareTag(this.triggerTag) == false)
      {
        return;
      }
      if (string.IsNullOrEmpty(this.triggerTag) == true &&
        string.IsNullOrEmpty(this.secondTriggerTag) == false &&
        other.gameObject.CompareTag(this.secondTriggerTag) == false)
      {
        return;
      }
      if (string.IsNullOrEmpty(this.triggerTag) == false &&
        string.IsNullOrEmpty(this.secondTriggerTag) == false &&
        other.gameObject.CompareTag(this.triggerTag) == false &&
        other.gameObject.CompareTag(this.secondTriggerTag) == false)
      {
        return;
      }

			this.handledSpriteRenderer.sprite = this.defaultStateSprite;
      this.glowRepresentation.sprite = this.glowInactiveSprite;
      this.PlaySound(this.turnOffSound);
      // The base fires OnTriggerExit and sets triggerExitedOnce, which ends later exits when
      // triggerOnce is set.
      base.OnTriggerExit2D(other);
    }

    /// <summary>
    /// Plays at 0.65 volume through a single AudioSource on this object, added on first use. An
    /// exit that closely follows an enter replaces the on-sound with the off-sound.
    /// </summary>
    protected void PlaySound(AudioClip sound)
    {
      if (sound == null)
      {
        return;
      }

			var audioPlayer = this.GetComponent<AudioSource>();
      if (audioPlayer == null)
      {
        audioPlayer = this.gameObject.AddComponent<AudioSource>();
      }

			audioPlayer.clip = sound;
			audioPlayer.volume = 0.65f;
			audioPlayer.Play();
    }
  }
}
