/*
 * Runs the title screen. On start it sets first-run audio preferences, restores the saved music
 * state, starts an ad display and decides whether to show the rate prompt. Music state lives in
 * the PlayerPrefs keys "sound1", "soundImage" and "allSound", which the car-selection toggles also
 * write. Click effects are skipped while "sound2" is 1. The buttons load scenes, quit, toggle
 * canvases, or call link and ad methods on the component of the "Add" object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class Splash : MonoBehaviour {
	public RawImage MusicOnOff;
	public Texture[] MusicT;
	public Canvas RateAlert;
public Canvas control;



	// Use this for initialization
	void Start () {
//sound management	

		int firstCheck = PlayerPrefs.GetInt ("FCheck");
		// On first run musicOnOff stops the music and sets "allSound" to 1, and then "sound1" and
		// "soundImage" are reset to 0. The check below then calls VolumeONOFF, which sees
		// "soundImage" 0 and plays the music.
		if (firstCheck == 0) {
						musicOnOff ();
						// Any nonzero value keeps this branch from running again.
						PlayerPrefs.SetInt ("FCheck", 50);
						PlayerPrefs.SetInt ("sound1", 0);
						PlayerPrefs.SetInt ("soundImage", 0);
				}
		int BGsoundVal = PlayerPrefs.GetInt ("allSound");
				// "allSound" only becomes 1 once a music toggle has run, so until then no state is
				// restored.
				if (BGsoundVal == 1) {

						VolumeONOFF ();
				} 


//Display custom ads
		StartCoroutine("DisplayAdds");
		control.enabled = false;
		//AppRate
		if (PlayerPrefs.GetInt("Rate")==0)
		{
			// The prompt reappears on each start until RateClick stores "Rate" as 1.
			// RateLaterClick only hides it for this visit.
			RateAlert.enabled = true;
			
		}else{
			RateAlert.enabled = false;
		}
	
	}
	void ClickSound()
	{
		int soundCheck = PlayerPrefs.GetInt("sound2");
		if (soundCheck != 1)
		{
			
			GameObject go = GameObject.Find("forSound");
			BGSound bgSound = go.GetComponent<BGSound>();
			bgSound.BTEffect();
		}
		
		
	}
	System.Collections.IEnumerator DisplayAdds() {
		
		// Waits half a second before looking up the "Add" object.
		yield return new WaitForSeconds(0.5f);
		GameObject go1 = GameObject.Find("Add");
		GoogleMobileAdsDemoScript ads = go1.GetComponent<GoogleMobileAdsDemoScript>();
		ads.showB();
	}
	//sound on/off
	public void musicOnOff()
	{ClickSound();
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
	//background sound
	void VolumeONOFF()
	{
				int musicCheck1 = PlayerPrefs.GetInt("soundImage");
				// A "soundImage" of 1 means the music was switched off, so any other value plays
				// it.
				if(musicCheck1 != 1)
				{
			GameObject go = GameObject.Find("forSound");
			BGSound bgSound = go.GetComponent<BGSound>();
			bgSound.bgPlay();
			bgSound.PlayAreaStop();
					MusicOnOff.texture = MusicT[0];
				}else{
					GameObject go = GameObject.Find("forSound");
					BGSound bgSound = go.GetComponent<BGSound>();
			bgSound.bgStop();
			bgSound.PlayAreaStop();
					MusicOnOff.texture = MusicT[1];
					
				}




		
	}
	



	public void Play()

	{ClickSound();
		Application.LoadLevel ("Loading");
		}

	public void RateUS()

	{ClickSound();
		GameObject go1 = GameObject.Find("Add");
		GoogleMobileAdsDemoScript ads = go1.GetComponent<GoogleMobileAdsDemoScript>();
		ads.RateUsLink();

	}
	public void MoreGame()

	{ClickSound();
		GameObject go1 = GameObject.Find("Add");
		GoogleMobileAdsDemoScript ads = go1.GetComponent<GoogleMobileAdsDemoScript>();
		ads.MoreGamesLink();
	}

	public void Exit()

	{ClickSound();
		Application.Quit();
	}
	public void RateClick()
	{
		ClickSound();
		// Stored before opening the link so the prompt stays hidden on later starts.
		PlayerPrefs.SetInt("Rate",1);
		GameObject go1 = GameObject.Find("Add");
		GoogleMobileAdsDemoScript ads = go1.GetComponent<GoogleMobileAdsDemoScript>();
		ads.RateUsLink();
		
		RateAlert.enabled = false;
	}
	
	public void RateLaterClick()
	{ClickSound();
		RateAlert.enabled = false;
	}
	
public void ContolClick()
	{
		control.enabled = true;
	}
	public void ContolClickClose()
	{
		control.enabled = false;
	}

public void pollyyy()
{
Application.OpenURL("http://games-studio.example/privacy_policy.php");
}


}
