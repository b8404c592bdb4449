/*
 * Runs the main menu. It sets up ads, shows one when it opens, slides the buttons and title texts
 * into place with iTween, and loads the next scene on Play. Escape opens an exit dialog and hides
 * the hideAll objects; ButtonNo reverses this and ButtonYes quits. Two prefs flip between 0 and 1
 * on each use, so the ad network used alternates between visits.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;


public class MainMenuScript : MonoBehaviour  {

	public GameObject[] hideAll;
	public GameObject exitDia;
	public GameObject[] buttons;
	public GameObject	manuText;
	public GameObject  	manutextVS;
	
	private bool isExitCalled;
	
	void Awake()
	{
		AdsTest.InitializAds();
	}
	
	// Use this for initialization
	void Start () {
		AdsTest._LoadChartboostGameOver();
	    // The pref reads 0 when it is unset, so the first visit shows the Unity ad and the next
	    // one shows the AdMob interstitial.
	    if ( PlayerPrefs.GetInt("LevelFlagsss") == 0 )
		{

			StartCoroutine (ShowUnityAdWhenReady ());
			PlayerPrefs.SetInt("LevelFlagsss" , 1 );
		}
		else
		{

			AdsTest._ShowAdmobIntertitial();
			PlayerPrefs.SetInt("LevelFlagsss" , 0 );
		}
		AudioListener.volume = 1;
		// Gameplay scenes set Time.timeScale to 0 when a game ends or pauses, and loading the menu
		// does not undo that.
		Time.timeScale = 1;
		isExitCalled = false;
		iTween.MoveTo(buttons[0], iTween.Hash("y", Utils.getY(300f),"loopType", iTween.LoopType.none,"time",1f ));
		iTween.MoveTo(buttons[1], iTween.Hash("y", Utils.getY(200f),"loopType", iTween.LoopType.none,"time",3f ));
		iTween.MoveTo(buttons[2], iTween.Hash("y", Utils.getY(100f),"loopType", iTween.LoopType.none,"time",5f ));
		iTween.MoveTo(manuText, iTween.Hash ("x", Utils.getX(600f),"loopType", iTween.LoopType.none,"time",0.5f));
		iTween.MoveTo(manutextVS, iTween.Hash ("x", Utils.getX(400f),"loopType", iTween.LoopType.none,"time",1f));

		if (PlayerPrefs.GetInt ("RateUs") == 1) 
		{
			PlayerPrefs.SetInt("RateUs" , 0);
		}

	}
	
	// Update is called once per frame
	void Update () {
		
		
		if(Input.GetKeyDown(KeyCode.Escape) )
		{
			ButtonExit();
		}
	}
	public void ButtonPlay()
	{
		Debug.Log ("playyyyy");
		// Loads whichever scene follows this one in build order.
		Application.LoadLevel (Application.loadedLevel + 1);
	}
    public void playButton()
    {
        Debug.Log("playyyyy");
        Application.LoadLevel(Application.loadedLevel + 1);
    }

	public void  ButtonMore(){
        AdsTest.MoreApps ();
	}
	
	public void ButtonYes()
	{
		Application.Quit();
	}
	
	public void ButtonNo()
	{
		isExitCalled = false;
		exitDia.SetActive(false);
		
		foreach(GameObject obj in hideAll)
		{
			obj.SetActive(true);
		}
		
	}
	
	
	
	public void ButtonExit()
	{
		// The flag stops repeated Escape presses from showing more ads while the dialog is open;
		// ButtonNo clears it.
		if(!isExitCalled)
		{
			if ( PlayerPrefs.GetInt("LevelFsss") == 0 )
			{
				AdsTest._ShowChartboostIntertitial();
				PlayerPrefs.SetInt("LevelFsss" , 1 );
			}
			else
			{
				AdsTest._ShowAdmobIntertitial();
				PlayerPrefs.SetInt("LevelFsss" , 0 );
			}
			isExitCalled = true;
			exitDia.SetActive(true);
			foreach(GameObject obj in hideAll)
			{
				obj.SetActive(false);
			}
		}
	}

	IEnumerator ShowUnityAdWhenReady() 
	{
		
		// Checks every half second until an ad is ready, then shows it once.
		while (!Advertisement.IsReady()) {
			yield return new WaitForSeconds(0.5f);
		}
		Advertisement.Show();
	}
}
