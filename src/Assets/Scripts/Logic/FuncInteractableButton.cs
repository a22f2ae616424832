/*
 * Makes a toggle button the player can interact with. Each accepted Interact call flips isOn,
 * fires OnInteractionTriggered, and then fires OnTurnOn or OnTurnOff to match the new state. It
 * also swaps the button and glow sprites and plays the matching clip. With onlyTurnOn set, only
 * the first interaction is accepted, so the button ends up on and stays on. PlaySound plays the
 * clips through an AudioSource on the same object, adding one if there is none.
 */
using Assets.Scripts;
using Playblack;
using Playblack.Csp;
using Playblack.Extensions;
using UnityEngine;

namespace Assets.Scripts.Logic
{
  [OutputAware("OnInteractionTriggered", "OnTurnOn", "OnTurnOff")]
  public class FuncInteractableButton : MonoBehaviour, IInteractable
  {
    [SerializeField]
    private SpriteRenderer visualRepresentation;

    [SerializeField]
    private SpriteRenderer glowRepresentation;

    [SerializeField]
    private Sprite buttonActiveSprite;

    [SerializeField]
    private Sprite buttonInactiveSprite;

    [SerializeField]
    private Sprite glowActiveSprite;

    [SerializeField]
    private Sprite glowInactiveSprite;

    [SerializeField]
    private bool onlyTurnOn;

    [SerializeField]
    private AudioClip turnOnSound;

    [SerializeField]
    private AudioClip turnOffSound;

    private bool wasTriggered = false;
    private bool isOn;

    public Vector3 Position
    {
      get
      {
        return this.transform.position;
      }
    }

    public void Interact(PlayerController player)
    {
      // isOn starts false, so the one interaction that onlyTurnOn allows always turns the button
      // on. Every later call returns before any output fires.
      if (this.onlyTurnOn && this.wasTriggered)
      {
        return;
      }

      this.FireOutput("OnInteractionTriggered");
      this.wasTriggered = true;
      this.isOn = !this.isOn;

      if (this.isOn)
      {
        this.visualRepresentation.sprite = this.buttonActiveSprite;
        this.glowRepresentation.sprite = this.glowActiveSprite;
        this.PlaySound(this.turnOnSound);
        this.FireOutput("OnTurnOn");
      }
      else
      {
        this.visualRepresentation.sprite = this.buttonInactiveSprite;
        this.glowRepresentation.sprite = this.glowInactiveSprite;
        this.PlaySound(this.turnOffSound);
        this.FireOutput("OnTurnOff");
      }
    }

    protected void PlaySound(AudioClip sound)
    {
      if (sound == null)
      {
        return;
      }

      // The source added on the first call is found again on later calls. A new clip therefore
      // replaces whatever is still playing.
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
