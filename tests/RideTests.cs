/*
 * Plays the riding scene through the bike's controls, the camera, the sound manager and scripted
 * collisions, checking wheel torques, positions, angles, flags and preferences. Scenes.Speed sets
 * the bike's speed, Hit and Enter stand for a collision and a trigger with a tagged object, and
 * Wait advances time so per-frame and delayed logic runs. Many checks depend on the wing state set
 * by PlaneTakeClick, which arms its pieces roughly three seconds after unfolding, and on the 50
 * km/h take-off speed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RideTests : GameTest
{
	/// <summary>
	/// The wing animation lives on the object held in anim, not on the bike itself.
	/// </summary>
	static Animation Wings(DriveMe bike) => bike.anim.GetComponent<Animation>();
	static Rigidbody Body(DriveMe bike) => bike.GetComponent<Rigidbody>();

	[Fact]
	public void TheCarChosenInTheGarageRidesAndTheCameraFollowsIt()
	{
		Load("SelectCar");
		Get<SelectCar>().getRightHit();
		DriveMe bike = Ride();
		// One right click in the garage selects car 1, so Main spawns "Bike1" and no other bike.
		Assert.Equal("Bike1", bike.name);
		Assert.Single(Object.FindObjectsOfType(typeof(DriveMe)));
		bike.transform.position = new Vector3(0, 0, 50);
		Scenes.Speed(36);
		Scenes.Wait(0.1f);
		Transform camera = Get<CamHandle>().transform;
		// At 36 the camera trails 6.4 units behind the bike's z of 50 with a 65° field of view;
		// driving backwards then swings its yaw round into 45–140°.
		Assert.Equal(50 - 6.4f, camera.position.z, 0.01f);
		Assert.Equal(65, Get<Camera>().fieldOfView, 0.01f);
		Scenes.Speed(-36);
		Scenes.Wait(1);
		Assert.InRange(camera.eulerAngles.y, 45, 140);
	}

	[Fact]
	public void CameraButtonCyclesThreeViews()
	{
		Ride();
		CamHandle cam = Get<CamHandle>();
		float[] distances = new float[4];
		for (int i = 0; i < 4; i++)
		{
			cam.CamClick();
			distances[i] = cam.distance;
		}
		// Four clicks give three distances and then the first again, so the views cycle with a
		// period of three.
		Assert.Equal(new[] { 2.0f, 2.2f, 3.0f, 2.0f }, distances);
	}

	[Fact]
	public void LeverAndJoystickDriveTheWheelsAndTheEngineSoundHearsTheSpeed()
	{
		DriveMe bike = Ride();
		bike.JoyObject.localPosition = new Vector3(1.5f, 0, 0);
		bike.LiverDown();
		Scenes.Speed(36);
		Scenes.Wait(0.04f);
		// Joystick x of 1.5 gives a 30° steer, and the lever gives 500 motor torque with no brake
		// while below top speed.
		Assert.Equal(30, bike.FrontLeftWheel.steerAngle, 0.01f);
		Assert.Equal((500f, 0f), (bike.RearLeftWheel.motorTorque, bike.RearLeftWheel.brakeTorque));
		Assert.Equal(36, BGSound.Instance.CurentSpeed, 0.01f);
		Assert.True(BGSound.Instance.IsACCELARATING);
		Assert.Equal(50, BGSound.Instance.MAXSPEED);
	}

	[Fact]
	public void DrivingRulesForTopSpeedReverseBrakesBoosterAndCoasting()
	{
		DriveMe bike = Ride();
		WheelCollider rear = bike.RearLeftWheel;
		bike.LiverDown();
		Scenes.Speed(60);
		Scenes.Wait(0.04f);
		// Above the 50 top speed the motor is cut and 200 brake holds the bike.
		Assert.Equal((0f, 200f), (rear.motorTorque, rear.brakeTorque));
		// A wheel rolling backwards while driving forward, or forwards while reversing, gets the
		// 1500 brake.
		rear.rpm = -5;
		Scenes.Wait(0.02f);
		Assert.Equal(1500f, rear.brakeTorque);
		bike.LiverUp();
		// Holding "down" with the lever up reverses at -500 and lights the brake light; releasing
		// every input coasts with 0 motor and 200 brake.
		Input.held.Add("down");
		Scenes.Speed(10);
		rear.rpm = 0;
		Scenes.Wait(0.04f);
		Assert.Equal((-500f, 0f), (rear.motorTorque, rear.brakeTorque));
		Assert.True(bike.brakelight[0].activeSelf);
		rear.rpm = 5;
		Scenes.Wait(0.02f);
		Assert.Equal(1500f, rear.brakeTorque);
		Input.held.Clear();
		Scenes.Wait(0.02f);
		Assert.Equal((0f, 200f), (rear.motorTorque, rear.brakeTorque));
		Assert.False(bike.brakelight[0].activeSelf);
		// The booster overrides coasting with 1500 torque and turns on the particles.
		bike.booster = true;
		Scenes.Wait(0.02f);
		Assert.Equal((1500f, 0f), (rear.motorTorque, rear.brakeTorque));
		Assert.True(bike.particle[0].activeSelf);
	}

	[Fact]
	public void WingsUnfoldAndFold()
	{
		DriveMe bike = Ride();
		bike.PlaneTakeClick();
		// Unfolding plays "Take 001" forward; folding plays it backward from time 1.5 and resets
		// every flag and the stored plane state.
		Assert.Equal(1, Wings(bike)["Take 001"].speed);
		Assert.True(Wings(bike).isPlaying && bike.Booster[0].activeSelf && bike.IsFan);
		Assert.Equal(("PlaneGreen", 1), (bike.planeimg.texture.name, PlayerPrefs.GetInt("plane")));
		// DestroyFan is still false at 2.9 s and true by 3.1 s, so arming happens at about 3 s.
		Scenes.Wait(2.9f);
		Assert.False(bike.DestroyFan);
		Scenes.Wait(0.2f);
		Assert.True(bike.DestroyFan);
		bike.PlaneTakeClick();
		Assert.Equal((-1f, 1.5f), (Wings(bike)["Take 001"].speed, Wings(bike)["Take 001"].time));
		Assert.False(bike.Booster[0].activeSelf || bike.IsFan || bike.DestroyFan);
		Assert.Equal(("PlaneRed", 0), (bike.planeimg.texture.name, PlayerPrefs.GetInt("plane")));
	}

	[Fact]
	public void WithWingsOutAt50TheBikeTakesOffAndFlies()
	{
		DriveMe bike = TakeOff();
		Assert.True(DriveMe.IsFlyCar && bike.GetComponent<RMCRealisticMotorcycleController>().FlyingStart);
		Assert.False(Body(bike).useGravity);
		// In flight gravity is off and the wheels are braked with 1500 and no torque.
		Assert.Equal((0f, 1500f), (bike.RearLeftWheel.motorTorque, bike.RearLeftWheel.brakeTorque));
		Scenes.Wait(1);
		Assert.Equal(5, bike.transform.position.z, 0.1f);
		bike.LiverDown();
		Scenes.Wait(1);
		// One second with the lever down moves the bike 6.6 further along z than one second
		// without it.
		Assert.Equal(5 + 6.6f, bike.transform.position.z, 0.1f);
		bike.JoyObject.localPosition = new Vector3(2, -3, 0);
		Scenes.Wait(0.2f);
		Vector3 turned = bike.transform.eulerAngles;
		Assert.True(turned.x > 5 && turned.y > 5 && turned.z < 355);
		bike.transform.position = new Vector3(0, 50, 0);
		Scenes.Wait(0.02f);
		// Placed at height 50, the bike is held to 40 after one frame.
		Assert.Equal(40, bike.transform.position.y);
	}

	[Fact]
	public void ThreeSecondsAfterTakeOffTheBikeLevelsItselfWhileTheStickRests()
	{
		DriveMe bike = TakeOff();
		bike.transform.eulerAngles = new Vector3(20, 0, 340);
		Scenes.Wait(2.5f);
		// Comparing rounded text keeps float noise from the angle readback out of the check that
		// nothing changed during the first 2.5 s.
		Assert.Equal(new Vector3(20, 0, 340).ToString(), bike.transform.eulerAngles.ToString());
		Scenes.Wait(3);
		Vector3 level = bike.transform.eulerAngles;
		Assert.InRange(level.x, 0, 19);
		Assert.InRange(level.z, 341, 360);
		// Nudging the stick off its rest stops the self-levelling, so the roll stays where it was.
		bike.JoyObject.localPosition = new Vector3(0, 0.3f, 0);
		Scenes.Wait(0.2f);
		Assert.Equal(level.z, bike.transform.eulerAngles.z, 0.01f);
	}

	[Fact]
	public void ACityHitAfterArmingBreaksThatWingPiece()
	{
		DriveMe bike = Ride();
		bike.PlaneTakeClick();
		// Before arming, a city hit leaves the piece in place; after arming it breaks, spawns
		// sparks and remains, and flight flags survive a side piece loss.
		Scenes.Hit("city", "SideWing");
		Assert.True(Active("SideWing"));
		Scenes.Wait(3.1f);
		Scenes.Hit("city", "SideWing");
		Assert.False(Active("SideWing"));
		Assert.True(Active("Sparks(Clone)") && Active("WingRemains(Clone)") && bike.IsFan);
		// The spawned sparks and remains are gone within 5.1 s.
		Scenes.Wait(5.1f);
		Assert.False(Active("Sparks(Clone)") || Active("WingRemains(Clone)"));
	}

	[Fact]
	public void LosingTheMainPieceEndsTheFlightAndRepairBringsTheWingsBack()
	{
		DriveMe bike = Ride();
		bike.PlaneTakeClick();
		Scenes.Wait(3.1f);
		Scenes.Speed(50);
		Scenes.Wait(0.02f);
		Assert.True(DriveMe.IsFlyCar);
		// Losing the main piece ends flight and restores gravity; repair at rest rebuilds every
		// piece, clears each Check and unfolds the wings again.
		Scenes.Hit("city", "MainWing");
		Assert.True(bike.IsMainFan && Body(bike).useGravity);
		Assert.False(DriveMe.IsFlyCar || bike.IsFan || bike.Booster[0].activeSelf);
		Scenes.Speed(0);
		Get<CarDamage2>().RepairCAR();
		Assert.True(Active("MainWing") && Active("SideWing") && bike.IsFan && !bike.IsMainFan);
		Assert.All(bike.GetComponentsInChildren<Fan>(), f => Assert.Equal(0, f.Check));
		Assert.True(Wings(bike).isPlaying && bike.Booster[0].activeSelf);
		Assert.Equal(("PlaneGreen", 1), (bike.planeimg.texture.name, PlayerPrefs.GetInt("plane")));
	}

	[Fact]
	public void TheCityLandsTheBikeOnceTheFlightIsUnderWay()
	{
		DriveMe bike = TakeOff();
		// Hitting the city before arming changes nothing; after it, a hit or entering a city
		// trigger lands the bike and folds the wings.
		Scenes.Hit("city");
		Assert.True(DriveMe.IsFlyCar);
		Scenes.Wait(3.2f);
		Scenes.Hit("city");
		Assert.False(DriveMe.IsFlyCar || bike.IsFan || bike.GetComponent<RMCRealisticMotorcycleController>().FlyingStart);
		Assert.True(Body(bike).useGravity);
		Assert.Equal(("PlaneRed", 0), (bike.planeimg.texture.name, PlayerPrefs.GetInt("plane")));
		Assert.Equal((-1f, 1.5f), (Wings(bike)["Take 001"].speed, Wings(bike)["Take 001"].time));

		bike = TakeOff();
		Scenes.Wait(3.2f);
		Scenes.Enter("city");
		Assert.False(DriveMe.IsFlyCar || bike.IsFan);
		Assert.True(Body(bike).useGravity);
		Assert.Equal((-1f, 1.5f), (Wings(bike)["Take 001"].speed, Wings(bike)["Take 001"].time));
	}

	[Fact]
	public void CheckpointsGoOnTouchAndTheWaterStopsTheBike()
	{
		DriveMe bike = Ride();
		Scenes.Enter("checkpoint");
		Assert.False(Active("checkpoint"));
		// The water hit freezes the bike after about 6 s: not kinematic at 5.9, kinematic by 6.1.
		Scenes.Hit("waterrrr");
		Scenes.Wait(5.9f);
		Assert.False(Body(bike).isKinematic);
		Scenes.Wait(0.2f);
		Assert.True(Body(bike).isKinematic);
	}

	[Fact]
	public void ResetPutsTheBikeOnTheNearestPointAndRestartReloads()
	{
		DriveMe bike = Ride();
		// Reset expects z 95 to snap to the origin and z 160 to z 200, with the velocity cleared.
		bike.transform.position = new Vector3(0, 5, 95);
		Scenes.Speed(30);
		bike.ResetCar();
		Assert.Equal(Vector3.zero, bike.transform.position);
		Assert.Equal(Vector3.zero, Body(bike).velocity);
		bike.transform.position = new Vector3(0, 5, 160);
		bike.ResetCar();
		Assert.Equal(new Vector3(0, 0, 200), bike.transform.position);
		bike.RestartClick();
		Assert.Equal("Main", SceneManager.GetActiveScene().name);
		// Unity's bool conversion is false for the destroyed bike, so restart replaced it with a
		// fresh one.
		Assert.False(bike);
		Assert.NotNull(Scenes.Bike());
	}
}
