/*
 * Moves the runner along z in FixedUpdate and, on each tap after Started has been called, jumps
 * and rotates the shared bricks parent 45 degrees toward the direction BricksManager queued. Each
 * turn dequeues one direction and requests one new brick, which keeps the queue length steady.
 * Brick collisions gate jumping, and falling below y = -3 calls Dead, which notifies UImanager and
 * freezes the body two seconds later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Player : MonoBehaviour {

	public int zSpeed = -2;
	public float jumpTime = 0.2f;
	public float turnTime = 0.5f;
	public float jumpAmount = 1f;
	public bool canJump;
	private int score;
	private bool started;
	public Transform bricks;
	private bool playerDead;

	private Animator anim;
	private Rigidbody playerRB;
	private AudioSource audioSource;

	public AudioClip jump;
	public AudioClip dead;
	public AudioClip coin;

	void Start()
	{
		anim = GetComponent <Animator> ();
		audioSource = GetComponent <AudioSource> ();
		canJump = true;
		playerRB = GetComponent<Rigidbody> ();
        GameObject.FindGameObjectWithTag("uimanager").GetComponent<UImanager>().bonusTextUpdate();
	}
	void Update()
	{
        // Mute state is re-read from PlayerPrefs every frame, so a change made elsewhere applies
        // at once.
        if (PlayerPrefs.GetInt("volumeKisik") == 1)
        {
            audioSource.mute = true;
        }
        else
        {
            audioSource.mute = false;
        }

		if (Input.GetKeyDown (KeyCode.Space) || Input.GetMouseButtonDown (0)) 
		{
			// Speed_f is set on any press, but Jump and Turn start together only after Started and
			// while canJump is true.
			anim.SetFloat ("Speed_f", 1);
			if (started && canJump) //AYNI ANDA 2 ÝÞLEM YAPILAMIYOR
			{
				StartCoroutine ("Jump");
				StartCoroutine ("Turn");
			}
		}
	}

	void FixedUpdate()
	{
		if (started && !playerDead)
		{
			// Inside FixedUpdate, Time.deltaTime is the fixed step, so the default zSpeed of -2
			// moves 2 units per second toward negative z.
			transform.position = new Vector3 (transform.position.x,transform.position.y, transform.position.z + Time.deltaTime * zSpeed); //ZAMAN DEGERÝ ILE EKSÝDE GIDIYORUZ
		}

		if (transform.position.y < -3 && !playerDead)
		{
			Dead ();
		}
	}
	
	IEnumerator Jump()
	{
		canJump = false;
		audioSource.PlayOneShot (jump,2);
		playerRB.AddForce (Vector3.up * jumpAmount);
		anim.SetBool ("Jump_b", true); //ANÝMATÖRDE Jump_b yazan degeri true yapmaya yarýyor. DIGERLERÝ ÝCÝNDE BOYLE.

		// With the defaults this waits max(0.2, 0.5) = 0.5 s, though a brick contact in
		// OnCollisionEnter can set canJump back to true sooner.
		yield return new WaitForSeconds (Mathf.Max (jumpTime, turnTime)); //corotuine durdur ve buradan sonra baslat.
		canJump = true;
	}

	IEnumerator Turn()
	{
		ScorePlus(); //ATLADIÐIMIZ BASAMAÐI BURDAN COUNTLUYORUZ.
		float startTime = 0f;
		int direction = bricks.gameObject.GetComponent<BricksManager>().NextTurnDir();
		bricks.gameObject.GetComponent<BricksManager>().OutGenerateBrick(); // one new brick for each one taken
		float startPos = bricks.localRotation.eulerAngles.z;
		// Rotating by -45 times direction undoes the 45 degree step BricksManager gave this brick;
		// for example, 90 with direction 1 goes to 45.
		float lastPos = startPos + (direction * -45); //YÖN 1 ÝSE SAÐA, -1 ÝSE SOLA DÖNÜYOR.
		while (startTime < turnTime) 
		{
			float angle = Mathf.LerpAngle (startPos, lastPos, startTime / turnTime);
			bricks.localEulerAngles = new Vector3 (0,0,angle);
			startTime += Time.deltaTime;
			yield return null;
		}
		bricks.eulerAngles = new Vector3 (0,0,lastPos);

	}

	public void Dead()
	{
		zSpeed = 0;
		canJump = false;
		playerDead = true;
        GameObject.FindGameObjectWithTag("uimanager").GetComponent<UImanager>().PlayerDead();
		audioSource.PlayOneShot (dead, 1);
		anim.SetBool ("Jump_b", false);
		anim.SetBool ("Grounded_b", false);
		Invoke ("playerKinematic", 2); //COROUTINE Ý DEGÝL, FONKSÝYON BU
	}

	void OnCollisionEnter(Collision col2)
	{
		if(col2.gameObject.tag == "brick")
		{
			canJump = true;
			anim.SetBool("Grounded_b", true);
			if(anim.GetBool("Jump_b"))
			{
				anim.SetBool("Jump_b",false);
			}
		}
	}

	void OnCollisionExit(Collision col2)
	{
		if(col2.gameObject.tag == "brick")
		{
			canJump = false;
			anim.SetBool("Grounded_b", false);
		}
	}
	public void Started()
	{
		started = true;
	}

	void ScorePlus()
	{
		score += 1;
		GameObject.FindGameObjectWithTag ("uimanager").GetComponent<UImanager>().ScoreChange();
	}

	public void CoinSoundPlay()
	{
		audioSource.PlayOneShot (coin, 1);
	}

	void playerKinematic()
	{
		playerRB.isKinematic = true;
	}
}
