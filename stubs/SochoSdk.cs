// Stand-in for the advert SDK (SochoSdk), which can't be had here: an interstitial request shows
// no advert.
public class SochoSdk {
	public static readonly SochoSdk Instance = new SochoSdk();

	public void ShowInterstitial() { }
}
