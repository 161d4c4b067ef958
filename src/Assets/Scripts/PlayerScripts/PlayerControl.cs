using UnityEngine;
using System.Collections;

public class PlayerControl : MonoBehaviour {
    [HideInInspector]
    public bool facingRight = true;					// For determining which way the player is currently facing.

    public float moveForce = 365f;			// Amount of force added to move the player left and right.
    public float maxSpeed = 5f;				// The fastest the player can travel in the x axis.
    public AudioClip[] jumpSounds;	// Array of clips for when the player jumps.
    public AudioSource walkSoundSource;
    public float walkSoundDelay = 0.25f;
    [HideInInspector]
    public bool walking;
    public AudioClip landSound;
    public float landVolume = 0.5f;
    public float jumpForce = 1000f;			// Amount of force added when the player jumps.
    public float jumpPressedForce = 50f;

    [HideInInspector]
    public bool jump;

    public GameObject bulletShot;
    public AudioClip shootSound;
    public AudioClip emptyClipSound;
    public float bulletSpeed = 100f;
    public float shootDelay = 0.3f;

    [HideInInspector]
    public GameProgress gameStats;

    private Transform groundCheckBack;			// A position marking where to check if the player is grounded.
    private Transform groundCheckFront;			// A position marking where to check if the player is grounded.
    private bool grounded;			// Whether or not the player is grounded.
	private Animator anim;
	private Player player;
	private bool jumpPressed;
	private float lastWalkTime;
	private float lastShootTime;

    void Awake() {
        // Setting up references.
        this.groundCheckBack = this.transform.Find("groundCheckBack");
        this.groundCheckFront = this.transform.Find("groundCheckFront");
		this.anim = this.GetComponent<Animator>();
		this.player = this.GetComponent<Player>();

		this.gameStats = GameProgress.Instance;
	}

	void Start() {
		StartCoroutine(this.PlayWalkSound());
	}

	void Update() {
		if (player.isDying) {
			return;
		}

		// The player is grounded if a linecast to the groundcheck position hits anything on the ground layer.
		this.grounded = Physics2D.Linecast(this.transform.position, this.groundCheckBack.position, 1 << LayerMask.NameToLayer("Ground"));  
		this.grounded |= Physics2D.Linecast(this.transform.position, this.groundCheckFront.position, 1 << LayerMask.NameToLayer("Ground"));

		this.anim.SetBool("Jump", !this.grounded);

		this.jumpPressed = Input.GetButton("Jump");
		
		
		if (this.lastShootTime > 0f)
		{
			this.lastShootTime -= Time.deltaTime;
		}


		if (Input.GetButtonDown("Jump") && this.grounded) {
			this.jump = true;
		}
		if (Input.GetButtonDown("Fire1")) {
			this.Shoot();
		}
	}

	void FixedUpdate() {
		if (player.isDying) {
			return;
		}

		float h = Input.GetAxis("Horizontal");

		this.anim.SetBool("Moving", Mathf.Abs(h) >= 0.01f);

        if (Mathf.Abs(this.GetComponent<Rigidbody2D>().velocity.x) > 0 || Mathf.Abs(h) >= 0.01f) {
			if (h * this.GetComponent<Rigidbody2D>().velocity.x < this.maxSpeed) {
				this.GetComponent<Rigidbody2D>().AddForce(Vector2.right * h * this.moveForce);
			}
		}

		if (Mathf.Abs(this.GetComponent<Rigidbody2D>().velocity.x) > this.maxSpeed) {
			this.GetComponent<Rigidbody2D>().velocity = new Vector2(Mathf.Sign(this.GetComponent<Rigidbody2D>().velocity.x) * this.maxSpeed, this.GetComponent<Rigidbody2D>().velocity.y);
		}

		if (h > 0 && !this.facingRight) {
			this.Flip();
		} else if (h < 0 && this.facingRight) {
			this.Flip();
		}

		if (this.jump) {
			// Play a random jump sound.
			this.anim.SetBool("Jump", true);
			var jumpSoundIdx = Random.Range (0, this.jumpSounds.Length);
            this.GetComponent<AudioSource>().PlayOneShot(this.jumpSounds[jumpSoundIdx]);

			// Add a vertical force to the player.
            this.GetComponent<Rigidbody2D>().AddForce(new Vector2(0f, this.jumpForce), ForceMode2D.Impulse);

			// Make sure the player can't jump again until the jump conditions from Update are satisfied.
            this.jump = false;
		}

		if (!this.grounded && this.jumpPressed) {
			this.GetComponent<Rigidbody2D>().AddForce(new Vector2(0f, this.jumpPressedForce));
		}
	}

	private void Flip()
	{
		// Switch the way the player is labelled as facing.
		this.facingRight = !this.facingRight;
		
		// Multiply the player's x local scale by -1.
		Vector3 theScale = this.transform.localScale;
		theScale.x *= -1;
		this.transform.localScale = theScale;
	}

	public void Land()
	{
		this.GetComponent<AudioSource>().PlayOneShot(this.landSound, this.landVolume);
	}

	protected void Shoot()
	{
		if (this.lastShootTime <= 0f)
		{
			this.anim.SetTrigger("Shoot");
			this.lastShootTime = this.shootDelay;
			if (this.gameStats.Bullets > 0)
			{
				this.gameStats.Bullets--;
				var shot = Instantiate(bulletShot);
				shot.transform.position = this.transform.position + (this.facingRight ? new Vector3(14, -1.5f, 0) : new Vector3(-14, -1.5f, 0));
				shot.GetComponent<Rigidbody2D>().AddForce(Vector2.right * this.bulletSpeed * (this.facingRight ? 1 : -1) , ForceMode2D.Impulse);
				if (!this.facingRight) {
					shot.transform.localScale = new Vector3(shot.transform.localScale.x * -1, 1, 1);
				}
				this.GetComponent<AudioSource>().PlayOneShot(this.shootSound);
			}
			else
			{
				this.GetComponent<AudioSource>().PlayOneShot(this.emptyClipSound);
			}
		}
	}

	IEnumerator PlayWalkSound()
	{
		while (true)
		{
			this.lastWalkTime += Time.deltaTime;
			if (this.walking && this.lastWalkTime >= this.walkSoundDelay) {
				var randVal = Random.Range(-1, 5);
				if (randVal == -1)
				{
					this.walkSoundSource.pitch = 0.5f;
				}
				else if (randVal == 0)
				{
					this.walkSoundSource.pitch = 1.5f;
				}
				else
				{
					this.walkSoundSource.pitch = 1f;
				}
				this.walkSoundSource.Play();
				this.lastWalkTime = 0;
			}
			if (!this.walking && this.walkSoundSource.isPlaying) {
				this.walkSoundSource.Stop();
			}
			yield return null;
		}
	}
}
