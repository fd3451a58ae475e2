/*
 * Sets up a level scene from saved choices: the jeep picked by the Cars setting, and for modes 1
 * and 2 the layout for the saved start level, with the jeep placed at its spawn point. It also
 * keeps the coin and checkpoint counters on screen.
 */
using UnityEngine;
using UnityEngine.UI;
public class GameManager2 : MonoBehaviour 
{
	public GameObject[] level;
	public GameObject[] CheckPointLevel;
	public GameObject[] spawnPoint;
	public GameObject[] jeep;
	public GameObject finalJeep;
	public GameObject directionalLight;
	public GameObject headLightButton;
	public RCCCarCamera target;
	public GameObject timer;
	public Material daySkybox; 
	public Material nightSkybox;
	public GameObject chkPoint;
	public Text checkPoints;

	int cp;
	
	int n;
	int m;
	
	string dLight;

	public Text coins;
	
	void Start () 
	{
		coins.text = PlayerPrefs.GetInt("Coins",0).ToString();

    }
    private void Awake()
    {
		// Cars is 1-based, so the default of 1 picks jeep[0].
		finalJeep = jeep[PlayerPrefs.GetInt("Cars",1)-1];
		n = PlayerPrefs.GetInt("StartJeepDesertLevel",1);
		dLight = PlayerPrefs.GetString("DirectionalLight","On");
		RenderSettings.skybox = daySkybox;
		directionalLight.GetComponent<Light>().intensity = 0.75f;
		headLightButton.SetActive(false);

		int mode = PlayerPrefs.GetInt("ModeVal",0);
		// Mode 0 hides the timer and checkpoint UI and leaves the jeep at its scene position.
		if(mode == 0)
		{
			timer.SetActive(false);
			chkPoint.SetActive(false);
			finalJeep.SetActive(true);
		}
		else if((mode == 1 || mode == 2) && n >= 1 && n <= 12)
		{
			// Levels 1 to 12 map to indices 0 to 11; any other start level or mode activates
			// nothing here, not even the jeep.
			int i = n-1;
			if(mode == 2 && n == 1)
			{
				print("case 1 m");
			}
			spawnPoint[i].SetActive(true);
			if(mode == 1)
			{
				level[i].SetActive(true);
			}
			else
			{
				CheckPointLevel[i].SetActive(true);
			}
			checkPoints.text = level[i].transform.childCount.ToString();
			finalJeep.SetActive(true);
			finalJeep.transform.position = spawnPoint[i].transform.position;
			finalJeep.transform.rotation = spawnPoint[i].transform.rotation;
		}
	}
	void Update () 
	{
		
		coins.text = PlayerPrefs.GetInt("Coins",0).ToString();
		
	}
	/// <summary>
	/// The Text itself stores the count, so it must hold a plain integer, as written in Awake.
	/// </summary>
	public void CheckPointDeduction()
	{
		// Converting Text checkpoint value to integer
		cp = int.Parse(checkPoints.text);
		
		cp--;
		
		// Converting the integer to Text and assinging to Text checkpoint
		checkPoints.text = cp.ToString();
	}
}
