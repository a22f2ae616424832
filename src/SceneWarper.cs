/*
 * Loads the TheEnd scene when a collider tagged Player enters this trigger.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneWarper : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.tag == "Player")
		{
			SceneManager.LoadScene("TheEnd");
		}
	}
}
