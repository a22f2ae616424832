/*
 * Makes a door driven by the OpenDoor and CloseDoor inputs. Opening fires OnDoorOpen, disables the
 * collider so objects can pass, shows the open sprite and plays openSound. Closing reverses each
 * of these steps. The component keeps no open or closed state, so repeating an input fires its
 * output and sound again. Both inputs rely on Start having cached the collider first.
 */
using Playblack;
using Playblack.Csp;
using Playblack.Extensions;
using UnityEngine;

namespace Assets.Scripts.Logic
{
  [RequireComponent(typeof(SpriteRenderer))]
  [RequireComponent(typeof(Collider2D))]
  [OutputAware("OnDoorOpen", "OnDoorClose")]
  public class FuncVisibleDoor : MonoBehaviour
  {
    private Collider2D doorCollider;

    [SerializeField]
    private SpriteRenderer visualRepresentation;

    [SerializeField]
    private Sprite doorOpenSprite;

    [SerializeField]
    private Sprite doorClosedSprite;

    [SerializeField]
    private AudioClip openSound;

    [SerializeField]
    private AudioClip closeSound;

    public void Start()
    {
      this.doorCollider = this.GetComponent<Collider2D>();
    }

    [InputFunc("OpenDoor")]
    public void OpenDoor()
    {
      this.FireOutput("OnDoorOpen");
      // With the collider off, the door no longer blocks anything or raises trigger callbacks.
      this.doorCollider.enabled = false;
      this.visualRepresentation.sprite = this.doorOpenSprite;
      this.PlaySound(this.openSound);
    }

    [InputFunc("CloseDoor")]
    public void CloseDoor()
    {
      this.FireOutput("OnDoorClose");
      this.doorCollider.enabled = true;
      this.visualRepresentation.sprite = this.doorClosedSprite;
      this.PlaySound(this.closeSound);
    }

    /// <summary>
    /// Plays the clip at 0.55 volume through an AudioSource on this object, adding one on first
    /// use. A null clip is skipped.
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
			audioPlayer.volume = 0.55f;
			audioPlayer.Play();
    }
  }
}
