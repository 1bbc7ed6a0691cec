using UnityEngine;

/// <summary>
/// Ad requests are queued through flags and carried out in Update, so any caller can request an ad.
/// </summary>
public class InitializeAdmob : MonoBehaviour {
	
	public bool initializer;
	public bool initializerIntertial;
	
	void Start () {
		/// you can find your publish id in your Admob account
		AdMobAndroid.init("ADMOB_BANNER_UNIT_ID");
		AdMobAndroid.setTestDevices(new string[] { "TEST_DEVICE_ID_1", "TEST_DEVICE_ID_2", "TEST_DEVICE_ID_3"});
		
		//cached a full page ad when app start
		AdMobAndroid.requestInterstital("ADMOB_INTERSTITIAL_UNIT_ID");
	}
	
	void Update ()
	{
		if (initializer)
		{
			AdMobAndroid.createBanner( AdMobAndroidAd.SmartBanner, AdMobAdPlacement.TopCenter );
			initializer = false;
		}
		
		// The flag stays set until an interstitial is ready, so the request is retried every
		// frame.
		if (initializerIntertial && AdMobAndroid.isInterstitalReady() )
		{
			AdMobAndroid.displayInterstital();
			initializerIntertial = false;
		}
	}
	
	public void DestroyBanner ()
	{
		AdMobAndroid.destroyBanner();
	}

	public void IniciarBanner()
	{
		initializer = true;
	}
	
	public void IniciarIntertial()
	{
		initializerIntertial = true;
	}
	
}
