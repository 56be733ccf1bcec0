/*
 * Sets up the login menu: Awake activates Google Play Games, initialises or activates the Facebook
 * SDK, and shows the login dialog unless GameManager.isLogin is 1. Facebook and Google buttons
 * hand off to DemonSave, while guest login records the session and loads the shop loading scene
 * directly.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

using Facebook.Unity;
using Facebook.MiniJSON;

using UnityEngine.SceneManagement;
public class MenuController : MonoBehaviour {
	
	public GameObject _btnUser;
	public DemonSave _saveServerController;
	public GameObject _dialogLogin;
	// Use this for initialization
	void Awake()
	{
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.DebugLogEnabled = true;
		PlayGamesPlatform.Activate();
		// Guarded so FB.Init runs only while the SDK is uninitialised; later menu loads just log
		// an app activation.
		if (!FB.IsInitialized) {
			// Initialize the Facebook SDK
			FB.Init(InitCallback, OnHideUnity);
		} else {
			// Already initialized, signal an app activation App Event
			FB.ActivateApp();
		}
		if (GameManager.isLogin == 1) {
			_dialogLogin.SetActive (false);
		} else {
			_dialogLogin.SetActive (true);
		}
	}
	private void OnHideUnity(bool isGameShown) {
		
	}
	/// <summary>
	/// Logs the Scene_Login event only when initialisation succeeded.
	/// </summary>
	private void InitCallback () {
		if (FB.IsInitialized) {
			// Signal an app activation App Event
			FB.ActivateApp();
			FB.LogAppEvent("Scene_Login");
		} else {
			Debug.Log("Failed to Initialize the Facebook SDK");
		}
	}




	void Start () 
	{
		
	}
	void OnTapStart()
	{
		SceneManager.LoadScene("LoadingShop");
	}
	public void LoginWithFB()
	{
		_saveServerController.CheckData();
	}
	public void LoginWithGG()
	{
		_saveServerController.CheckDataGG();
	}
	public void LoginWithGuest()
	{
		// _typeLogin 2 marks the guest route; isLogin 1 keeps the dialog hidden the next time
		// Awake runs.
		GameManager.isLogin = 1;
		GameManager._typeLogin = 2;
		SceneManager.LoadScene ("LoadingShop");
	}
	public void OpenDialogLogin()
	{
		_dialogLogin.SetActive (true);
	}
}
