/*
 * Drives the menu, garage and shared sound and ad managers through their public button methods,
 * then checks preferences, audio sources, button textures, scene changes and the text captured
 * from the console. Each test builds on the boot done by the base constructor; tests that need a
 * real first launch boot again against a temporary preferences file and delete it afterwards.
 * Timing rests on Scenes.Wait, so an assertion placed after a wait reads state that only a later
 * frame or delay produces.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests : GameTest
{
	/// <summary>
	/// Re-reads the singleton on each use, so after a scene load the test still reaches the live
	/// manager.
	/// </summary>
	static BGSound Sound => BGSound.Instance;

	[Fact]
	public void FirstLaunchPlaysMusicAndALaterLaunchKeepsTheSavedState()
	{
		// A temporary file gives preferences that survive the second boot, so the test can check
		// what the first launch stored.
		string prefs = Path.GetTempFileName();
		Scenes.Boot(prefs);
		Scenes.Wait(0.02f);
		Splash splash = Get<Splash>();
		Assert.Equal(50, PlayerPrefs.GetInt("FCheck"));
		Assert.True(Sound.BackGroundSound.isPlaying);
		Assert.Equal("MusicOn", splash.MusicOnOff.texture.name);
		Assert.True(splash.RateAlert.enabled);
		Assert.False(splash.control.enabled);
		// The bottom banner is not shown 0.02 s after boot but is by 0.52 s, so it appears on a
		// delay within that window.
		Assert.False(Logged("Banner Bottom: shown"));
		Scenes.Wait(0.5f);
		Assert.True(Logged("Banner Bottom: shown"));
		splash.musicOnOff();
		splash.RateClick();

		// Booting again on the same file stands for a later launch: music stays off and the rating
		// prompt stays hidden because both choices were saved.
		Scenes.Boot(prefs);
		Scenes.Wait(0.02f);
		File.Delete(prefs);
		Assert.False(Sound.BackGroundSound.isPlaying);
		Assert.Equal("MusicOff", Get<Splash>().MusicOnOff.texture.name);
		Assert.False(Get<Splash>().RateAlert.enabled);
	}

	[Fact]
	public void MusicButtonsToggleTheMusicAndStoreIt()
	{
		Get<Splash>().musicOnOff();
		Assert.False(Sound.BackGroundSound.isPlaying);
		Assert.Equal("MusicOff", Get<Splash>().MusicOnOff.texture.name);
		// Muting writes 1 to all three keys; turning music back on from the garage writes (0, 1,
		// 0), so allSound stays 1 once set.
		Assert.Equal((1, 1, 1), (PlayerPrefs.GetInt("sound1"), PlayerPrefs.GetInt("allSound"), PlayerPrefs.GetInt("soundImage")));
		Load("SelectCar");
		Get<SelectCar>().musicOnOff();
		Assert.True(Sound.BackGroundSound.isPlaying);
		Assert.Equal("MusicOn", Get<SelectCar>().MusicOnOff.texture.name);
		Assert.Equal((0, 1, 0), (PlayerPrefs.GetInt("sound1"), PlayerPrefs.GetInt("allSound"), PlayerPrefs.GetInt("soundImage")));
	}

	[Fact]
	public void EffectsButtonMutesTheClicks()
	{
		Load("SelectCar");
		SelectCar garage = Get<SelectCar>();
		garage.musicOnOff1();
		Assert.Equal(1, PlayerPrefs.GetInt("sound2"));
		Assert.Equal("SoundOff", garage.SoundOnOff.texture.name);
		// Stopping the click sound first makes the later isPlaying checks show only whether the
		// next click started it.
		Sound.BTSound.Stop();
		garage.getRightHit();
		Assert.False(Sound.BTSound.isPlaying);
		// The Splash rating button must also stay silent, which shows the effects setting is read
		// outside the garage as well.
		Load("Splash");
		Get<Splash>().RateLaterClick();
		Assert.False(Sound.BTSound.isPlaying);
		Load("SelectCar");
		Get<SelectCar>().musicOnOff1();
		Assert.Equal(0, PlayerPrefs.GetInt("sound2"));
		Assert.Equal("SoundOn", Get<SelectCar>().SoundOnOff.texture.name);
		Get<SelectCar>().getRightHit();
		Assert.True(Sound.BTSound.isPlaying);
	}

	[Fact]
	public void MenuLinksOpenTheirAddressesAndTheRatingPromptHides()
	{
		Splash splash = Get<Splash>();
		splash.RateUS();
		Assert.True(Logged("OpenURL: https://play.google.com/store/apps/details?id=com.example.game"));
		splash.MoreGame();
		Assert.True(Logged("OpenURL: https://play.google.com/store/apps/developer?id=Example+Games"));
		splash.pollyyy();
		Assert.True(Logged("OpenURL: http://games-studio.example/privacy_policy.php"));
		splash.RateLaterClick();
		Assert.False(splash.RateAlert.enabled);
		Assert.Equal(0, PlayerPrefs.GetInt("Rate"));
		// RateLaterClick hid the prompt, so it is shown again to test RateClick from a visible
		// state; only RateClick stores Rate as 1.
		splash.RateAlert.enabled = true;
		splash.RateClick();
		Assert.False(splash.RateAlert.enabled);
		Assert.Equal(1, PlayerPrefs.GetInt("Rate"));
	}

	[Fact]
	public void MenuControlsExitAndPlay()
	{
		Splash splash = Get<Splash>();
		splash.ContolClick();
		Assert.True(splash.control.enabled);
		splash.ContolClickClose();
		Assert.False(splash.control.enabled);
		bool quit = false;
		// Exit is observed through the quitting event; the handler is removed right away so it
		// cannot touch later tests.
		Action onQuit = () => quit = true;
		Application.quitting += onQuit;
		splash.Exit();
		Application.quitting -= onQuit;
		Assert.True(quit);
		splash.Play();
		Assert.Equal("Loading", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void GarageShowsOneCarAtATimeAndWrapsAtBothEnds()
	{
		Load("SelectCar");
		SelectCar garage = Get<SelectCar>();
		// Three cars start with only the first active; left from car 0 wraps to car 2, then right
		// twice goes 2 → 0 → 1, and UserCar tracks the shown index.
		Assert.Equal(new[] { true, false, false }, Array.ConvertAll(garage.GOList, g => g.activeSelf));
		Assert.False(garage.setting.enabled);
		garage.getLeftHit();
		Assert.Equal(new[] { false, false, true }, Array.ConvertAll(garage.GOList, g => g.activeSelf));
		Assert.Equal(2, PlayerPrefs.GetInt("UserCar"));
		garage.getRightHit();
		garage.getRightHit();
		Assert.Equal(new[] { false, true, false }, Array.ConvertAll(garage.GOList, g => g.activeSelf));
		Assert.Equal(1, PlayerPrefs.GetInt("UserCar"));
		garage.settingClick();
		Assert.True(garage.setting.enabled);
		garage.settingCloeClick();
		Assert.False(garage.setting.enabled);
		garage.back();
		Assert.True(Logged("Interstitial: shown"));
		Assert.Equal("Splash", SceneManager.GetActiveScene().name);
		Load("SelectCar");
		Get<SelectCar>().Play();
		Assert.Equal("Loading", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void UnlockShowsTheVideoAdOnlyWithAConnection()
	{
		Load("SelectCar");
		Get<SelectCar>().getRightHit();
		// With no connection the unlock neither stores UnlockCar1 nor shows an ad; it logs a
		// message instead.
		Application.internetReachability = NetworkReachability.NotReachable;
		Get<SelectCar>().UnlockCarClick();
		Assert.Equal(0, PlayerPrefs.GetInt("UnlockCar1"));
		Assert.False(Logged("Interstitial: shown"));
		Assert.True(Logged("No internet connection"));
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Get<SelectCar>().UnlockCarClick();
		Assert.Equal(1, PlayerPrefs.GetInt("UnlockCar1"));
		Assert.True(Logged("Interstitial: shown"));
	}

	[Fact]
	public void EngineSoundFollowsTheSpeedBetweenStartAndStop()
	{
		// At speed 135 while accelerating the low sources sit at pitch 2.5 and full volume, the
		// high ones at pitch and volume 0.5.
		Sound.StartCarEngineSound();
		Sound.CurentSpeed = 135;
		Sound.IsACCELARATING = true;
		Scenes.Wait(0.02f);
		Assert.Equal((2.5f, 2.5f, 0.5f, 0.5f), (Sound.LowAcc.pitch, Sound.LowDicc.pitch, Sound.HighAcc.pitch, Sound.HighDicc.pitch));
		Assert.Equal((0.5f, 0.5f, 1f, 1f), (Sound.HighAcc.volume, Sound.HighDicc.volume, Sound.LowAcc.volume, Sound.LowDicc.volume));
		// At 27 the low sources fall to half volume, and releasing the accelerator mutes them.
		Sound.CurentSpeed = 27;
		Scenes.Wait(0.02f);
		Assert.Equal((0.5f, 0.5f), (Sound.LowAcc.volume, Sound.LowDicc.volume));
		Sound.IsACCELARATING = false;
		Scenes.Wait(0.02f);
		Assert.Equal((0f, 0f), (Sound.LowAcc.volume, Sound.LowDicc.volume));
		Sound.StopCarEngineSound();
		// After StopCarEngineSound none of the four sources plays and the pitch stays at 0.5
		// rather than following the 270 speed.
		Sound.CurentSpeed = 270;
		Scenes.Wait(0.02f);
		Assert.False(Sound.HighAcc.isPlaying || Sound.LowAcc.isPlaying || Sound.HighDicc.isPlaying || Sound.LowDicc.isPlaying);
		Assert.Equal(0.5f, Sound.LowAcc.pitch);
	}

	[Fact]
	public void OneSoundManagerSurvivesTheScenesAndPlaysVoices()
	{
		BGSound first = Sound;
		Load("SelectCar");
		Load("Splash");
		// Two scene loads must leave a single manager, the same instance the test started with.
		Assert.Single(Object.FindObjectsOfType(typeof(BGSound)));
		Assert.Same(first, Sound);
		Sound.CheckTouch();
		Sound.CharacteManON();
		Sound.CharacteGirlON();
		Sound.PlayAreaPlay();
		Assert.True(Sound.checksound.isPlaying && Sound.man.isPlaying && Sound.girl.isPlaying && Sound.PlayAreaSound.isPlaying);
		Sound.PlayAreaStop();
		Assert.False(Sound.PlayAreaSound.isPlaying);
	}

	[Fact]
	public void OneAdsManagerSurvivesTheScenesAndShowsAds()
	{
		string prefs = Path.GetTempFileName();
		Scenes.Boot(prefs);
		// Set before the wait, UnlockCar1 still reads 0 afterwards, so the first launch writes its
		// default unlock and repair counts after boot.
		PlayerPrefs.SetInt("UnlockCar1", 1);
		Scenes.Wait(0.02f);
		Assert.Equal((1, 0, 3), (PlayerPrefs.GetInt("UnlockCar0"), PlayerPrefs.GetInt("UnlockCar1"), PlayerPrefs.GetInt("Repair")));
		PlayerPrefs.SetInt("UnlockCar1", 1);
		PlayerPrefs.SetInt("Repair", 1);
		Scenes.Boot(prefs);
		Scenes.Wait(0.02f);
		GoogleMobileAdsDemoScript ads = Get<GoogleMobileAdsDemoScript>();
		Load("SelectCar");
		Load("Splash");
		Assert.Single(Object.FindObjectsOfType(typeof(GoogleMobileAdsDemoScript)));
		Assert.Same(ads, Get<GoogleMobileAdsDemoScript>());
		Assert.Equal((1, 1), (PlayerPrefs.GetInt("UnlockCar1"), PlayerPrefs.GetInt("Repair")));
		ads.showBT();
		Assert.False(Logged("Banner Top: destroyed"));
		ads.showBT();
		ads.HideBT();
		ads.HideBannerAds();
		Assert.True(Logged("Banner Top: shown") && Logged("Banner Top: destroyed") && Logged("Banner Top: hidden") && Logged("Banner Bottom: hidden"));
		ads.showI();
		ads.showIV();
		// Splitting on the marker gives one more part than matches, so 3 parts means showI and
		// showIV each closed one interstitial.
		Assert.Equal(2, log.ToString().Split("Interstitial: AdClosed").Length - 1);
		// No "not ready" line may appear, so both interstitials were loaded when requested.
		Assert.False(Logged("not ready"));
		File.Delete(prefs);
	}
}
