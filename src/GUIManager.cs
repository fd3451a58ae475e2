/*
 * Runs the in-game HUD for a level. Buttons toggle turbo, sound, headlights and pause, and
 * end-of-level calls open a result panel after a delay. Start must run first: it resets
 * Time.timeScale, finds the tagged headlights and the AudioControl object, and reads saved
 * progress. Each toggle keeps a bool that picks both the button sprite and the effect, so the two
 * flip together. Result panels freeze the game with timeScale 0, and only LevelCompleteWait writes
 * level progress back to PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIManager : MonoBehaviour 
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
	
	int jeepLevelCompleted;
	
	int startJeepLevel;
	
	GameObject audioCnt;
	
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
		// timeScale is global and survives scene loads, and the result panels leave it at 0, so a
		// replayed or newly loaded level would start frozen without this.
		Time.timeScale = 1;
		// Replaces any inspector value with the object tagged HeadLights, which must be active
		// here; it is hidden so the lights start off, matching hLight.
		carHeadLight = GameObject.FindGameObjectWithTag("HeadLights");
		carHeadLight.SetActive(false);
		boost = false;		
		hLight = false;
		snd = false;
		pause = false;
		
		turbo.GetComponent<Image>().sprite = turbo1;
		
		jeepLevelCompleted = PlayerPrefs.GetInt("JeepLevelCompleted",1);
		startJeepLevel = PlayerPrefs.GetInt("StartJeepLevel",1);
		
		
		once = true;
		
		audioCnt = FindObjectOfType<AudioControl>().gameObject;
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
			Time.timeScale = 0;
			gamePausedPanel.SetActive(true);
		}
		else
		{
			gamePausedPanel.SetActive(false);
			Time.timeScale = 1;
		}
	}
	
	public void LevelComplete()
	{
		gameObject.GetComponent<AudioSource>().loop = false;
		gameObject.GetComponent<AudioSource>().clip = levelComplete;
		gameObject.GetComponent<AudioSource>().volume = 1.0f;
		gameObject.GetComponent<AudioSource>().Play();
		// Invoke counts scaled time, so pausing during the 11 s jingle holds the panel back until
		// play resumes.
		Invoke("LevelCompleteWait",11f);
	}
	
	void LevelCompleteWait()
	{
		Time.timeScale = 0;
		// Saves only if this level is the furthest reached: stored 2 and started 2 writes 3, while
		// stored 4 and started 2 writes nothing.
		if(jeepLevelCompleted <= startJeepLevel)
		{
			PlayerPrefs.SetInt("JeepLevelCompleted",startJeepLevel+1);
		}
		levelCompletePanel.SetActive(true);
	}
	
	public void GameOver(float wait)
	{
		Invoke("GameOverWait",wait);
	
	}
	
	void GameOverWait()
	{
		Time.timeScale = 0;
		gameOverPanel.SetActive(true);
	}
	
	public void TimeOver()
	{
		Invoke("TimeOverWait",4);
	}
	
	void TimeOverWait()
	{
		Time.timeScale = 0;
		timeOverPanel.SetActive(true);
	}

	public void Resume()
	{
		gamePausedPanel.SetActive(false);
		// Clears the flag shared with Paused; otherwise the next pause press would take the
		// unpause branch.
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
		PlayerPrefs.SetString("JeepLevelsPanel","On");
		Application.LoadLevel("MainMenu");
	}
	
	public void Home()
	{
		Application.LoadLevel(0);
		
	}

	public void myAdd()
	{

		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.army.truck.driver");
	}
}
