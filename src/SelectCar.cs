/*
 * Runs the car-selection screen, keeping one object from GOList active at a time and saving the
 * chosen index under the "UserCar" preference whenever the selection changes. The left and right
 * buttons step the index through ShowCar, which wraps at both ends and hides the old car before
 * showing the new one. The music and sound toggles flip preference flags, swap the button textures
 * and drive the BGSound component on the "forSound" object. Every public handler first plays a
 * click effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectCar : MonoBehaviour {
public GameObject[] GOList;
	private int _currentID;
	int _currentID1;
public Canvas setting;
public RawImage MusicOnOff;
public RawImage SoundOnOff;
public Texture[] MusicT;
public Texture[] SoundT;
	// Use this for initialization
	void Start () {
Time.timeScale = 1.0f;
		// Selection resets to the first car and is saved, so "UserCar" holds 0 even if no arrow is
		// pressed.
		_currentID = 0;
PlayerPrefs.SetInt("UserCar", _currentID);
		// All cars are hidden first so only the one ShowCar activates stays visible.
		foreach(GameObject g in GOList)
		{
			g.SetActive(false);
		
		
		}
		ShowCar(_currentID);
setting.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void BTSound()
	{
		
			GameObject go = GameObject.Find("forSound");
			BGSound bgSound = go.GetComponent<BGSound>();
			bgSound.BTEffect();
		
		
	}
	public void musicOnOff()
	{BTSound();
				// "sound1" at 0 means music is on, so a press turns it off and shows MusicT[1].
				// "soundImage" records the state that Splash reads back, and "allSound" becomes 1
				// in both branches.
				int musicCheck = PlayerPrefs.GetInt("sound1");
				if(musicCheck == 0)
				{
			GameObject go = GameObject.Find("forSound");
			BGSound bgSound = go.GetComponent<BGSound>();
			bgSound.bgStop();
			bgSound.PlayAreaStop();
					MusicOnOff.texture = MusicT[1];
					PlayerPrefs.SetInt("sound1",1);
					PlayerPrefs.SetInt("allSound",1);
					PlayerPrefs.SetInt("soundImage",1);
				}else{
					GameObject go = GameObject.Find("forSound");
					BGSound bgSound = go.GetComponent<BGSound>();	
			bgSound.bgPlay();
			bgSound.PlayAreaStop();
					MusicOnOff.texture = MusicT[0];
					PlayerPrefs.SetInt("sound1",0);
					PlayerPrefs.SetInt("allSound",1);
					PlayerPrefs.SetInt("soundImage",0);


				}

	}
	public void musicOnOff1()
	{BTSound();
		// Same pattern for "sound2". The engine sound is stopped in both branches.
		int soundCheck = PlayerPrefs.GetInt("sound2");
		if(soundCheck == 0)
		{
			GameObject go = GameObject.Find("forSound");
			BGSound bgSound = go.GetComponent<BGSound>();
			bgSound.StopCarEngineSound();
			SoundOnOff.texture = SoundT[1];
			PlayerPrefs.SetInt("sound2",1);
			PlayerPrefs.SetInt("allSound1",1);
			PlayerPrefs.SetInt("soundImage1",1);
		}else{
			GameObject go = GameObject.Find("forSound");
			BGSound bgSound = go.GetComponent<BGSound>();
			bgSound.StopCarEngineSound();
			SoundOnOff.texture = SoundT[0];
			PlayerPrefs.SetInt("sound2",0);
			PlayerPrefs.SetInt("allSound1",1);
			PlayerPrefs.SetInt("soundImage1",0);
			
			
		}
		
	}
	public void getLeftHit()
	{ BTSound();
		
		ShowPrevious();
		// Saved after ShowPrevious has updated _currentID, so the stored index matches the visible
		// car.
		PlayerPrefs.SetInt("UserCar", _currentID);
	}
	
	public void getRightHit()
	{BTSound();
		ShowNext();
		PlayerPrefs.SetInt("UserCar", _currentID);
	}
	private void ShowNext()
	{
		_currentID1++;
		ShowCar(_currentID + 1);
		
	}
	private void ShowPrevious()
	{
		_currentID1--;
		ShowCar(_currentID - 1);
	}
	private void ShowCar(int ID)
	{
		// Wraps the index. With 3 cars, left from 0 gives -1, which becomes 2; right from 2 gives
		// 3, which becomes 0.
		if (ID < 0) {
			ID = GOList.Length -1;
		}
		else if (ID > GOList.Length - 1)
		{
			ID = 0;
		}
		// The old car must be hidden before _currentID is overwritten, or it would stay active.
		GOList[_currentID].SetActive(false);
		_currentID = ID;
		
		GOList[_currentID].SetActive(true);
	}
	public void back()

	{
		BTSound();
		GameObject go1 = GameObject.Find("Add");
		GoogleMobileAdsDemoScript ads = go1.GetComponent<GoogleMobileAdsDemoScript>();	
		ads.showI();
		Application.LoadLevel ("Splash");
	}

	public void Play()
	{
		BTSound();
		Application.LoadLevel ("Loading");
}

	public void UnlockCarClick()
	{
		BTSound();
		// Started by name, so this string must match the coroutine's method name.
		StartCoroutine("checkInternetConnection2"); 
	}
	System.Collections.IEnumerator checkInternetConnection2()
	{
		// The video ad unlocks the car shown; with no connection it stays locked.
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			print("No internet connection: the car stays locked.");
			yield break;
		}
		GameObject go1 = GameObject.Find("Add");
		GoogleMobileAdsDemoScript ads = go1.GetComponent<GoogleMobileAdsDemoScript>();
		ads.showIV();
		// The key joins "UnlockCar" with the index, for example "UnlockCar2" for the third car.
		PlayerPrefs.SetInt("UnlockCar" + _currentID, 1);
	}
	public void settingClick()
	{
		BTSound();
		setting.enabled = true;
	}
	public void settingCloeClick()
	{
		BTSound();
		setting.enabled = false;
	}
}
