using UnityEngine;

public class StartUp : MonoBehaviour {

	// Use this for initialization
	void Start () {
		AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY_HERE");
		// Conversion data is sent to didReceiveConversionData on the AppsFlyerTrackerCallbacks
		// object.
		AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks",
		                             "didReceiveConversionData");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
