/*
 * Drains a radial clock image while the player car is controlled and calls TimeOver once when it
 * empties.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer2 : MonoBehaviour 
{
	public float[] timerValue;
	Image clock;
	
	int n;
	
	float tValue;
	GameObject playerCar;
	bool once;
	void Start () 
	{
		clock = GetComponent<Image>();
		n = PlayerPrefs.GetInt("StartJeepDesertLevel",1);
		
		// Rate per second: a value of 20 gives 0.02, so a full clock empties in 50 s.
		tValue = timerValue[n-1]/1000;
		playerCar = GameObject.FindGameObjectWithTag("PlayerCar");
		once = false;
	}
	
	void Update () 
	{
		if(clock.fillAmount != 0 && playerCar.GetComponent<car>().controlled)
		{
			clock.fillAmount -= Mathf.Lerp(0,1,Time.deltaTime*tValue);
			if(clock.fillAmount < 0.2f)
			{
				gameObject.GetComponentInParent<Animator>().enabled = true;
			}
		}
		else if(clock.fillAmount == 0 && !once)
		{
			// Image clamps fillAmount at 0, so this branch is reached, and once keeps it from
			// repeating every frame.
			once = true;
			FindObjectOfType<car>().controlled = false;
			GameObject.Find("Main Camera").GetComponent<CameraRotation>().enabled = true;
			GameObject.Find("GUI_Manager").GetComponent<GUIManager2>().TimeOver();
		}
	}
}
