/*
 * Each frame, casts a ray forward from this object and reacts to the tag it hits. It counts and
 * animates coins, counts rings, switches a side camera, or calls the result dialogs on showUI. A
 * second ray, cast upward, calls the failure dialog when it hits "Floor". The coin count is copied
 * into the "score" pref, which UIScript reads back. When the ring count reaches
 * showUI.targetCoins, the finish line's collider is turned on.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using EasyRoads3D;


public class CoinsCollecting : MonoBehaviour {

	private RaycastHit hit;
	public Text score;
	public Text ringScoreText;
	public AudioSource source;
	public int CoinScore;
	private int ringScore;
	
	public GameObject finshLine;

	private Vector3 targetPosition;

	public UIScript showUI;


	public Vector3 fwd;
	public Vector3 upp;

	public GameObject sideCamera;


	public GameObject[] trucks;
	



	void Start()
	{
		// The "Vehicle" pref is read as a 1-based index into trucks, so value 1 activates
		// trucks[0]; before any truck is tapped it reads 1.
		this.trucks [PlayerPrefs.GetInt ("Vehicle", 1) - 1].SetActive (true);
		// targetPosition is a screen point at x 0, the top edge of the screen, 20 units in front
		// of the camera; collected coins fly toward it.
		targetPosition.y = Screen.height;
		targetPosition.z = 20;
		// Clearing the pref stops UIScript from showing and adding a score left over from an
		// earlier run.
		PlayerPrefs.SetInt("score",0);
	}
	
	void Update () {
		fwd = transform.TransformDirection(Vector3.forward);
		upp = transform.TransformDirection(Vector3.up);
		score.text = "$ " + CoinScore.ToString();
		ringScoreText.text = " " + ringScore.ToString();

		// This runs on every frame that the count stays equal to the target.
		if(ringScore == showUI.targetCoins)
		{
			CatchAllRings();
		}


		Physics.Raycast(transform.position, fwd, 10);
		
		Debug.DrawRay(transform.position, fwd * 10, Color.green);

		
		Physics.Raycast(transform.position, upp, 5);
		
		Debug.DrawRay(transform.position, upp * 5, Color.green);

		if (Physics.Raycast(transform.position, fwd, out hit, 10)) {
			if(hit.transform.gameObject.tag =="Coin"){

				AudioListener.volume = 1 ;
				CoinScore += 1;
				PlayerPrefs.SetInt("score",CoinScore);
				source.Play();
			
				StartCoroutine( CoinAnimation(2f , hit.transform));
				
				// A disabled collider is no longer hit by the ray, so the coin cannot be counted
				// again while it animates away.
				hit.transform.GetComponent<CapsuleCollider>().enabled = false;

			}



			if(hit.transform.gameObject.tag =="Finish")
			{
				showUI.Dia_Success();
			}
            if(hit.transform.gameObject.tag =="ring")
            {
                ringScore += 1;
                Destroy(hit.transform.gameObject);
            }

			if(hit.transform.gameObject.tag =="unFinish")
			{
				showUI.Dia_UnFinish();
			}

			if(hit.transform.gameObject.tag == "Active")
			{
				this.sideCamera.SetActive(true);
				StartCoroutine(activeCameraAuto());

			}

			if(hit.transform.gameObject.tag == "deActive")
			{
				this.sideCamera.SetActive(false);
			}

		}


		// This reuses the same hit field, overwriting the forward ray's result.
		if (Physics.Raycast(transform.position, upp, out hit, 10)) {
			if(hit.transform.tag =="Floor")
			{
				showUI.Dia_Failed();
			}
		}

	}

	void CatchAllRings()
	{
		finshLine.GetComponent<BoxCollider>().enabled = true;
	}




	IEnumerator activeCameraAuto()
	{
		// WaitForSeconds uses scaled time, so the wait stalls while Time.timeScale is 0.
		yield return new WaitForSeconds(3);
		sideCamera.SetActive(false);
	}

	
	
	/// <summary>
	/// speed rises by rate per second; at rate 2 the loop ends after about 0.5 s, roughly 30 frames
	/// at 60 fps. Each step lerps from the coin's current position and scale by the growing
	/// fraction speed, so it closes in faster each frame. The null checks cover the coin being
	/// destroyed before the loop ends.
	/// </summary>
	IEnumerator CoinAnimation(float rate,Transform coin)
	{
		float speed = 0;
		
		while (speed < 1)
		{
			speed += Time.deltaTime * rate;
			if(coin != null){
				coin.transform.position = Vector3.Lerp(coin.transform.position, Camera.main.ScreenToWorldPoint(targetPosition), speed);
				coin.transform.localScale = Vector3.Lerp(coin.transform.localScale, new Vector3(0.1f,0.1f,0.1f), speed);
			}
			yield return 0;
		}
		
		if(coin != null){
			Destroy(coin.gameObject);
		}
	}
	
}
