using UnityEngine;

public class ContactPlayerKiller : MonoBehaviour
{
    //kill the player when he moves into the contacted area
    void OnTriggerEnter2D (Collider2D collider)
    {
        // The trigger check skips the player's own trigger colliders, so only the solid body
        // kills.
        if (collider.tag == "Player" && !collider.isTrigger)
        {
            PlayerController player = collider.gameObject.GetComponent<PlayerController>();
            // This assumes every "Player" tagged object has a PlayerController.
            player.Kill(true);
        }
    }
}
