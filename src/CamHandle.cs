/*
 * Drives a chase camera behind whichever car in UserCar is chosen by the "UserCar" preference.
 * Start activates only that car. FixedUpdate sets the target yaw and widens the field of view with
 * speed, and LateUpdate eases yaw and height toward those targets before placing the camera behind
 * the car and aiming at it. CamClick cycles three height and distance presets.
 */
using UnityEngine;


public class CamHandle : MonoBehaviour {

	
	public GameObject[] UserCar;

	public float distance = 6.4f;
	public float height = 1.4f;
	public float rotationDamping = 1.0f;
	public float heightDamping = 2.0f;
	private float zoomRacio = 0.5f ;
	private float DefaultFOV = 60 ;
	private Vector3 rotationVector ;
	int camView;
	int carIndex;

	void Start () {

		carIndex = PlayerPrefs.GetInt("UserCar"); 

		foreach (GameObject car in UserCar) {
			car.SetActive (false);
		}

		// An out-of-range saved index throws here.
		UserCar [carIndex].SetActive (true);

		transform.position = UserCar [carIndex].transform.position;
		transform.rotation = UserCar [carIndex].transform.rotation;

	}

	void  LateUpdate (){
		
		float wantedAngle = rotationVector.y;
		float wantedHeight = UserCar[carIndex].transform.position.y + height;
		
		float myAngle = transform.eulerAngles.y;
		float myHeight = transform.position.y;
		
		// Damping times frame time is the fraction of the remaining gap closed this frame.
		myAngle = Mathf.LerpAngle(myAngle, wantedAngle, rotationDamping * Time.deltaTime);
		
		
		myHeight = Mathf.Lerp(myHeight, wantedHeight, heightDamping * Time.deltaTime);
		
		
		Quaternion currentRotation = Quaternion.Euler(0, myAngle, 0);
		
		transform.position = UserCar[carIndex].transform.position;
		transform.position -= currentRotation * Vector3.forward * distance;
		
		transform.position = new Vector3(transform.position.x,myHeight,transform.position.z);
		
		transform.LookAt (UserCar[carIndex].transform);
	}

	void FixedUpdate () {
		Vector3 localVelocity = UserCar[carIndex].transform.InverseTransformDirection(UserCar[carIndex].GetComponent<Rigidbody>().velocity);
		// Reversing faster than 0.3 along the car's local forward axis swings the target yaw by
		// 140 degrees.
		if (localVelocity.z < -0.3) {
			rotationVector.y = UserCar[carIndex].transform.eulerAngles.y + 140f;
		} else {
			rotationVector.y = UserCar[carIndex].transform.eulerAngles.y  ;
		}

		float carSpeed = UserCar[carIndex].GetComponent<Rigidbody>().velocity.magnitude;
		// At 20 m/s the field of view becomes 60 + 20 * 0.5 = 70.
		this.GetComponent<Camera>().fieldOfView = DefaultFOV + carSpeed * zoomRacio;
	}

	public void CamClick()
	{
		// Presets cycle 0 → 1 → 2 → 0.
		if (camView == 0)
		{
			height = 1.2f;
			distance = 2.0f;

			camView = 1;
		} else if (camView == 1)
		{
			height = 0.9f;
			distance = 2.2f;
			camView = 2;
		} else if (camView == 2)
		{
			height = 1.7f;
			distance = 3.0f;
			camView = 0;
		}
	}

}
