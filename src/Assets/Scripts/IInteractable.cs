/*
 * Contract for player-usable objects that expose their world position.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public interface IInteractable
    {
        void Interact(PlayerController player);
        Vector3 Position { get; }
    }
}
