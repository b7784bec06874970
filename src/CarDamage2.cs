/*
 * Restores wings, fan flags and fan checks, and the plane image after damage.
 */
using UnityEngine;

public class CarDamage2 : MonoBehaviour {

	public GameObject[] Wings ;
	public void RepairCAR()
	{
		// Uses the car tagged "UserCar", then this object's own DriveMe below.
		GameObject car = GameObject.FindWithTag ("UserCar");
		DriveMe carDrive = car.GetComponent<DriveMe> ();
		carDrive.anims();
		foreach (GameObject wing in Wings) {
			wing.SetActive (true);
		}

		GetComponent<DriveMe>().IsMainFan = false;
		GetComponent<DriveMe>().IsFan = true;
		
		Fan[] fans  = GetComponentsInChildren<Fan>();
		foreach (Fan fan in fans) 
		{
			fan.Check = 0;
		}
		
		GetComponent<DriveMe>().ResetPlaneImage();
	}
}
