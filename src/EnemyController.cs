using UnityEngine;

public class EnemyController : MonoBehaviour {

	//is in idle until the player is detected
	enum EnemyState {  Idle, Attacking, Searching };
	EnemyState enemyState;
	
	[SerializeField]
	private float movementSpeed;
	[SerializeField]
	private float chargingSpeed;
	Animator animator;
	
	GameObject player;
	PlayerController playerController;

	Vector3 lastKnownPlayerPosition;

	// Use this for initialization
	void Start () {
		enemyState = EnemyState.Idle;
		animator = GetComponent<Animator>();

		player = GameObject.Find("Player");
		playerController = player.GetComponent<PlayerController>();
	}
	
	// Update is called once per frame
	void Update () {
		if (playerController.dead)
			return;

		Vector3 playerDirection = player.transform.position - transform.position;
		// Layer 9 is excluded from the sight ray, so objects on it never block vision.
		int layerMask = 1 << 9;
		layerMask = ~layerMask;
		// The ray starts 10 units toward the player so it does not hit the enemy's own collider.
		// Beyond 160 units the player is never seen.
		RaycastHit2D hit = Physics2D.Raycast(this.transform.position + playerDirection.normalized * 10, playerDirection, 160, layerMask);  //a simple raycast that checks if the player is inside an enemies line of sigth
		bool playerInSight = false;
		if (hit)  //something is between enemy and player
			playerInSight = hit.collider.tag == "Player" && Vector3.Dot(playerDirection, this.transform.up) > 0;  //hit object is the player and player is in the field of view

		if (enemyState == EnemyState.Idle) {
			if (playerInSight) {
				lastKnownPlayerPosition = player.transform.position;
				enemyState = EnemyState.Attacking;
				animator.SetTrigger("Attack");
			}
		} else if (enemyState == EnemyState.Attacking) {
			if (playerInSight) {
				//player is in line of sigth -> go in his direction
				transform.position += playerDirection.normalized * chargingSpeed * Time.deltaTime;
				
				//rotate the walker to the player
				Vector2 direction = (Vector2)player.transform.position - (Vector2)this.transform.position;
				// The -90 is there because the sprite faces its local up axis, not the x axis.
				float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90;
				transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
				
				lastKnownPlayerPosition = player.transform.position;

				float distance = direction.magnitude;
				//kill the player the player when he is within a certain distance
				if (distance < 15)
					playerController.Kill(false);
			} else {
				enemyState = EnemyState.Searching;
				animator.SetTrigger("Search");
			}
		} else if (enemyState == EnemyState.Searching) {
			if (playerInSight) {
				lastKnownPlayerPosition = player.transform.position;
				enemyState = EnemyState.Attacking;
				animator.SetTrigger("Attack");
			} else {
				Vector3 diff = lastKnownPlayerPosition - this.transform.position;

				// Within 6 units of the last seen spot, the search gives up and the enemy goes
				// back to idle.
				if (diff.magnitude < 6) {
					enemyState = EnemyState.Idle;
					animator.SetTrigger("Idle");
				} else {
					this.transform.position += diff.normalized * movementSpeed * Time.deltaTime;
				}
			}
		}
	}
}
