using UnityEngine;

/// <summary>
/// The player's jeep: the turbo raises its torque, and the race clock takes control away at time over.
/// </summary>
public class car : MonoBehaviour 
{
	public float maxTorque;
	public bool controlled = true;
}
