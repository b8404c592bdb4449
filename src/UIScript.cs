/*
 * Drives one level's flow. Start freezes time behind the objective panel, and BtnOk begins play.
 * The result and pause dialogs then act only while the static flags show a game that has started
 * and is not paused or over. Success and failure each end the game once and add the level's
 * "score" pref to "totalScore". Update copies both prefs into the dialog texts every frame. The
 * buttons resume play, restart, or load other scenes by build index.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;




public class UIScript : MonoBehaviour
{
	
	/// <summary>
	/// Changed only by SetScore, 10 per call.
	/// </summary>
	public int score = 0;
	/// <summary>
	/// CoinsCollecting compares its ring count with this value to unlock the finish line.
	/// </summary>
	public int targetCoins;
	private int gameTime = 0;
	
	public Text mainTimeText;
	public Text TotalScorSucces;
	public Text TotalScorFailed;
	
	public Text scoreSuccess;
	public Text scoreFailed;
	
	public GameObject objective;
	public GameObject controlls;
	public GameObject dia_pause;
	public GameObject dia_success;
	public GameObject dia_failed;
	public GameObject dia_unfinish;
	public GameObject loading;
	
	public GameObject timebar;
	public GameObject btn_pause;
	public GameObject[] hideAll;
	
	/// <summary>
	/// Static fields keep their values across scene loads, so Start resets them each time a level
	/// opens.
	/// </summary>
	public static bool isGameStart = false;
	public static bool isGameOver = false;
	public static bool isGamePuased = false;
	public static bool isBulletHit = false;

	public bool checktotalscore=false;

	public GameObject[] activeVehicle;

	public bool chkactive=false;

	void Awake()
	{
		AdsTest.InitializAds();
	}

	// Use this for initialization
	void Start () {
		chkactive = false;
		isBulletHit = false;
		Time.timeScale = 0;
		isGamePuased = false;
		isGameOver = false;
		isGameStart = false;
		objective.SetActive(true);
		checktotalscore = false;

		for (int i =0; i<activeVehicle.Length ; i++)
		{
			// "Vehicle" is 1-based, read as in CoinsCollecting.
			if (i == PlayerPrefs.GetInt("Vehicle", 1) - 1)
			{
				activeVehicle[i].SetActive(true);
			}
		}



	}
	
	// Update is called once per frame
	void Update () {
		
		scoreSuccess.text = PlayerPrefs.GetInt("score").ToString();
		scoreFailed.text = PlayerPrefs.GetInt("score").ToString();
		TotalScorSucces.text= PlayerPrefs.GetInt("totalScore").ToString();
		TotalScorFailed.text= PlayerPrefs.GetInt("totalScore").ToString();

	}
	
	public void Dia_Success()
	{	 


		// Stores the build index minus 2 and only ever raises it: finishing scene 5 stores 3
		// unless a higher value is already saved. This runs before the state check, so it happens
		// even when the dialog is not shown.
		if(PlayerPrefs.GetInt ("unlockedLevels") < (Application.loadedLevel - 2))
		{
			PlayerPrefs.SetInt ("unlockedLevels", (Application.loadedLevel - 2));
		}
		if(!isGamePuased && !isGameOver && isGameStart)
		{
			Time.timeScale = 0;
			dia_success.SetActive(true);
			AdsTest._ShowAdmobIntertitial();
			// Setting this first makes the guard above reject later calls, so the score is added
			// once. For example, a total of 40 and a score of 7 give 47.
			isGameOver = true;
			DeactiveActiveAll(false) ;
			PlayerPrefs.SetInt("totalScore", PlayerPrefs.GetInt("totalScore") + PlayerPrefs.GetInt("score"));
			AudioListener.volume = 0;
			
		}
	}
	public void Dia_Failed()
	{
	
		if(!isGamePuased && !isGameOver && isGameStart)
		{
			Time.timeScale = 0;
			AudioListener.volume = 0;
			isGameOver = true;
			AdsTest._ShowAdmobIntertitial();
			dia_failed.SetActive(true);
			DeactiveActiveAll(false) ;
			PlayerPrefs.SetInt("totalScore", PlayerPrefs.GetInt("totalScore") + PlayerPrefs.GetInt("score"));
			
		}
	}
	public void Dia_Paused()
	{
	
		if(!isGamePuased && !isGameOver && isGameStart )
		{
			StartCoroutine(ShowUnityAdWhenReady());
			
			AudioListener.volume = 0;
			isGamePuased = true;
			Time.timeScale = 0;
			dia_pause.SetActive(true);
			DeactiveActiveAll(false) ;
		
		}
	}
	
	/// <summary>
	/// Unlike the other dialogs, this leaves time running and the game not over; BtnOk hides it and
	/// shows the hidden objects again.
	/// </summary>
	public void Dia_UnFinish()
	{
	
		if(!isGamePuased && !isGameOver && isGameStart)
		{
			dia_unfinish.SetActive(true);
			DeactiveActiveAll(false);
			
		}
	}
	
	public void Btn_MainMenu()
	{
		loading.SetActive(true);
		Application.LoadLevel(1);
       
	}
	
	public void Btn_Paused()
	{
		Dia_Paused();
	}
	
	public void Btn_Restart()
	{
		Time.timeScale = 1;
        loading.SetActive(true);
		AudioListener.volume = 1;
		Application.LoadLevel(Application.loadedLevel);
       
	}
	
	/// <summary>
	/// Undoes Dia_Paused without checking state.
	/// </summary>
	public void Btn_Resume()
	{
		isGamePuased= false;
		Time.timeScale = 1;
		AudioListener.volume = 1;
		dia_pause.SetActive(false);
		DeactiveActiveAll(true);
		
	}
	
	public void Btn_Next()
	{
		loading.SetActive(true);
		AudioListener.volume = 1;
		Time.timeScale = 1;
		// Scenes below index 13 advance by one; scene 13 and above go back to index 0.
		if(Application.loadedLevel< 13 )
		{
			Application.LoadLevel(Application.loadedLevel + 1);
		}
		else
		{
			Application.LoadLevel(0);
		}
		
		
		
       
		
	}
	
	private  void DeactiveActiveAll(bool active)
	{
		foreach(GameObject obj in hideAll)
		{
			obj.SetActive(active);
		}
		
	}
	
	public void SetScore()
	{
		score+=10;
	}
	
	/// <summary>
	/// Also dismisses the unfinish dialog, so the same button starts the level and resumes after an
	/// unfinished run.
	/// </summary>
	public void BtnOk()
	{
		controlls.SetActive(true);
		objective.SetActive(false);
		dia_unfinish.SetActive(false);
		isGameStart = true;
		DeactiveActiveAll(true);
		Time.timeScale = 1;
	}
	
	public void BtnLevels()
	{
		loading.SetActive(true);
		Application.LoadLevel(1);
	}
	
	public void btn_NextLevel()
	{
		Application.LoadLevel(Application.loadedLevel + 1);


	}
	IEnumerator ShowUnityAdWhenReady() 
	{
		
		while (!Advertisement.IsReady()) {
			yield return new WaitForSeconds(0.5f);
		}
		Advertisement.Show();
	}
}
