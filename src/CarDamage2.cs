using UnityEngine;

public class CarDamage2 : MonoBehaviour {

	public GameObject[] Wings ;
	public void RepairCAR()
	{
		// Needs an object tagged "UserCar"; anims runs on it, while the rest uses this object's
		// DriveMe.
		GameObject car = GameObject.FindWithTag ("UserCar");
		DriveMe es = car.GetComponent<DriveMe> ();
		es.anims();
		foreach (GameObject wing in Wings) {
			wing.SetActive (true);
		}

		GetComponent<DriveMe>().IsMainFan = false;
		GetComponent<DriveMe>().IsFan = true;
		
		Fan[] FanControl  = GetComponentsInChildren<Fan>();
		foreach (Fan Fans in FanControl) 
		{
			Fans.Check = 0;
		}
		
		GetComponent<DriveMe>().ResetPlaneImage();
	}
}
