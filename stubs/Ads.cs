// Stand-in for the ad network plug-in (Singleton, AdManager) and its SoundManager: prints what it
// would show or hide. IsAd is true: no ad removal is bought, and only a test's own call sets it.
using UnityEngine;

public class Singleton<T> where T : class, new()
{
	static T instance;

	public static T Instance { get { return instance ?? (instance = new T()); } }
}

public class AdManager : Singleton<AdManager>
{
	public static bool IsAd = true;

	public void BannerShow(string banner) { Engine.Print("ad: banner shown " + banner); }
	public void NendBannerShow(string banner) { Engine.Print("ad: banner shown " + banner); }
	public void NendBannerHide(string banner = "") { Engine.Print("ad: banner hidden " + banner); }
	public void IconHide() { Engine.Print("ad: icon hidden"); }
	public void RectangleShow(string rectangle = "") { Engine.Print("ad: rectangle shown"); }
	public void RectangleHide(string rectangle = "") { Engine.Print("ad: rectangle hidden"); }
	public void NendInterstitialShow() { Engine.Print("ad: interstitial shown nend"); }
	public void GoodAdShow() { Engine.Print("ad: interstitial shown goodad"); }
}

public class SoundManager : Singleton<SoundManager>
{
	public void PlaySE(string sound) { Engine.Print("sound: " + sound); }
}
