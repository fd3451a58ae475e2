using UnityEngine;

/// <summary>
/// Marks the scene's music object, which the sound button turns off and on.
/// </summary>
public class AudioControl : MonoBehaviour 
{
}
