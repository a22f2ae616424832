/*
 * A fired hook that is pushed by physics impulses until it hits something. It then either pulls
 * the player toward a "Hookable" surface or drags a "Pullable" object toward the player, placing
 * chain elements between player and hook every frame. Prepare must be called with the owning
 * player and a sound-helper object before the first Update, because Update, the collision handler
 * and PlaySound all use them. Each ending goes through BreakHook, which destroys the chain and the
 * hook, clears the player's hook fields and notifies any pulled object.
 */
using UnityEngine;
using Assets.Scripts.Hooking;

public class HookController : MonoBehaviour {

	/// <summary>
	/// Extending flies outward, Hooking draws the player toward the anchored hook, and Pulling
	/// drags the hooked object toward the player.
	/// </summary>
	enum HookState { Extending, Hooking, Pulling };

	HookState hookState;

	public Vector3 direction;

	[SerializeField]
	GameObject chainElementPrefab;
	[SerializeField]
	float movementSpeed;
	[SerializeField]
	int numChainElements;

	[SerializeField]
	float range;
	[SerializeField]
	float hookingSpeed;
	[SerializeField]
	float pullingSpeed;

	[SerializeField]
	AudioClip hookHitSound;
	[SerializeField]
	AudioClip hookBreakSound;

    [SerializeField]
    private AudioSource hookExtendingSound, hookRetractingSound;

	PlayerController player;
	GameObject hookSoundHelper;
	GameObject[] chainElements;

	Vector3 startPosition;
	Vector3 pullVector;

	Rigidbody2D rb;

	IPullable pullObject;

	// Use this for initialization
	void Start () {
		// The chain elements are spawned once and reused, with only their positions updated each
		// frame.
		chainElements = new GameObject[numChainElements];
		for (int i = 0; i < numChainElements; i++) {
			chainElements[i] = Instantiate(chainElementPrefab);
		}

		hookState = HookState.Extending;
		startPosition = this.transform.position;

		rb = GetComponent<Rigidbody2D>();
		
		StartExtendSound();
	}
	
	// Update is called once per frame
	void Update () {
		if (hookState == HookState.Extending) {  //hookshot flies as long as it does not reach the max range
			// An impulse is added every frame while extending, so speed keeps building until a
			// collision zeroes velocity or the distance from the launch point exceeds range.
			rb.AddForce(direction * movementSpeed, ForceMode2D.Impulse);
			if ((startPosition - this.transform.position).magnitude > range) {
				BreakHook();
			}
		} else if (hookState == HookState.Hooking) {  //player is moving twoards hookshot until lose hooking range
			Vector3 hookDirection = this.transform.position - player.transform.position;
			// Within 24 units the player has reached the hook, so the hook breaks instead of
			// pushing further.
			if (hookDirection.magnitude < 24) {
				BreakHook();
			} else {
				player.Push(hookDirection.normalized * hookingSpeed, ForceMode2D.Impulse);
			}
		} else if (hookState == HookState.Pulling) {  //hookshot is moving twoards player until collision with player - detection via hook colliders
			Vector3 hookDirection = player.transform.position - this.transform.position;

			//break hook if player has to close or 
			//hookshot is not attached to the pulled object like crates
			if (hookDirection.magnitude < 25 || Vector3.Dot(-hookDirection.normalized, player.transform.up) < 0.35f) {
				BreakHook();
			} else {
				// pullVector was fixed at the moment of hooking, so the object keeps being pushed
				// along that original object-to-player direction rather than being re-aimed each
				// frame.
				pullObject.Push(pullVector.normalized * pullingSpeed, ForceMode2D.Impulse);
			}
		}

		PositionChainElements();
	}

	//end of flight, hits a platform or a box
	void OnCollisionEnter2D(Collision2D collision) {
		// Every collision stops the hook, but only a collision while Extending changes its state.
		rb.velocity = Vector2.zero;
		if (hookState == HookState.Extending) {
			if (collision.gameObject.CompareTag("Hookable")) {
				hookState = HookState.Hooking;
				PlaySound(hookHitSound);
				
				StopExtendSound();
				StartRetractSound();
			} else if (collision.gameObject.CompareTag("Pullable")) {
				pullObject = collision.gameObject.GetComponent<IPullable>();

				if (pullObject != null) {
					hookState = HookState.Pulling;

					// Parenting to the hooked object makes the hook travel along with it while
					// pulling.
					this.transform.SetParent(collision.gameObject.transform);
					pullObject.StopMovement();
					pullObject.OnHook(this);

					pullVector = player.transform.position - collision.gameObject.transform.position;
					PlaySound(hookHitSound);
					
					StopExtendSound();
					StartRetractSound();
				} else {
					BreakHook();
				}
			} else {
				BreakHook();
			}
		}
	}

	//chainelement positioning between player and hookshot
	void PositionChainElements() {
		Vector3 direction = this.transform.position - player.transform.position;
		for (int i = 0; i < numChainElements; i++) {
			// Elements sit at i/numChainElements of the way from player to hook. With 4 elements
			// they land at 0, 0.25, 0.5 and 0.75, so the first sits on the player and the last
			// falls one step short of the hook.
			float perc = (float)i / numChainElements;
			chainElements[i].transform.position = player.transform.position + direction * perc;
		}
	}

	public void BreakHook() {
		foreach (GameObject go in chainElements)
			GameObject.Destroy(go.gameObject);
		
		player.hasHook = false;
		GameObject.Destroy(this.gameObject);
		player.CurrentHook = null;

		if (pullObject != null)
			pullObject.OnHookBreak();

		// This still runs after the Destroy call because Unity destroys objects at the end of the
		// frame. The clip plays on the separate helper object, so it isn't cut off along with the
		// hook.
		PlaySound(hookBreakSound);
	}

	public void Prepare(PlayerController controller, GameObject hookSoundHelper) {
		player = controller;
		player.hasHook = true;
		this.hookSoundHelper = hookSoundHelper;
	}

    //sound functions, because extending sound has to run continuously
	protected void StartExtendSound() {
		hookExtendingSound.Play();
	}

	protected void StopExtendSound() {
        hookExtendingSound.Stop();
    }

	protected void StartRetractSound() {
        hookRetractingSound.Play();
    }

	protected void StopRetractSound() {
        hookRetractingSound.Stop();
    }

	/// <summary>
	/// Reuses the helper's AudioSource or adds one, plays the clip at 0.45 volume, and stops the
	/// retract sound, so any hit or break sound ends the retract sound.
	/// </summary>
	protected void PlaySound(AudioClip sound) {
		if (sound == null)
			return;

		AudioSource audioSource = hookSoundHelper.GetComponent<AudioSource>();
		if (audioSource == null)
			audioSource = hookSoundHelper.AddComponent<AudioSource>();

		audioSource.clip = sound;
		audioSource.Play();
		audioSource.volume = 0.45f;

		StopRetractSound();
	}
}
