/*
 * Drives the player each frame. While the player is alive and allowMove is true, the mouse sets
 * the facing, the axes set the velocity, left click fires or breaks the hook, and Use triggers an
 * interaction. While hasHook is true, looking and walking stop, but the hook can still be broken.
 * The flashlight is carried, picked up and dropped whether or not movement is allowed. Kill marks
 * the player dead, breaks the hook, zeroes the velocity and drops or destroys the flashlight.
 * After that, any key loads the Credits scene. Start needs an AudioSource on the first child and
 * an active object named Flashlight.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using Playblack;
using Playblack.Csp;
using Assets.Scripts.Hooking;

public class PlayerController :  MonoBehaviour
{
	[SerializeField]
	private GameObject hookPrefab;

	[SerializeField]
	private float movementSpeed;
	[SerializeField]
	private float turnSpeed;

	[SerializeField]
	private Assets.Scripts.InteractionDetector interactor;

	[SerializeField]
	private GameObject hookSoundHelper;

	public HookController CurrentHook { get; set; }

	public bool hasHook
	{
		get;
		set;
	}

	public bool allowMove
	{
		get;
		set;
	}

	public bool dead
	{
		get;
		private set;
	}

	Animator animator;
	Rigidbody2D rigidBody;
	FlashlightController flashlightController;
	AudioSource audioPlayer;

	// Use this for initialization
	void Start ()
	{
		this.dead = false;
    // This child's AudioSource plays the death sound in Kill.
    this.audioPlayer = this.transform.GetChild(0).GetComponent<AudioSource>();
		this.animator = this.GetComponent<Animator>();
		this.rigidBody = this.GetComponent<Rigidbody2D>();
		// Find only sees active objects, so the flashlight must be active when Start runs.
		var flashlight = GameObject.Find("Flashlight");
		this.flashlightController = flashlight.GetComponent<FlashlightController>();
		this.allowMove = true;

		this.animator.SetBool("IsDeadOnGround", false);
		this.animator.SetBool("IsDeadFalling", false);
	}

	// Update is called once per frame
	void Update ()
	{
		// Returning here skips DoFlashlight as well, so a flashlight destroyed in Kill is never
		// touched again.
		if (this.dead)
		{
			if (Input.anyKeyDown)
			{
				SceneManager.LoadScene("Credits");
			}

			return;
		}

		// StopMovement clears allowMove, which also disables the hook. Flashlight handling still
		// runs below.
		if (this.allowMove)
		{
			if (this.hasHook == false)
			{
				this.DoMouseLook();
				this.DoMovement();
			}
			this.DoHook();
		}

		this.DoFlashlight();
	}

	private void DoMouseLook()
	{
		// The direction is measured from the screen centre. For example, a cursor straight above
		// the centre gives an atan2 of 90°, minus 90 gives 0, so the transform's up axis points at
		// the cursor.
		var direction = (Vector2)(Input.mousePosition - new Vector3(Screen.width / 2.0f, Screen.height / 2.0f));

		// A cursor exactly at the centre has no direction, so the current rotation is kept.
		if (direction.magnitude < Mathf.Epsilon)
		{
			return;
		}

		var angle = (Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg) - 90;

		// The Slerp factor turnSpeed*deltaTime closes a fraction of the remaining angle each
		// frame, so turning eases in rather than running at a fixed speed.
		this.transform.rotation = Quaternion.Slerp(this.transform.rotation, Quaternion.AngleAxis(angle, Vector3.forward), this.turnSpeed * Time.deltaTime);
	}

	private void DoMovement()
	{
		var horizontal = Input.GetAxis("Horizontal");
		var vertical = Input.GetAxis("Vertical");

		// The velocity is replaced every frame. Axis values lie between -1 and 1, so holding both
		// at 1 gives a speed of about 1.41*movementSpeed.
		this.Move(new Vector2(horizontal * movementSpeed, vertical * movementSpeed));
		// The 0.1 dead zone keeps small axis drift from starting the walk animation.
		this.animator.SetBool("IsMoving", Mathf.Abs(horizontal) > 0.1f || Mathf.Abs(vertical) > 0.1f);

    if (Input.GetButtonDown("Use"))
    {
      this.interactor.Interaction(this);
    }
	}

	[InputFunc("StopMovement")]
	public void StopMovement()
	{
		this.allowMove = false;
		// The velocity is cleared here because, with allowMove false, Update no longer calls Move
		// to overwrite it.
		this.rigidBody.velocity = Vector2.zero;
		this.animator.SetBool("IsMoving", false);
	}

	[InputFunc("StartMovement")]
	public void StartMovement()
	{
		this.allowMove = true;
	}

	public void Move(Vector2 direction)
	{
		this.rigidBody.velocity = direction;
	}

	public void Push(Vector2 direction, ForceMode2D forceMode = ForceMode2D.Force)
	{
		this.rigidBody.AddForce(direction, forceMode);
	}

	private void DoHook()
	{
		if (Input.GetMouseButtonDown(0))
		{
			// A click while a hook is attached breaks that hook instead of firing a new one.
			if (this.hasHook && this.CurrentHook != null)
			{
				this.CurrentHook.BreakHook();
				this.CurrentHook = null;
				return;
			}

			// The new hook starts at the player and travels along transform.up, which DoMouseLook
			// turns toward the cursor.
			var hook = Object.Instantiate(this.hookPrefab);
			hook.transform.position = this.transform.position;
			var hookController = hook.GetComponent<HookController>();
			hookController.direction = this.transform.up;
			hookController.Prepare(this, this.hookSoundHelper);
			this.CurrentHook = hookController;
		}
	}

	private void DoFlashlight()
	{
		if (this.flashlightController.isHeld)
		{
			// A held flashlight sits 8 units to the player's right and 3 units ahead, in the
			// player's own axes, and faces the same way.
			this.flashlightController.transform.position = (this.transform.position + (this.transform.right * 8.0f) + this.transform.up * 3.0f);
			this.flashlightController.transform.up = this.transform.up;
			this.flashlightController.SetHighlight(false);

			if (Input.GetMouseButtonDown(1))
			{
				this.flashlightController.isHeld = false;
			}
		}
		else
		{
			// A dropped flashlight within 24 units is highlighted and can be picked up with right
			// click.
			if ((this.flashlightController.transform.position - this.transform.position).magnitude < 24)
			{
				this.flashlightController.SetHighlight(true);

				if (Input.GetMouseButtonDown(1))
				{
					this.flashlightController.isHeld = true;
				}
			}
			else
			{
				this.flashlightController.SetHighlight(false);
			}
		}
	}

	public void Kill(bool fall)
	{
    this.audioPlayer.Play();
		this.dead = true;
		// Update no longer moves the dead body, so the hook's pull and the last velocity stop here.
		if (this.CurrentHook != null)
		{
			this.CurrentHook.BreakHook();
		}
		this.rigidBody.velocity = Vector2.zero;

		// In a fall the flashlight is destroyed. Otherwise it is switched off and left beside the
		// body, 13 units right and 16 ahead, turned by 110 degrees.
		if (fall)
		{
      Destroy(this.flashlightController.gameObject);
			this.animator.SetBool("IsDeadFalling", true);
    }
    else
		{
			this.animator.SetBool("IsDeadOnGround", true);
			this.flashlightController.Kill();
			this.flashlightController.isHeld = false;
			this.flashlightController.transform.position = (this.transform.position + (this.transform.right * 13.0f) + this.transform.up * 16.0f);
			this.flashlightController.transform.Rotate(Vector3.forward, 110);
		}
	}
}
