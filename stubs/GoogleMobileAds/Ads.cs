// Stand-in for the Google Mobile Ads SDK, not the real thing: there is no ad network here. An ad
// loads blank at once; every event, Show and Hide writes a line.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top, Bottom }
	public enum Gender { Unknown, Male, Female }

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	public class AdRequest
	{
		public readonly List<string> TestDevices = new List<string>(), Keywords = new List<string>();
		public readonly Dictionary<string, string> Extras = new Dictionary<string, string>();
		public Gender Gender;
		public DateTime? Birthday;
		public bool? ChildDirected;

		public class Builder
		{
			readonly AdRequest request = new AdRequest();
			public Builder AddTestDevice(string deviceId) { request.TestDevices.Add(deviceId); return this; }
			public Builder AddKeyword(string keyword) { request.Keywords.Add(keyword); return this; }
			public Builder SetGender(Gender gender) { request.Gender = gender; return this; }
			public Builder SetBirthday(DateTime birthday) { request.Birthday = birthday; return this; }
			public Builder TagForChildDirectedTreatment(bool tag) { request.ChildDirected = tag; return this; }
			public Builder AddExtra(string key, string value) { request.Extras[key] = value; return this; }
			public AdRequest Build() => request;
		}
	}

	public class Ad
	{
		readonly string kind;
		internal bool loaded;
		/// <summary>
		/// AdClosing, AdLeftApplication and AdFailedToLoad are never raised here; the real SDK
		/// raises AdFailedToLoad when a request fails.
		/// </summary>
		public event EventHandler<EventArgs> AdLoaded, AdOpened, AdClosing, AdClosed, AdLeftApplication;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;

		internal Ad(string kind) { this.kind = kind; }

		internal void Log(string what) => Debug.Log(kind + ": " + what);

		void Raise(EventHandler<EventArgs> handler, string name)
		{
			Log(name);
			handler?.Invoke(this, EventArgs.Empty);
		}

		public void LoadAd(AdRequest request)
		{
			loaded = true;
			Raise(AdLoaded, "AdLoaded");
		}

		/// <summary>As a viewer who closes the ad at once.</summary>
		internal void OpenAndClose()
		{
			loaded = false;
			Raise(AdOpened, "AdOpened");
			Raise(AdClosed, "AdClosed");
		}

		public void Destroy()
		{
			loaded = false;
			Log("destroyed");
		}
	}

	public class BannerView : Ad
	{
		/// <summary>
		/// adUnitId and adSize are ignored here; the real SDK uses them to choose and size the ad.
		/// </summary>
		public BannerView(string adUnitId, AdSize adSize, AdPosition position) : base("Banner " + position) { }
		public void Show() => Log("shown");
		public void Hide() => Log("hidden");
	}

	public class InterstitialAd : Ad
	{
		public InterstitialAd(string adUnitId) : base("Interstitial") { }
		public bool IsLoaded() => loaded;

		public void Show()
		{
			Log("shown");
			OpenAndClose();
		}
	}
}
