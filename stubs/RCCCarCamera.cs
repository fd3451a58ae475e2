// Stand-in for the car-camera asset's camera class, which is not here: the game only holds a reference to it.
public class RCCCarCamera : UnityEngine.MonoBehaviour { }
