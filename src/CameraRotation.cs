using UnityEngine;

/// <summary>
/// The camera's turn around the car, off during the race and enabled by the race clock at time over.
/// </summary>
public class CameraRotation : MonoBehaviour 
{
}
