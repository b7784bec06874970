/*
 * Acts as a single background and car audio manager that persists across scene loads: a later copy
 * destroys itself in Awake, and other code reaches the survivor through Instance. It exposes play
 * and stop calls for background, play-area, character, touch and button sounds. Four engine
 * sources are started together by StartCarEngineSound, and while they run, Update re-blends their
 * pitch and volume each frame from CurentSpeed as a fraction of MAXSPEED. StopCarEngineSound halts
 * them and ends that blending.
 */
using UnityEngine;

public class BGSound : MonoBehaviour
{
	public AudioSource BackGroundSound;
	public AudioSource PlayAreaSound;
	public AudioSource BTSound;
	public AudioSource girl;
	public AudioSource man;
	public AudioSource checksound;

	public AudioSource HighAcc;
	public AudioSource LowAcc;
	public AudioSource HighDicc;
	public AudioSource LowDicc;

	/// <summary>
	/// Gates the per-frame engine mixing in Update; set only by the start and stop engine methods.
	/// </summary>
	bool EngineSoundOnOff = false;
	public float CurentSpeed = 0.0f;
	public int MAXSPEED = 270;
	public bool IsACCELARATING = false;

	private static BGSound instance = null;
	public static BGSound Instance
    {
        get
        {
            return instance;
        }
    }


	void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        else
        {
            instance = this;
        }
        DontDestroyOnLoad(this.gameObject);
    }

	// Use this for initialization
	void Start ()
	{
		HighAcc.minDistance = 5.0f;
		LowAcc.minDistance = 5.0f;
		HighDicc.minDistance = 5.0f;
		LowDicc.minDistance = 5.0f;

		// Doppler stays off until StartCarEngineSound turns it on.
		HighAcc.dopplerLevel = 0.0f;
		LowAcc.dopplerLevel = 0.0f;
		HighDicc.dopplerLevel = 0.0f;
		LowDicc.dopplerLevel = 0.0f;

	}

	// Update is called once per frame
	void Update ()
	{

		if (EngineSoundOnOff)
		{
			// At 135 of 270 the low sources get pitch 2.5 and the high sources 0.5, and the two
			// high volumes below are each 0.5.
			LowAcc.pitch = CurentSpeed / MAXSPEED * 5.0f;
			LowDicc.pitch = CurentSpeed / MAXSPEED * 5.0f;

			HighAcc.pitch = CurentSpeed / MAXSPEED * 1.0f;
			HighDicc.pitch = CurentSpeed / MAXSPEED * 1.0f;

			HighAcc.volume = CurentSpeed / MAXSPEED;
			HighDicc.volume = 1.0f - CurentSpeed / MAXSPEED;
			if (IsACCELARATING)
			{
				// MAXSPEED / 5 is integer division (270 gives 54). Above that speed the low
				// volumes keep their last values.
				if (CurentSpeed <= MAXSPEED / 5)
				{
					LowAcc.volume = CurentSpeed / (MAXSPEED / 5);
					LowDicc.volume = 1.0f - CurentSpeed / (MAXSPEED / 5);
				}
			} else
			{
				LowAcc.volume = 0.0f;
				LowDicc.volume = 0.0f;
			}
		}
	}

	public void CheckTouch()
	{
		checksound.Play();
	}

	public void CharacteManON()
	{
		man.Play();
	}

	public void CharacteGirlON()
	{
		girl.Play();
	}

	public void bgPlay()
	{
		BackGroundSound.Play();
	}

	public void bgStop()
	{
		BackGroundSound.Stop();
	}

	public void PlayAreaPlay()
	{
		PlayAreaSound.Play();
	}

	public void PlayAreaStop()
	{
		PlayAreaSound.Stop();
	}

	public void BTEffect()
	{
		int EffectSoundPlay = PlayerPrefs.GetInt ("sound2");
		// A missing "sound2" key reads as 0, so the button sound plays unless the key is exactly
		// 1.
		if (EffectSoundPlay != 1) {
			BTSound.Play ();
		}
	}

	public void StartCarEngineSound()
	{
		HighAcc.dopplerLevel = 1;
		LowAcc.dopplerLevel = 1;
		HighDicc.dopplerLevel = 1;
		LowDicc.dopplerLevel = 1;

		HighAcc.Play();
		LowAcc.Play();
		HighDicc.Play();
		LowDicc.Play();
		EngineSoundOnOff = true;
	}

	public void StopCarEngineSound()
	{
		HighAcc.dopplerLevel = 0;
		LowAcc.dopplerLevel = 0;
		HighDicc.dopplerLevel = 0;
		LowDicc.dopplerLevel = 0;

		HighAcc.Stop();
		LowAcc.Stop();
		HighDicc.Stop();
		LowDicc.Stop();
		EngineSoundOnOff = false;
	}


}
