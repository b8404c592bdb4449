// Stand-in for the car controller asset: the two flags that the game sets; it drives nothing.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour {
	public bool useAccelerometerForSteer;
	public bool steeringWheelControl;
}
