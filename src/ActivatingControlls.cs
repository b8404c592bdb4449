/*
 * Each public handler picks a control scheme: it shows the Canvas on rccCanvas, sets a steering
 * flag on this object's RCCCarControllerV2 where needed, then hides controlls.
 */
using UnityEngine;

public class ActivatingControlls : MonoBehaviour {

	public Canvas rccCanvas;

	public GameObject controlls;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}

	public void AccelerometerContolls(){
	
		rccCanvas.GetComponent<Canvas> ().enabled = true;

		// RCCCarControllerV2 must be on this same GameObject, or GetComponent returns null and
		// this line throws.
		gameObject.GetComponent<RCCCarControllerV2> ().useAccelerometerForSteer = true;

		controlls.SetActive (false);
	}

	/// <summary>
	/// Sets no controller flag, leaving steering as the controller already has it.
	/// </summary>
	public void ButtonControlls(){
		
		rccCanvas.GetComponent<Canvas> ().enabled = true;

		controlls.SetActive (false);
	}

	public void SteeringControlls(){

		rccCanvas.GetComponent<Canvas> ().enabled = true;

		gameObject.GetComponent<RCCCarControllerV2> ().steeringWheelControl = true;

		controlls.SetActive (false);
	}
}
