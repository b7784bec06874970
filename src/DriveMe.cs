/*
 * Drives a wheeled vehicle that can unfold fans and fly. Update turns the joystick position into a
 * steer angle on the ground, or into forward movement and rotation in the air. FixedUpdate calls
 * RunCar, which applies motor and brake torque to the rear wheel from the keyboard keys or from
 * the flags set by the UI button handlers LiverDown, LiverUp, BreakDown and BreakUp.
 * PlaneTakeClick unfolds the fans, and takeoff switches gravity off once speed reaches 50 with the
 * main fan intact; StartSkyFly then arms the flight after 3 seconds. Hits on city objects break
 * fans or end the flight, and each ending path restores gravity, clears the flight flags and stops
 * both coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DriveMe : MonoBehaviour {
    /// <summary>
    /// Steer angle in degrees, written by Update and applied to the front wheel in RunCar. A
    /// joystick x of 1 gives 20, and the angle is held at 0 while flying.
    /// </summary>
    public float currentsteer;
    /// <summary>
    /// Speed in km/h, taken as the rigidbody speed in m/s times 3.6, so 10 m/s reads as 36. RunCar,
    /// BGSound and the takeoff check all read this value.
    /// </summary>
    public float speed;
    /// <summary>
    /// Local-space centre of mass given to the rigidbody in Start.
    /// </summary>
    public Vector3 Center;
    /// <summary>
    /// Set while the on-screen accelerate button is held; RunCar treats it like the up key.
    /// </summary>
    bool forCheck;
    /// <summary>
    /// Set while the on-screen reverse button is held; RunCar treats it like the down key.
    /// </summary>
    bool revCheck;
    /// <summary>
    /// Only these two wheels are driven: the front one steers, and the rear one gets all motor and
    /// brake torque.
    /// </summary>
    public WheelCollider FrontLeftWheel;
    public WheelCollider RearLeftWheel;
    WheelHit WheelHitRL, WheelHitRR, WheelHitFL, WheelHitFR;
    public Transform JoyObject;
    public GameObject CamObject;
    public bool IsFan;
    /// <summary>
    /// Set by StartSkyFly 3 seconds into a flight. Until then, hits on city objects do not end the
    /// flight and the levelling on stick release stays off.
    /// </summary>
    bool IsTriger;
    /// <summary>
    /// Becomes true 3 seconds after the fans unfold (FanFlag); only then can a hit break a fan.
    /// </summary>
    public bool DestroyFan;
    /// <summary>
    /// Set by Fan.ItsMe when the main fan breaks. It blocks takeoff and the arming step in
    /// StartSkyFly.
    /// </summary>
    public bool IsMainFan;
    public RawImage planeimg;
    public Texture planegreen;
    public Texture planered;
    public float topSpeed = 50.0f;
    public float brakeTorque = 1500f;
    public float maxTroque = 500f;
    public float decellarationSpeed = 200f;
    /// <summary>
    /// Static, so it is shared by every DriveMe and keeps its value across scene loads, which is
    /// why Start clears it.
    /// </summary>
    public static bool IsFlyCar = false;
    public bool booster;
    public GameObject[] particle;
    public GameObject[] Booster;
    public GameObject[] brakelight;
    /// <summary>
    /// True while the accelerate button is down, which makes the flight speed ramp up.
    /// </summary>
    private bool IsSpeedPlane;
    /// <summary>
    /// Forward flight speed in units per second, bounded by the min and max declared beside it.
    /// </summary>
    float MoveSkySpeed = 5f, MoveSkySpeedMax = 6f, MoveSkySpeedMin = 5f;
    [Header("Reset Way")]
    public Transform ResetPoint;
    /// <summary>
    /// Reset targets, filled in Start from the children of ResetPoint.
    /// </summary>
    public List<Transform> path;
    Transform[] path_objs;
    private Transform closestTransform;

    void Start () {
        IsFlyCar = false;
        foreach (GameObject device in Booster)
        {
            device.SetActive(false);
        }
        foreach (GameObject device in brakelight)
        {
            device.SetActive(false);
        }
        GetComponent<Rigidbody>().centerOfMass = Center;
        GameObject forSound = GameObject.Find("forSound");
        if (forSound)
        {
            BGSound BGS = forSound.GetComponent<BGSound>();
            if (BGS)
            {
                // The sound script gets the top speed truncated to a whole number, so 50.5 becomes
                // 50.
                BGS.MAXSPEED = (int)topSpeed;
            }
        }
        foreach (GameObject device in particle)
        {
            device.SetActive(false);
        }
        // Must run before ResetCar, which searches the list built here.
        getPathForReset();
	}
    private void getPathForReset()
    {
        path_objs = ResetPoint.GetComponentsInChildren<Transform>();
        path = new List<Transform>();

        foreach (Transform path_obj in path_objs)
        {
            // GetComponentsInChildren includes ResetPoint itself, which is left out: only its
            // children are reset targets.
            if (path_obj != ResetPoint)
            {
                path_objs = ResetPoint.GetComponentsInChildren<Transform>();
                path.Add(path_obj);
            }
        }

    }
    /// <summary>
    /// Moves the car onto the nearest reset point, copies its rotation and stops its linear motion.
    /// The scan starts from a huge distance and keeps the smallest one, so with points at 12 and 4
    /// units the one at 4 is chosen. With an empty list, closestTransform keeps the value from an
    /// earlier call.
    /// </summary>
    public void ResetCar()
    {
        float distance = 1e9f;
        Vector3 position = transform.position;
        foreach (Transform tempTrans in path)
        {
            float curDistance = Vector3.Distance(position, tempTrans.position);
            if (curDistance < distance)
            {
                distance = curDistance;
                closestTransform = tempTrans;
            }
        }
        transform.position = closestTransform.position;
        transform.rotation = closestTransform.rotation;
        // Only linear velocity is cleared; angular velocity is left as it was.
        transform.GetComponent<Rigidbody>().velocity = Vector3.zero;

    }
    /// <summary>
    /// Shows the boosters and marks the plane as available: the icon turns green and the "plane"
    /// pref is set to 1, the same state PlaneTakeClick sets when it finds the pref at 0.
    /// </summary>
    public void ResetPlaneImage()
    {
        foreach (GameObject device in Booster)
        {
            device.SetActive(true);
        }
        planeimg.texture = planegreen;
        PlayerPrefs.SetInt("plane", 1);
    }

    void FixedUpdate () {
        RunCar();
    }

    void Update () {
        speed = GetComponent<Rigidbody>().velocity.magnitude*3.6f;
        if (!IsFlyCar)
        {
            currentsteer = JoyObject.transform.localPosition.x * 20;
            // Takeoff needs unfolded fans, an intact main fan and a speed of at least 50. It turns
            // gravity off, starts StartSkyFly and locks the rear wheel with full brake torque and
            // no motor torque. If a UserCar object has the RMC controller, that controller is told
            // the flight started.
            if (IsFan && !IsMainFan && speed>=50)
            {
                var CarControll = GameObject.FindWithTag("UserCar");
                if (CarControll)
                {
                    var RCM = CarControll.GetComponent<RMCRealisticMotorcycleController>();
                    if (RCM) { RCM.FlyingStart = true; }
                }
                GetComponent<Rigidbody>().useGravity = false;
                StartCoroutine("StartSkyFly");
                IsFlyCar = true;
                RearLeftWheel.brakeTorque = brakeTorque;
                RearLeftWheel.motorTorque = 0;
            }
        }
        else
        {
            currentsteer=0;
            // The ramp checks before it steps, so from 5 it goes to 5.8, then 6.6, and stops
            // there. Releasing the button steps it back down by 0.8 per frame.
            if (IsSpeedPlane)
            {
                if (MoveSkySpeed < MoveSkySpeedMax) { MoveSkySpeed += 0.8f; }
            }
            else
            {
                if (MoveSkySpeed > MoveSkySpeedMin) { MoveSkySpeed -= 0.8f; }
            }
            // Translate works in local space, so the car flies the way it points.
            transform.Translate(Vector3.forward * Time.deltaTime * MoveSkySpeed);
            // Rotations are in degrees per frame and are not scaled by frame time. A stick x of 1
            // yaws 0.5 and rolls -0.5 each frame, and a stick y of 1 pitches -1/3.
            float stickX = JoyObject.transform.localPosition.x;
            float yaw = stickX / 2;
            float roll = -stickX / 2;
            float stickY = JoyObject.transform.localPosition.y;
            float pitch = -stickY / 3;
            transform.Rotate(pitch, yaw, roll);
            // With the stick centred and the flight armed, pitch and roll ease back to level while
            // the heading is kept.
            if (JoyObject.transform.localPosition.x == 0)
            {
                if (JoyObject.transform.localPosition.y == 0)
                {
                    if (IsTriger)
                    {
                        float levelZ = 0;
                        float levelX = 0;
                        // The target is 0 or 360, whichever lies on the same side of 180 as the
                        // current angle. A roll of 350 therefore eases 10 degrees toward 360
                        // instead of swinging back through 180 to 0.
                        if (transform.eulerAngles.z > 180) { levelZ = 360; }
                        if (transform.eulerAngles.x > 180) { levelX = 360; }
                        var Endrot = new Vector3(levelX,transform.eulerAngles.y,levelZ);
                        transform.eulerAngles = Vector3.Slerp(transform.eulerAngles, Endrot, Time.deltaTime * 1);
                    }
                }
            }
        }
        // Height is capped at 40, both on the ground and in the air.
        if (transform.position.y > 40)
            transform.position = new Vector3(transform.position.x, 40, transform.position.z);
    }
    

    void RunCar()
    {
        // Looks up the sound object by name on every physics step and passes it the current speed.
        GameObject forSound = GameObject.Find("forSound");
        if (forSound)
        {
            BGSound BGS = forSound.GetComponent<BGSound>();
            if (BGS)
            {
                BGS.CurentSpeed = speed;

            }
        }
        FrontLeftWheel.steerAngle = currentsteer;
        // The booster overrides all input: a fixed 1500 motor torque, no brake, and the exhaust
        // particles on.
        if (booster)
        {
            RearLeftWheel.motorTorque = 1500;
            foreach (GameObject device in particle)
            {
                device.SetActive(true);
            }
            RearLeftWheel.brakeTorque=0;
        }
        else
        {
            foreach (GameObject device in particle)
            {
                device.SetActive(false);
            }
            // On a forward request, a rear wheel still turning backward (rpm below -1) is braked
            // first. Below top speed the wheel is driven; above it, motor torque is cut and
            // decellarationSpeed acts as a light brake. At 55 with topSpeed 50, for example, the
            // car only brakes with 200.
            if (Input.GetKey("up") || forCheck)
            {
                if (RearLeftWheel.rpm < -1f)
                {
                    RearLeftWheel.brakeTorque = brakeTorque;
                }
                else if (speed <= topSpeed)
                {
                    RearLeftWheel.motorTorque = maxTroque;
                    RearLeftWheel.brakeTorque = 0;
                }
                else
                {
                    RearLeftWheel.motorTorque = 0;

                    RearLeftWheel.brakeTorque = decellarationSpeed;
                }
            }
            else if (Input.GetKey("down") || revCheck)
            {
                // Reverse mirrors the forward branch: a wheel still turning forward (rpm above 1)
                // is braked, then driven backward with negative torque. This branch also turns the
                // brake lights on.
                foreach (GameObject device in brakelight)
                {
                    device.SetActive(true);
                }
                if (RearLeftWheel.rpm > 1f)
                {
                    RearLeftWheel.brakeTorque = brakeTorque;
                }
                else if (speed <= topSpeed)
                {
                    RearLeftWheel.motorTorque = maxTroque * -1;
                    RearLeftWheel.brakeTorque = 0;
                }
                else
                {
                    RearLeftWheel.motorTorque = 0;
                    RearLeftWheel.brakeTorque = decellarationSpeed;
                }
            }
            else
            {
                // With no input the brake lights go off and the car coasts against
                // decellarationSpeed brake torque.
                foreach (GameObject device in brakelight)
                {
                    device.SetActive(false);
                }
                RearLeftWheel.motorTorque = 0;
                RearLeftWheel.brakeTorque = decellarationSpeed;
            }
        }
    }

    /// <summary>
    /// UI press handler for accelerate. It sets the forward flag, clears reverse, tells the sound
    /// script it is accelerating and makes the flight speed ramp up; LiverUp undoes all of this.
    /// </summary>
    public void LiverDown()
    {
        forCheck = true;
        revCheck = false;
        GameObject forSound = GameObject.Find("forSound");
        if (forSound)
        {
            BGSound BGS = forSound.GetComponent<BGSound>();
            if (BGS)
            {
                BGS.IsACCELARATING = true;

            }
        }
        IsSpeedPlane = true;

    }
    public void LiverUp()
    {
        GameObject forSound = GameObject.Find("forSound");
        if (forSound)
        {
            BGSound BGS = forSound.GetComponent<BGSound>();
            if (BGS)
            {
                BGS.IsACCELARATING = false;

            }
        }
        forCheck = false;
        revCheck = false;
        IsSpeedPlane = false;
    }
    /// <summary>
    /// UI press handler for reverse: it sets revCheck for RunCar. Unlike LiverDown, it leaves the
    /// flight speed ramp alone.
    /// </summary>
    public void BreakDown()
    {
        GameObject forSound = GameObject.Find("forSound");
        if (forSound)
        {
            BGSound BGS = forSound.GetComponent<BGSound>();
            if (BGS)
            {
                BGS.IsACCELARATING = true;

            }
        }
        forCheck = false;
        revCheck = true;
    }
    /// <summary>
    /// Clears both drive flags, so releasing this button also stops a held accelerate.
    /// </summary>
    public void BreakUp()
    {
        GameObject forSound = GameObject.Find("forSound");
        if (forSound)
        {
            BGSound BGS = forSound.GetComponent<BGSound>();
            if (BGS)
            {
                BGS.IsACCELARATING = false;

            }
        }
        forCheck = false;
        revCheck = false;
    }
    public void RestartClick()
    {
        Application.LoadLevel("Main");
    }
    public GameObject anim;
    /// <summary>
    /// Plays the "Take 001" clip forward at normal speed.
    /// </summary>
    public void anims()
    {
        this.anim.gameObject.GetComponent<Animation>()["Take 001"].speed = 1;
        this.anim.gameObject.GetComponent<Animation>().Play("Take 001");
    }
    /// <summary>
    /// Toggles the fans. The icon and the "plane" pref flip on every call, whatever the fan state.
    /// Unfolding plays the clip forward, starts FanFlag and shows the boosters, and takeoff itself
    /// waits for Update. Folding is the landing path.
    /// </summary>
    public void PlaneTakeClick()
    {
        if (PlayerPrefs.GetInt("plane")==0)
        {
            planeimg.texture = planegreen;
            PlayerPrefs.SetInt("plane", 1);
        }
        else
        {
            planeimg.texture = planered;
            PlayerPrefs.SetInt("plane", 0);
        }

        if (!IsFan)
        {
            this.anim.gameObject.GetComponent<Animation>()["Take 001"].speed = 1;
            this.anim.gameObject.GetComponent<Animation>().Play("Take 001");
            IsFan = true;
            StartCoroutine("FanFlag");
            foreach (GameObject device in Booster)
            {
                device.SetActive(true);
            }
        }
        else if (IsFan)
        {
            var CarControll = GameObject.FindWithTag("UserCar");
            if (CarControll)
            {
                var RCM = CarControll.GetComponent<RMCRealisticMotorcycleController>();
                if (RCM) { RCM.FlyingStart = false; }
            }
            // A negative speed, with time set to the clip length, plays the same clip backward
            // from its end and folds the fans.
            this.anim.gameObject.GetComponent<Animation>()["Take 001"].speed = -1f;
            this.anim.gameObject.GetComponent<Animation>()["Take 001"].time = this.anim.gameObject.GetComponent<Animation>()["Take 001"].length;
            this.anim.gameObject.GetComponent<Animation>().Play("Take 001");
            // Restoring gravity and a dynamic body drops the car back to driving, and clearing
            // IsFlyCar sends Update back to ground steering.
            GetComponent<Rigidbody>().useGravity = true;
            GetComponent<Rigidbody>().isKinematic = false;
            IsFlyCar = false;
            IsFan = false;
            IsTriger = false;
            DestroyFan = false;
            StopCoroutine("StartSkyFly");
            StopCoroutine("FanFlag");
            foreach (GameObject device in Booster)
            {
                device.SetActive(false);
            }

        }

    }

    void OnCollisionEnter(Collision collision)
    {
        // Touching the object named waterrrr makes the body kinematic 6 seconds later, so physics
        // stops moving it.
        if(collision.gameObject.name== "waterrrr")
        {
            Invoke("kinematicss", 6f);
        }
        if (collision.gameObject.tag == "CITY")
        {
            // Only the first contact point is checked. A fan breaks only if that contact is on one
            // of this car's FAN-tagged colliders and DestroyFan is already set.
            if (DestroyFan &&collision.contacts[0].thisCollider.gameObject.tag == "FAN")
            {
                ContactPoint contact = collision.contacts[0];
                // The Sparks prefab is loaded from Resources at the contact point and removed
                // after 1 second.
                GameObject sparks = Instantiate(Resources.Load("Sparks"), contact.point, Quaternion.identity) as GameObject;
                Destroy(sparks, 1f);
                var fan=  collision.contacts[0].thisCollider.gameObject.GetComponentInChildren<Fan>();
                if (fan != null) { fan.ItsMe(); }
                // fan.ItsMe() just above may set IsMainFan, so losing the main piece ends the
                // flight on that same hit.
                if(IsMainFan)
                {
                    GetComponent<Rigidbody>().useGravity = true;
                    GetComponent<Rigidbody>().isKinematic = false;
                    IsFlyCar = false;
                    IsFan = false;
                    IsTriger = false;
                    StopCoroutine("StartSkyFly");
                    StopCoroutine("FanFlag");
                    foreach (GameObject device in Booster)
                    {
                        device.SetActive(false);
                    }
                }

            }
            // An armed flight that hits a city object crashes: the icon turns red, the pref goes
            // to 0, and the fans fold as in PlaneTakeClick.
            if (IsFan && IsFlyCar && IsTriger)
            {
                planeimg.texture = planered;
                PlayerPrefs.SetInt("plane", 0);
                var CarControll = GameObject.FindWithTag("UserCar");
                if (CarControll)
                {
                    var RCM = CarControll.GetComponent<RMCRealisticMotorcycleController>();
                    if (RCM) { RCM.FlyingStart = false; }
                }
                this.anim.gameObject.GetComponent<Animation>()["Take 001"].speed = -1f;
                this.anim.gameObject.GetComponent<Animation>()["Take 001"].time = this.anim.gameObject.GetComponent<Animation>()["Take 001"].length;
                this.anim.gameObject.GetComponent<Animation>().Play("Take 001");
                GetComponent<Rigidbody>().useGravity = true;
                GetComponent<Rigidbody>().isKinematic = false;
                IsFlyCar = false;
                IsFan = false;
                IsTriger = false;
                DestroyFan = false;
                StopCoroutine("StartSkyFly");
                StopCoroutine("FanFlag");
                foreach (GameObject device in Booster)
                {
                    device.SetActive(false);
                }
            }
        }

    }
    void kinematicss()
    {
        GetComponent<Rigidbody>().isKinematic = true;
    }
    void OnTriggerEnter(Collider other)
    {
        // Checkpoints are removed on touch.
        if (other.gameObject.tag == "CheckPoint")
        {
            Destroy(other.gameObject);
        }

        if (other.gameObject.tag == "CITY")
        {
            // Same crash ending as in OnCollisionEnter, here for trigger colliders, except that
            // the icon and pref are left unchanged.
            if (IsFan && IsFlyCar && IsTriger)
            {
                var CarControll = GameObject.FindWithTag("UserCar");
                if (CarControll)
                {
                    var RCM = CarControll.GetComponent<RMCRealisticMotorcycleController>();
                    if (RCM) { RCM.FlyingStart = false; }
                }
                this.anim.gameObject.GetComponent<Animation>()["Take 001"].speed = -1f;
                this.anim.gameObject.GetComponent<Animation>()["Take 001"].time = this.anim.gameObject.GetComponent<Animation>()["Take 001"].length;
                this.anim.gameObject.GetComponent<Animation>().Play("Take 001");
                GetComponent<Rigidbody>().useGravity = true;
                GetComponent<Rigidbody>().isKinematic = false;
                IsFlyCar = false;
                IsFan = false;
                IsTriger = false;
                DestroyFan = false;
                StopCoroutine("StartSkyFly");
                StopCoroutine("FanFlag");
                foreach (GameObject device in Booster)
                {
                    device.SetActive(false);
                }

            }
        }

    }


    /// <summary>
    /// Arms the flight 3 seconds after takeoff unless the main fan is gone. It sets IsTriger, holds
    /// the body kinematic for 0.1 seconds, then makes it dynamic again with gravity still off.
    /// </summary>
    IEnumerator StartSkyFly()
    {
        yield return new WaitForSeconds(3f);
        if (!IsMainFan)
        {
            GetComponent<Rigidbody>().isKinematic = true;
            IsTriger = true;
            yield return new WaitForSeconds(0.1f);
            GetComponent<Rigidbody>().isKinematic = false;
            GetComponent<Rigidbody>().useGravity = false;
        }
    }
    /// <summary>
    /// Stopping this on landing keeps a pending run from setting DestroyFan after the fans have
    /// folded.
    /// </summary>
    IEnumerator FanFlag()
    {
        yield return new WaitForSeconds(3f);
        DestroyFan = true;

    }
}
