/*
 * Locks or unlocks one level button at Start by comparing its level number with the saved progress
 * for the current mode; with the default of 1, level 1 is always open.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelIconController2 : MonoBehaviour 
{
	public int level;
	public Sprite lockImage;
	public Sprite unLockImage;
	
	int n;
	
	void Start () 
	{
		n = PlayerPrefs.GetInt(PlayerPrefs.GetInt("ModeVal") == 2 ? "CheckpointLevelCompleted" : "CircleLevelCompleted",1);
		
		if(level <= n)
		{
			gameObject.GetComponent<Button>().enabled = true;
			gameObject.GetComponent<Button>().image.sprite = unLockImage;
		}
		else
		{
			gameObject.GetComponent<Button>().enabled = false;
			gameObject.GetComponent<Button>().image.sprite = lockImage;
			
		}
	}
	
	void Update () 
	{
		
	}
}
