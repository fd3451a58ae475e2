/*
 * Runs a level's HUD: toggles for turbo, sound, headlights and pause, delayed result panels, and
 * ad display. Pause and the result panels do not fully freeze the game. They set timeScale to 0.2
 * through timeScaleSlow, so the scene keeps moving slowly behind them while GUIPlayModeCanvas is
 * hidden. Start requests an interstitial through GoogleMobileAdsScript so one is loaded before the
 * first show, and each interstitial show is followed by a new request. Level progress is saved
 * under a separate key for each ModeVal, compared against values read once in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class GUIManager2 : MonoBehaviour 
{
	public Button turbo;
	public Sprite turbo1;
	public Sprite turbo2;
	
	public Button sound;
	public Sprite sound1;
	public Sprite sound2;
	
	public Button headLight;
	public Sprite headLight1;
	public Sprite headLight2;
	
	public GameObject carHeadLight;
	
	public GameObject levelCompletePanel;
	public GameObject gamePausedPanel;
	public GameObject gameOverPanel;
	public GameObject timeOverPanel;
	
	public AudioClip levelComplete;
	public AudioClip gamePlay;
	
	bool boost;
	bool once;
	
	bool snd;
	bool hLight;
	bool pause; 
	
	int circleLevelCompleted;
	
	int checkpointLevelCompleted;
	int startJeepDesertLevel;
	int sss;
	
	GameObject audioCnt;

	public GameObject GUIPlayModeCanvas;
	
	void Awake()
	{
		
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
		if(pauseStatus == false)
		{
			
		}
	}
	void Start () 
	{
		Time.timeScale = 1;
		boost = false;		
		hLight = false;
		snd = false;
		pause = false;
		
		turbo.GetComponent<Image>().sprite = turbo1;
		
		checkpointLevelCompleted = PlayerPrefs.GetInt("CheckpointLevelCompleted",1);
		
		circleLevelCompleted = PlayerPrefs.GetInt("CircleLevelCompleted",1);
		startJeepDesertLevel = PlayerPrefs.GetInt("StartJeepDesertLevel",1);
		
		
		once = true;
		
		// Needs an active AudioControl in the scene; Sound later switches that object's active
		// state.
		audioCnt = FindObjectOfType<AudioControl>().gameObject;

		GoogleMobileAdsScript.Instance.RequestInterstitial ();
	}
	
	void Update () 
	{
		
	}
	
	public void Turbo()
	{
		boost = !boost;
		if(boost)
		{
			FindObjectOfType<car>().maxTorque += 1000;
			turbo.GetComponent<Image>().sprite = turbo2;
		}
		else
		{
			FindObjectOfType<car>().maxTorque -= 1000;
			turbo.GetComponent<Image>().sprite = turbo1;
		}
		
	}
	
	public void Sound()
	{
		snd =! snd;
		
		if(snd)
		{
			sound.GetComponent<Image>().sprite = sound2;
			GetComponent<AudioSource>().mute = true;
			GameObject.FindGameObjectWithTag("PlayerCar").GetComponent<AudioSource>().mute = true;
			audioCnt.SetActive(false);
		}
		else
		{
			sound.GetComponent<Image>().sprite = sound1;
			GetComponent<AudioSource>().mute = false;
			GameObject.FindGameObjectWithTag("PlayerCar").GetComponent<AudioSource>().mute = false;
			audioCnt.SetActive(true);
		}
		
	}
	
	public void HeadLight()
	{
		hLight =! hLight;
		
		if(hLight)
		{
			carHeadLight.SetActive(true);
			headLight.GetComponent<Image>().sprite = headLight2;
		}
		else
		{
			carHeadLight.SetActive(false);
			headLight.GetComponent<Image>().sprite = headLight1;
		}
	}
	
	public void Paused()
	{
		pause =! pause;
		
		if(pause)
		{
			GUIPlayModeCanvas.SetActive(false);
			// Using 0.2 rather than 0 keeps the scene running at a fifth of normal speed behind
			// the pause panel.
			timeScaleSlow();
			if(once)
			{
				
			}
			gamePausedPanel.SetActive(true);
		}
		else
		{
			gamePausedPanel.SetActive(false);
			Time.timeScale = 1;
		}
		// Runs on both pause and unpause: the Unity Ads video is shown if one is ready; otherwise
		// the interstitial is shown and a fresh one is requested for the next call.
		if(Advertisement.IsReady())
		{
			Advertisement.Show();
		}
		else
		{
			GoogleMobileAdsScript.Instance.ShowInterstitial ();
			GoogleMobileAdsScript.Instance.RequestInterstitial ();
		}
	}
	
	public void LevelComplete()
	{
		gameObject.GetComponent<AudioSource>().loop = false;
		gameObject.GetComponent<AudioSource>().clip = levelComplete;
		gameObject.GetComponent<AudioSource>().volume = 1.0f;
		gameObject.GetComponent<AudioSource>().Play();
		// Invoke counts scaled time, so once a pause sets timeScale to 0.2, the 5 s wait takes 25
		// real seconds.
		Invoke("LevelCompleteWait",5f);
		if(Advertisement.IsReady())
		{
			Advertisement.Show();
		}
		else
		{
			GoogleMobileAdsScript.Instance.ShowInterstitial ();
			GoogleMobileAdsScript.Instance.RequestInterstitial ();
		}
	}
	
	void LevelCompleteWait()
	{
		timeScaleSlow();
		GUIPlayModeCanvas.SetActive(false);
		// Progress is saved only when the level just played is the furthest reached, so replaying
		// an earlier level never lowers the stored value. With level 3 started and 3 stored, 4 is written.
		if(circleLevelCompleted <= startJeepDesertLevel && PlayerPrefs.GetInt("ModeVal") == 1)
		{
			PlayerPrefs.SetInt("CircleLevelCompleted",startJeepDesertLevel+1);
		}
		// Mode 2 follows the same rule under its own key, so circle and checkpoint progress never
		// overwrite each other.
		if(checkpointLevelCompleted <= startJeepDesertLevel && PlayerPrefs.GetInt("ModeVal") == 2)
		{
			PlayerPrefs.SetInt("CheckpointLevelCompleted",startJeepDesertLevel+1);
		}
		levelCompletePanel.SetActive(true);
	}
	
	public void GameOver(float wait)
	{
		Invoke("GameOverWait",wait);
		// The interstitial is shown at once, before the wait ends and the game-over panel appears.
		GoogleMobileAdsScript.Instance.ShowInterstitial ();
		GoogleMobileAdsScript.Instance.RequestInterstitial ();
	
	}
	
	void GameOverWait()
	{
		timeScaleSlow();
		GUIPlayModeCanvas.SetActive(false);
		gameOverPanel.SetActive(true);
	}
	
	public void TimeOver()
	{
		Invoke("TimeOverWait",2);
	}
	
	void TimeOverWait()
	{
		timeScaleSlow();
		GUIPlayModeCanvas.SetActive(false);
		timeOverPanel.SetActive(true);
	}

	public void Resume()
	{
		// Restores the HUD hidden by Paused and returns timeScale from 0.2 to 1.
		GUIPlayModeCanvas.SetActive(true);
		gamePausedPanel.SetActive(false);
		pause = false;
		once = true;
		Time.timeScale = 1;
	}
	
	public void Replay()
	{
		Application.LoadLevel(Application.loadedLevel);
	}
	
	public void NextLevel()
	{
		Application.LoadLevel("MainMenu");
	}
	
	public void Home()
	{
		Application.LoadLevel(0);
		
	}

	public void RateUs()
	{

		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.offroad.jeep.driving.simulator");
	}
	
	void timeScale()
	{
		Time.timeScale = 0;
	}
	
	/// <summary>
	/// A timeScale of 0.2 also scales Time.deltaTime, so per-frame code that uses it slows down
	/// rather than stopping.
	/// </summary>
	void timeScaleSlow()
	{
		Time.timeScale = 0.2f;
	}
}
