/*
 * Tracks interactable objects inside this object's 2D trigger and forwards an interaction request
 * to them. Trigger enter and exit maintain the list, filtered by an optional tag. Interaction
 * calls each tracked object with the requesting controller, first dropping entries that are more
 * than 24 units from that controller.
 */
using System.Collections.Generic;
using Playblack.Extensions.Common;
using UnityEngine;

namespace Assets.Scripts
{
    public class InteractionDetector : MonoBehaviour
    {
        [SerializeField]
        private string relevantTag;

        private List<IInteractable> interactables;

        private void Start()
        {
            interactables = new List<IInteractable>();
        }

        public void Interaction(PlayerController controller)
        {
            // Removing inside the loop is paired with i-- so the element that shifts into slot i
            // is not skipped. For example, with three entries where the first is too far, the
            // second becomes index 0 and is checked next.
            for (int i = 0; i < interactables.Count; i++)
            {
                if ((interactables[i].Position - controller.gameObject.transform.position).magnitude > 24)
                {
                    interactables.RemoveAt(i);
                    i--;
                    continue;
                }

                interactables[i].Interact(controller);
            }
        }

        public void OnTriggerEnter2D(Collider2D other)
        {
            // A null or empty tag accepts every collider.
            if (string.IsNullOrEmpty(relevantTag) || other.gameObject.CompareTag(relevantTag))  //check for correct object
            {
                IInteractable interactable = other.gameObject.GetComponent<IInteractable>();
                // The Contains check keeps an object from being listed twice when its trigger
                // enter fires again.
                if (interactable != null && !interactables.Contains(interactable))
                {
                    interactables.Add(interactable);
                }
            }
        }

        public void OnTriggerExit2D(Collider2D other)
        {
            if (string.IsNullOrEmpty(relevantTag) || other.gameObject.CompareTag(relevantTag))  //check for correct object
            {
                IInteractable interactable = other.gameObject.GetComponent<IInteractable>();
                if (interactable != null)
                {
                    interactables.Remove(interactable);
                }
            }
        }
    }
}
