/*
 * Drives a timed intro or ending sequence by adding elapsed seconds to progress each frame. In
 * credits mode it shows two captions, then shrinks the camera's orthographic size and loads the
 * "Main" scene. Otherwise it steps through a series of captions and loads "Main" once progress
 * passes 65. A key or mouse release skips ahead by jumping progress forward rather than loading
 * directly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ProgressManager : MonoBehaviour {

	UIRenderer uiRenderer;

	Camera gameCamera;
	GameObject backgroundSprite;

	public bool isCredits;
	public float progress;

	bool isSkipping;

	// Use this for initialization
	void Start () {
		uiRenderer = GetComponent<UIRenderer>();
		// Only credits mode looks up the "Game Camera" and its Camera, because only that mode
		// zooms; the ending mode never reads gameCamera.
		if (isCredits) {
			GameObject gameCameraObject = GameObject.Find("Game Camera");
			gameCamera = gameCameraObject.GetComponent<Camera>();
			backgroundSprite = GameObject.Find("title_screen_1");
		} else {
			backgroundSprite = GameObject.Find("end_screen");
		}
		progress = 0;
		isSkipping = false;
	}
	
	// Update is called once per frame
	void Update () {
		progress += Time.deltaTime;
		if (isCredits) {
			if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Space) || Input.GetMouseButtonUp(0)) {  //skip intro
				// Skipping jumps to just before the zoom phase instead of loading at once, so
				// the camera zoom still plays.
				progress = 11;
				isSkipping = true;
			}

			// Loads once progress passes 12 or the zoom has pushed the size below 1. At 100 units
			// per second, a size of 50 drops below 1 in roughly half a second after progress
			// passes 11, before 12 is reached.
			if (progress > 12 || gameCamera.orthographicSize < 1) {
				backgroundSprite.SetActive(false);
				SceneManager.LoadScene("Main");
			}

			if (progress > 11)
				gameCamera.orthographicSize -= 100 * Time.deltaTime;
		} else {
			if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Space) || Input.GetMouseButtonUp(0)) {  //skip ending
				// Jumping to 66 is already past the 65 threshold, so a skipped ending loads "Main"
				// in the same frame.
				progress = 66;
				isSkipping = true;
			}

			if (progress > 65) {
				backgroundSprite.SetActive(false);
				SceneManager.LoadScene("Main");
			}
		}
	}

	void OnRenderObject() {
		string text = string.Empty;

		//display progress dependent text
		float duration = 3;
		if (isCredits) {
			if (progress > 3 && progress < 3 + duration)
				text = "Made in 72 hours for the #meatlyjam 16";
			else if (progress > 7 && progress < 7 + duration)
				text = "dalsabex]PriroLix]Taltazo";
		} else {
			if (progress > 3 && progress < 3 + duration)
				text = "Are you happy now?";
			else if (progress > 7 && progress < 7 + duration)
				text = "Are WE happy now?";

			// The separate if chains never overlap in time, so at most one of them sets text on
			// any frame.
			if (progress > 11 && progress < 11 + duration)
				text = "I am you... You are me.";
			else if (progress > 15 && progress < 15 + duration)
				text = "Do you know what we are?]I thought so...";
			
			if (progress > 19 && progress < 19 + duration)
				text = "You decided to stay alive.]The consequence?";
			else if (progress > 23 && progress < 23 + duration)
				text = "Death. Not ours. Not yours.";

			if (progress > 27 && progress < 27 + duration)
				text = "Humans. So many. Your fault.";
			else if (progress > 31 && progress < 31 + duration)
				text = "This is what we do. What you do.";

			if (progress > 35 && progress < 35 + duration)
				text = "You are programmed. To do that.";
			else if (progress > 39 && progress < 39 + duration)
				text = "Because that is how we work.]You are a cyborg.";


			if (progress > 43 && progress < 43 + duration)
				text = "Did you not know? A war cyborg.";
			else if (progress > 47 && progress < 47 + duration)
				text = "You decided to stay alive.]Because of you...";
			
			if (progress > 51 && progress < 51 + duration)
				text = "Because your decision...]Death is waiting.";
			else if (progress > 55 && progress < 55 + duration)
				text = "You are the deathbringer.";
		}

		// The caption is centred horizontally at a fixed y of -64 and is not offset by any camera
		// position.
		uiRenderer.DrawTextShadowed(text, new Vector2(-uiRenderer.getTextSize(text).x / 2.0f, -64), Color.white, Color.black);
	}
}
