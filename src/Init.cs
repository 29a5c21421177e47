/*
 * Startup behaviour: Start initializes the app, keeps the screen awake, caps the frame rate at 60
 * and sets up ad zones. Update waits for the splash screen to finish, then shows loading and
 * starts login.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Init : MonoBehaviour 
{
	private bool _starting;
	
	//---------
	void Start()
	{
		App.Initialize();
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Application.targetFrameRate = 60;
		Application.runInBackground = false;
		
		Ads.SetupZones(new AdsZone[2] { AdsZone.video, AdsZone.rewardedVideo });
	}
	
	//---------
	void Update()
	{
		if (UnityEngine.Rendering.SplashScreen.isFinished && !_starting)
		{
			// Latched so the loading call happens only once.
			_starting = true;
			Loading.Show("loading...", 0.1f, delegate {
			
				Menu_Login.current.LoginStart();
				
			}, false);
		}
	}
}
