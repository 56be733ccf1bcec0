/*
 * Backs player progress up to a remote server through ES2Web, plus a form post for level and
 * power. The object persists across scenes. When Shop loads with isLogin 1, _typeLogin not 2 and a
 * userID longer than 10 characters, it uploads items with isUse 1 for PvP and compares the
 * server's level and experience with the local ones. Only when local progress is ahead does
 * SaveSequence push each GameManager and DataController field under its own tag. ES2Web failures
 * are logged and never retried.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class SaveServerManager : MonoBehaviour {


	public SaveServerManager()
	{

	}
	// Use this for initialization
	void Start () {
		// Keeps the object across scene changes so OnLevelWasLoaded still fires when Shop loads.
		DontDestroyOnLoad (gameObject);
	}

	void OnLevelWasLoaded()
	{
		Debug.Log ("Load level");
		// Both coroutines start together; LoadExpPlayer alone decides whether the full
		// SaveSequence follows.
		if ((SceneManager.GetActiveScene().name == "Shop") && (GameManager.isLogin == 1) && (GameManager._typeLogin != 2) && (GameManager.userID.Length > 10)) {
			StartCoroutine (LoadExpPlayer());
			StartCoroutine (SendMyItemPVP (GameManager.userID));
		} 
	}
	public void UploadPowerAndLevelPlayer(int power){
		StartCoroutine (PostLevel (GameManager.userID,power));
	}
	//up informations
	IEnumerator PostLevel(string userId, int powwer) {
		WWWForm form = new WWWForm();
		form.AddField ("updateLevelUser", "");
		form.AddField ("userID", userId);
		form.AddField ("level", (int)GameManager.lvPlayer);
		// A power of 0 or less is left out, so only the level is posted.
		if (powwer > 0) {
			form.AddField ("power", powwer);
		}
		string uploadUrl = "http://game-backup.example/PvPBattle.php";
		// The response is awaited but not read; the using block disposes the request after it
		// completes.
		using (WWW w = new WWW(uploadUrl, form)) {
			yield return w;
		}
	}

	IEnumerator SendMyItemPVP(string userID)
	{
		// Only items with isUse equal to 1 are gathered, then sent under the tag items to the PvP
		// endpoint.
		List<ItemController> lists = new List<ItemController>();
		for(int a = 0;a < DataController.ItemBags.Count;a++)
		{
			if(DataController.ItemBags[a].isUse == 1)
			{
				lists.Add(DataController.ItemBags[a]);
			}
		}
		yield return StartCoroutine(UploadItemDataPVP(lists, "items",userID));
	}

	IEnumerator SaveSequence()
	{
		// An empty ItemBags skips the whole backup, so no server value is replaced.
		if(DataController.ItemBags.Count > 0){
		Debug.Log ("bat dau upload");
		// Each upload waits for the one before it; a failed upload is only logged and the rest
		// still run, so the server copy can end up partly updated.
		yield return StartCoroutine (UploadArrayIntData (GameManager.indexItem, "indexItem"));
		yield return StartCoroutine (UploadArrayIntData (GameManager.wear, "wear"));
		yield return StartCoroutine(UploadItemData(DataController.ItemBags, "ItemBags"));
		yield return StartCoroutine(UploadJewelData(DataController.JewelBags, "JewelBags"));
		yield return StartCoroutine (UploadIntData (GameManager.InstanceItem, "InstanceItem"));
		yield return StartCoroutine (UploadIntData (GameManager.JewelStart, "JewelStart"));
		yield return StartCoroutine (UploadIntData (GameManager.Tutorial, "Tutorial"));
		yield return StartCoroutine (UploadIntData (GameManager.idWeapon, "idWeapon"));
		yield return StartCoroutine (UploadIntData (GameManager.key_VIP, "key_VIP"));
		yield return StartCoroutine (UploadIntData (GameManager.typeWeapon, "typeWeapon"));
		yield return StartCoroutine (UploadIntData (GameManager.expPlayer, "expPlayer"));
		yield return StartCoroutine (UploadIntData (GameManager.lvPlayer, "lvPlayer"));
		yield return StartCoroutine (UploadIntData (GameManager.CountList, "CountList"));
		yield return StartCoroutine (UploadIntData (GameManager.CountListJewels, "CountListJewels"));
		yield return StartCoroutine (UploadIntData (GameManager.colorWeapon, "colorWeapon"));
		yield return StartCoroutine (UploadIntData (GameManager.key_stage, "key_stage"));
		yield return StartCoroutine (UploadIntData (GameManager.checkItemRefresh, "checkItemRefresh"));
		yield return StartCoroutine (UploadIntData(GameManager.totalCoin,"totalCoin"));
		yield return StartCoroutine (UploadIntData(GameManager.totalGem,"totalGem"));
		yield return StartCoroutine (UploadIntData(GameManager.CoinMission,"CoinMission"));
		yield return StartCoroutine (UploadIntData(GameManager.TimeRefreshItem,"TimeRefreshItem"));
		yield return StartCoroutine (UploadIntData(GameManager._saveDay,"_saveDay"));
		yield return StartCoroutine (UploadIntData(GameManager.DayRefreshItem,"DayRefreshItem"));
		yield return StartCoroutine (UploadIntData(GameManager.TimeDailyStart,"TimeDailyStart"));
		yield return StartCoroutine (UploadIntData(GameManager.InstanceItem,"InstanceItem"));
		yield return StartCoroutine (UploadArrayIntData(GameManager.IndexType,"IndexType"));
		yield return StartCoroutine (UploadArrayIntData(GameManager.idBonusMap,"idBonusMap"));
		yield return StartCoroutine (UploadArrayIntData(GameManager.MaxClip,"MaxClip"));
		yield return StartCoroutine (UploadArrayIntData(GameManager.receive,"receive"));
		yield return StartCoroutine (UploadArrayIntData(GameManager.MaxClipDaily,"MaxClipDaily"));
		yield return StartCoroutine (UploadArrayIntData(GameManager.receiveDaily,"receiveDaily"));
		yield return StartCoroutine (UploadArrayIntData(GameManager.BonusDailyRewards,"BonusDailyReward"));
		yield return StartCoroutine (UploadArrayIntData(GameManager.BonusGiftcode,"BonusGiftcode"));
		yield return StartCoroutine (UploadArrayIntData(GameManager.levelPets,"levelPets"));
		yield return StartCoroutine (UploadItemData(DataController.ItemRefresh,"ItemRefresh"));
		Debug.Log("upload thanh cong");


		}
	}
	IEnumerator LoadExpPlayer(){
		int _expPlayer = 0;
		int _level = 0;
		// The downloads run one after the other and write into these locals through the callbacks;
		// a failed download skips its callback and the local stays 0.
		yield return StartCoroutine(DownloadIntData((int a) =>{
			_expPlayer = a;
		},"expPlayer"));
		yield return StartCoroutine(DownloadIntData((int a) =>{
			_level = a;
		},"lvPlayer"));
		// A save runs when the server level is below the local one, or equal with lower
		// experience. Server level 5 with exp 200 against local level 5 with exp 350 saves, while
		// server level 6 against local 5 does nothing. A failed level download leaves 0, which is
		// below any positive local level, so it also saves.
		if (_level <= (int)GameManager.lvPlayer) {
			if (_level == (int)GameManager.lvPlayer) {
				if (_expPlayer < (int)GameManager.expPlayer) {
					StartCoroutine (SaveSequence ());
				}
			} else {
				StartCoroutine (SaveSequence ());
			}
		} 
	}
	/// <summary>
	/// upload INT
	/// </summary>
	/// <param name="data">Data.</param>
	/// <param name="tag">Tag.</param>
	public IEnumerator UploadIntData(int data, string tag)
	{
		string myURL = "http://game-backup.example/ES2_Fix.php";
		myURL += "?webfilename="+GameManager.userID+"&webusername=YOUR_WEB_USERNAME&webpassword=YOUR_WEB_PASSWORD";

		// The file is named by GameManager.userID and the value is stored under tag, so each field
		// is a separate entry in that user's file.
		ES2Web web = new ES2Web(myURL + "&tag="+tag+"");

		yield return StartCoroutine(web.Upload<int>(data));

		if (web.isError) 
		{
			Debug.LogError(web.errorCode + ":" + web.error);
		}
	}

	/// <summary>
	/// download data INT
	/// </summary>
	/// <param name="callback">Callback.</param>
	/// <param name="tag">Tag.</param>
	public IEnumerator DownloadIntData(System.Action<int> callback, string tag)
	{        
		string myURL = "http://game-backup.example/ES2_Fix.php";
		myURL += "?webfilename="+GameManager.userID+"&webusername=YOUR_WEB_USERNAME&webpassword=YOUR_WEB_PASSWORD";

		ES2Web web = new ES2Web(myURL + "&tag="+tag+"");		

		yield return StartCoroutine(web.Download());
		// On error the callback is not called, leaving the caller's value unchanged.
		if (web.isError)
		{
			Debug.Log(web.error);
		}
		else 
		{
			// The data is also written to a local file named by userID before the int under tag is
			// passed to the callback.
			web.SaveToFile(GameManager.userID);
			callback(web.Load<int>(tag));
		}
	}
	/// <summary>
	/// Same as DownloadIntData but against a second server and account, logging the error code with
	/// the message.
	/// </summary>
	public IEnumerator DownloadIntDataOld(System.Action<int> callback, string tag)
	{        
		string myURL = "http://legacy-backup.example/ES2_Fix.php";
		myURL += "?webfilename="+GameManager.userID+"&webusername=YOUR_OLD_WEB_USERNAME&webpassword=YOUR_OLD_WEB_PASSWORD";

		ES2Web web = new ES2Web(myURL + "&tag="+tag+"");		

		yield return StartCoroutine(web.Download());
		if (web.isError)
		{
			Debug.LogError(web.errorCode + ":" + web.error);
		}
		else 
		{
			web.SaveToFile(GameManager.userID);
			callback(web.Load<int>(tag));
		}
	}
	public IEnumerator UploadArrayIntData(int[] data, string tag) {
		string myURL = "http://game-backup.example/ES2_Fix.php";
		myURL += "?webfilename="+GameManager.userID+"&webusername=YOUR_WEB_USERNAME&webpassword=YOUR_WEB_PASSWORD";

		ES2Web web = new ES2Web(myURL + "&tag="+tag+"");

		yield return StartCoroutine(web.Upload<int>(data));

		if (web.isError) 
		{
			Debug.LogError(web.errorCode + ":" + web.error);
		}
	}
	
	/// <summary>
	/// Sends every item in the list it is given, unlike the filtered list built in SendMyItemPVP,
	/// under the given tag.
	/// </summary>
	public IEnumerator UploadItemData(List<ItemController> _itemBag, string tag) {
		string myURL = "http://game-backup.example/ES2_Fix.php";
		myURL += "?webfilename="+GameManager.userID+"&webusername=YOUR_WEB_USERNAME&webpassword=YOUR_WEB_PASSWORD";

		ES2Web web = new ES2Web(myURL + "&tag="+tag+"");
		
		yield return StartCoroutine(web.Upload<ItemController>(_itemBag));
		
		if (web.isError) 
		{
			Debug.LogError(web.errorCode + ":" + web.error);
		}
	}

	public IEnumerator UploadItemDataPVP(List<ItemController> _itemBag, string tag, string myFile) {
		// Posts to the PvP endpoint and takes the file name from myFile rather than
		// GameManager.userID.
		string myURL = "http://game-backup.example/ES2PVP.php";
		myURL += "?webfilename="+myFile+"&webusername=YOUR_WEB_USERNAME&webpassword=YOUR_WEB_PASSWORD";

		ES2Web web = new ES2Web(myURL + "&tag="+tag+"");
		yield return StartCoroutine(web.Upload<ItemController>(_itemBag));
		
		if (web.isError) 
		{
			Debug.LogError(web.errorCode + ":" + web.error);
		}
	}

	public IEnumerator UploadJewelData(List<InfoJewel> _jewelBag, string tag) {
		string myURL = "http://game-backup.example/ES2_Fix.php";
		myURL += "?webfilename="+GameManager.userID+"&webusername=YOUR_WEB_USERNAME&webpassword=YOUR_WEB_PASSWORD";

		ES2Web web = new ES2Web(myURL + "&tag="+tag+"");
		
		yield return StartCoroutine(web.Upload<InfoJewel>(_jewelBag));
		
		if (web.isError) 
		{
			Debug.LogError(web.errorCode + ":" + web.error);
		}
	}
}
