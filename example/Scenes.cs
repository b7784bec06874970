// The console host's part of the engine: builds each scene from the game's own classes, wired as the
// editor would wire them, runs frames, and reports what physics would. The tests use it too.
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>Ends whatever ran before and opens the menu, with the preferences kept in prefsFile (in memory when null).</summary>
	public static void Boot(string prefsFile)
	{
		// Looked up by name in LoadScene after the old scene is cleared.
		SceneManager.builders["Splash"] = Menu;
		SceneManager.builders["SelectCar"] = Garage;
		SceneManager.builders["Main"] = Ride;
		SceneManager.builders["Loading"] = () => Debug.Log("The loading screen's scene is not in these files: type load Main or load SelectCar.");
		// Also clears objects kept by DontDestroyOnLoad, which LoadScene spares; only active
		// objects are found.
		foreach (Object o in Object.FindObjectsOfType(typeof(GameObject)))
			Object.Destroy(o);
		Input.held.Clear();
		PlayerPrefs.Open(prefsFile);
		SceneManager.LoadScene("Splash");
	}

	public static void Wait(float seconds)
	{
		// Whole 0.02 s frames: 1 s runs 50, and 0.001 s or a negative time runs none.
		for (int i = (int)MathF.Round(seconds / 0.02f); i > 0; i--)
			Time.Step(0.02f);
	}

	/// <summary>
	/// First active DriveMe in creation order; deactivated bikes are passed over.
	/// </summary>
	public static DriveMe Bike() => Object.FindObjectOfType<DriveMe>() ?? throw new InvalidOperationException("no bike in this scene");
	public static GameObject Named(string name) => GameObject.Find(name) ?? throw new InvalidOperationException("no object " + name);

	/// <summary>The bike's velocity along its forward direction.</summary>
	public static void Speed(float kmh) => Bike().GetComponent<Rigidbody>().velocity = Bike().transform.rotation * Vector3.forward * (kmh / 3.6f);

	/// <summary>The bike meets the named object, on its own collider or on the named wing piece.</summary>
	public static void Hit(string name, string piece = null)
	{
		// Each bike has its own wing pieces, and Named takes the first active one, so with several
		// bikes active the piece of the lowest-numbered bike is used.
		Collider collider = (piece == null ? Bike().gameObject : Named(piece)).GetComponent<Collider>();
		// thisCollider tells the bike's scripts which collider was struck; the point is that
		// collider's position.
		ContactPoint contact = new ContactPoint { point = collider.transform.position, thisCollider = collider };
		// Reaches only scripts on the bike object, not the Fan scripts on its wings.
		Bike().gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = Named(name), contacts = new[] { contact } });
	}

	public static void Enter(string name) => Bike().gameObject.SendMessage("OnTriggerEnter", Named(name).GetComponent<Collider>());

	static GameObject Make(string name, GameObject parent = null, string tag = "Untagged")
	{
		GameObject g = new GameObject(name) { tag = tag };
		// The parent setter keeps world position, so a child starts at the world origin, not on
		// its parent; callers set positions afterwards.
		g.transform.parent = parent?.transform;
		return g;
	}

	static T Add<T>(string name, GameObject parent = null) where T : Component => Make(name, parent).AddComponent<T>();
	static Texture[] Textures(params string[] names) => names.Select(n => new Texture { name = n }).ToArray();

	static void Menu()
	{
		BGSound sound = Make("forSound").AddComponent<BGSound>();
		// AddComponent runs Awake at once, and wiring is skipped if that Awake destroyed the
		// BGSound; otherwise each public AudioSource field gets a child named after it.
		if (sound)
			foreach (var field in typeof(BGSound).GetFields().Where(f => f.FieldType == typeof(AudioSource)))
				field.SetValue(sound, Add<AudioSource>(field.Name, sound.gameObject));
		Make("Add").AddComponent<GoogleMobileAdsDemoScript>();
		// Awake has already run inside AddComponent, so these fields are first seen from Start, on
		// the next frame.
		Splash splash = Make("Splash").AddComponent<Splash>();
		splash.MusicOnOff = Add<RawImage>("MusicIcon");
		splash.MusicT = Textures("MusicOn", "MusicOff");
		splash.RateAlert = Add<Canvas>("RateAlert");
		splash.control = Add<Canvas>("Controls");
	}

	static void Garage()
	{
		SelectCar garage = Make("SelectCar").AddComponent<SelectCar>();
		garage.GOList = new[] { Make("Car0"), Make("Car1"), Make("Car2") };
		garage.setting = Add<Canvas>("Settings");
		garage.MusicOnOff = Add<RawImage>("MusicIcon");
		garage.SoundOnOff = Add<RawImage>("SoundIcon");
		garage.MusicT = Textures("MusicOn", "MusicOff");
		garage.SoundT = Textures("SoundOn", "SoundOff");
	}

	static void Ride()
	{
		// Targets for the hit and enter commands.
		Make("city", null, "CITY").AddComponent<Collider>();
		Make("waterrrr").AddComponent<Collider>();
		Make("checkpoint", null, "CheckPoint").AddComponent<Collider>();
		GameObject reset = Make("ResetPoint");
		reset.transform.position = new Vector3(0, 0, 100);
		// ResetStart and ResetFar sit at world z 0 and 200, local -100 and 100.
		Make("ResetStart", reset).transform.position = Vector3.zero;
		Make("ResetFar", reset).transform.position = new Vector3(0, 0, 200);
		// One joystick, icon and texture pair, shared by all three bikes.
		Transform joystick = Make("Joystick").transform;
		RawImage icon = Add<RawImage>("PlaneIcon");
		Texture[] plane = Textures("PlaneGreen", "PlaneRed");
		GameObject[] bikes = new GameObject[3];
		for (int i = 0; i < bikes.Length; i++)
		{
			// As in Menu, each script's Awake runs before the fields below are set.
			GameObject bike = bikes[i] = Make("Bike" + i, null, "UserCar");
			bike.AddComponent<Rigidbody>();
			bike.AddComponent<Collider>();
			DriveMe drive = bike.AddComponent<DriveMe>();
			CarDamage2 damage = bike.AddComponent<CarDamage2>();
			bike.AddComponent<RMCRealisticMotorcycleController>();
			drive.FrontLeftWheel = Add<WheelCollider>("FrontWheel", bike);
			drive.RearLeftWheel = Add<WheelCollider>("RearWheel", bike);
			drive.JoyObject = joystick;
			drive.planeimg = icon;
			drive.planegreen = plane[0];
			drive.planered = plane[1];
			drive.ResetPoint = reset.transform;
			drive.anim = Make("Wings", bike);
			// Animation.Play of any other clip name leaves it not playing.
			drive.anim.AddComponent<Animation>().AddClip("Take 001", 1.5f);
			drive.Booster = new[] { Make("Booster", bike) };
			drive.particle = new[] { Make("BoosterParticles", bike) };
			drive.brakelight = new[] { Make("BrakeLight", bike) };
			// The wing pieces are children of Wings, tagged FAN.
			damage.Wings = new[] { Make("MainWing", drive.anim, "FAN"), Make("SideWing", drive.anim, "FAN") };
			for (int j = 0; j < damage.Wings.Length; j++)
			{
				// j 0 puts MainWing at (-1, 1, 0), and j 1 puts SideWing at (1, 1, 0).
				damage.Wings[j].transform.position = new Vector3(j * 2 - 1, 1, 0);
				damage.Wings[j].AddComponent<Collider>();
				Fan fan = damage.Wings[j].AddComponent<Fan>();
				fan.DM = drive;
				fan.Imain = j == 0 ? 1 : 0;
				// A blank GameObject outside the scene, named after the path.
				fan.Wings = (GameObject)Resources.Load("WingRemains");
			}
		}
		GameObject camera = Make("Camera");
		camera.AddComponent<Camera>();
		camera.AddComponent<CamHandle>().UserCar = bikes;
	}
}
