// Stand-in for RiseSdk, the ad service, not rebuilt: it shows nothing and records what it was asked;
// a rewarded ad reports that it was watched.
using System;
using System.Collections.Generic;

public class RiseSdk
{
	private static RiseSdk _instance;
	public readonly List<string> asked = new List<string>();

	public static RiseSdk Instance
	{
		get { return _instance ?? (_instance = new RiseSdk()); }
	}

	public void Init() { asked.Add("Init"); }
	public void ShowBanner(int position) { asked.Add("ShowBanner " + position); }
	public void CloseBanner() { asked.Add("CloseBanner"); }
	public void ShowAd(string tag) { asked.Add("ShowAd " + tag); }
	public void ShowMore() { asked.Add("ShowMore"); }
	public void ShowLeaderBoard() { asked.Add("ShowLeaderBoard"); }
	public void Rate() { asked.Add("Rate"); }

	public void ShowRewardAd(string tag, Action<bool> onDone)
	{
		asked.Add("ShowRewardAd " + tag);
		onDone(true);
	}
}
