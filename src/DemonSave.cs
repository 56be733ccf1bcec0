/*
 * Signs the player in through either the Facebook SDK or Unity's Social API, then pulls a saved
 * game from a remote save service and decides whether to use it in place of the local state. A
 * successful login stores the account id in the static _myFile, which becomes the server file name
 * for every upload and download coroutine. LoadSequence first fetches the remote level and
 * experience. It copies the full set of tagged values into GameManager and DataController only
 * when the remote progress is ahead, and then loads the LoadingShop scene. SaveSequence writes the
 * same tags back one at a time, and each download tries a primary server first and repeats the
 * request against a legacy server on an error.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;
using LitJson;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

/// <summary>
/// All coroutines run through this MonoBehaviour's StartCoroutine, so disabling or destroying its
/// GameObject stops any login load or save that is in progress.
/// </summary>
public class DemonSave : MonoBehaviour
{
    #region check FB save
    /// <summary>
    /// Set to true only by the Facebook success path and to false by either failure path. The
    /// Social API success path leaves it unchanged, so GameManager.isLogin is the flag that both
    /// paths keep in step.
    /// </summary>
    public static bool isLogin = false;
    private string[] FileNameServer;
    /// <summary>
    /// Hidden when either login succeeds and shown again on failure, so the player can retry.
    /// </summary>
    public GameObject _btnUser;
    /// <summary>
    /// Shown when a login succeeds and the load begins. This class never hides it again; the scene
    /// change at the end of LoadSequence replaces it.
    /// </summary>
    public GameObject _loadingLogin;
    /// <summary>
    /// Holds "Default" until a login replaces it with the account id. Every request passes it as
    /// webfilename, so each account reads and writes its own server file. DownloadIntData also uses
    /// it as the local file name, and because it is static it keeps its value across the scene
    /// change.
    /// </summary>
    public static string _myFile = "Default";

    /// <summary>
    /// Asks the Facebook SDK for read permissions. The outcome arrives later in AuthCallback, which
    /// chooses between loading and showing the failure popup.
    /// </summary>
    public void CheckData()
    {
        var perms = new List<string>() { "public_profile", "email", "user_friends" };
        FB.LogInWithReadPermissions(perms, AuthCallback);

    }
    /// <summary>
    /// The lambda runs when Unity's Social API finishes authentication, whether it succeeded or
    /// failed.
    /// </summary>
    public void CheckDataGG()
    {
        Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    // The platform user id replaces "Default" and becomes the save file name for
                    // all later requests.
                    _myFile = Social.localUser.id;
                    GameManager.userID = _myFile;
                    GameManager.isLogin = 1;
                    // 1 marks a Social API login; AuthCallback stores 0 for Facebook.
                    GameManager._typeLogin = 1;
                    _btnUser.SetActive(false);
                    _loadingLogin.SetActive(true);
                    // Starts the load through GetDataSequence, the same route the Facebook path
                    // takes.
                    StartCoroutine(GetDataSequence());
                }
                else
                {
                    // The popup's action and dismiss handlers are empty, so closing it only
                    // dismisses it; retrying goes through the user button that is shown again
                    // below.
                    MNPopup mnPopup = new MNPopup ("Login Fail", "Please check your connection and try again!");
                            mnPopup.AddAction ("Ok", () =>
                                {

                                });
                            mnPopup.AddDismissListener (() =>
                                {

                                });
                            mnPopup.Show ();
                        // Clears both login flags and shows the user button again so the player
                        // can start another attempt.
                        isLogin = false;
                        GameManager.isLogin = 0;
                        _btnUser.SetActive(true);
                }
            });

    }
    /// <summary>
    /// Checks FB.IsLoggedIn instead of inspecting result, so an error, a cancelled dialog and a
    /// refused login all land in the same failure branch.
    /// </summary>
    void AuthCallback(ILoginResult result)
    {
        if (FB.IsLoggedIn)
        {
            isLogin = true;
            // The token's UserId becomes the save file name, so the same Facebook account maps to
            // the same server file on any device.
            var aToken = AccessToken.CurrentAccessToken;
            _myFile = aToken.UserId;
            GameManager.userID = _myFile;
            GameManager.isLogin = 1;
            GameManager._typeLogin = 0;
            _btnUser.SetActive(false);
            _loadingLogin.SetActive(true);
            StartCoroutine(GetDataSequence());



        }
        else
        {
            MNPopup mnPopup = new MNPopup ("Login Fail", "Please login to sync other devices!");
                    mnPopup.AddAction ("Ok", () =>
                        {

                        });
                    mnPopup.AddDismissListener (() =>
                        {

                        });
                    mnPopup.Show ();
                          isLogin = false;
                GameManager.isLogin = 0;
                _btnUser.SetActive(true);
        }

    }
    #endregion



    #region CheckDataServer
    /// <summary>
    /// Public entry point that runs LoadSequence on this component. It does not check for a login,
    /// so calling it earlier reads whatever file the current _myFile names.
    /// </summary>
    public void LoadData()
    {
        StartCoroutine(LoadSequence());


    }

    /// <summary>
    /// Yields once, so LoadData runs on the next frame after the login callback has returned rather
    /// than inside it.
    /// </summary>
    private IEnumerator GetDataSequence()
    {
        yield return null;
        LoadData();
    }

    /// <summary>
    /// Uses the server save only when it is ahead of the local one. Example: local level 5 with 100
    /// experience. A server at level 6 takes the else branch and loads everything. A server at
    /// level 5 with 120 experience passes the strict experience check and loads everything. A
    /// server at level 5 with 100 experience, or at any level below 5, loads nothing. Whichever
    /// branch runs, the LoadingShop scene opens at the end.
    /// </summary>
    private IEnumerator LoadSequence()
    {
        // Both start at 0 and stay 0 if a download fails on both servers, because the callback is
        // then never called. With any local level above 0, that skips the restore entirely.
        int exp=0;
        int lvPlayer=0;
        // Each download is yielded before the next one starts, so requests run one after another
        // and the closure has set exp before the comparison reads it.
        yield return StartCoroutine(DownloadIntData((a) =>
        {
            exp=a;
        }, "expPlayer"));
       yield return StartCoroutine(DownloadIntData((a) =>
        {
            lvPlayer=a;
        }, "lvPlayer"));  
        // A server level below the local level skips both branches and goes straight to the scene
        // load.
        if(lvPlayer>=GameManager.lvPlayer)
        {
            if(lvPlayer==GameManager.lvPlayer)
            {
                // The test is strictly greater, so equal experience counts as not ahead and the
                // local save is kept.
                if(exp>GameManager.expPlayer)
                {
                    yield return StartCoroutine(DownloadIntData((a) =>
                    {
                        GameManager.idWeapon=a;
                    }, "idWeapon"));
                
                    yield return StartCoroutine(DownloadArayIntData((a) =>
                    {
                        GameManager.indexItem=a;
                    }, "indexItem"));
                    yield return StartCoroutine(DownloadArayIntData((a) =>
                    {
                        GameManager.wear=a;
                    }, "wear"));

                    yield return StartCoroutine(DownloadItemData((a) =>
                    {
                        // Clears the list currently held before swapping in the downloaded one, so
                        // any other code still holding the old list reference sees it empty.
                        DataController.ItemBags.Clear();
                        DataController.ItemBags=a;
                    }, "ItemBags"));
                    // Takes no callback because DownloadJewelData writes DataController.JewelBags
                    // itself.
                    yield return StartCoroutine(DownloadJewelData("JewelBags"));
                    yield return StartCoroutine(DownloadItemData((a) =>
                    {
                        DataController.ItemRefresh.Clear();
                        DataController.ItemRefresh=a;
                    }, "ItemRefresh"));
                    yield return StartCoroutine(DownloadIntData((a) =>
                    {
                        GameManager.InstanceItem=a;
                    }, "InstanceItem"));
                    yield return StartCoroutine(DownloadIntData((a) =>
                    {
                        GameManager.JewelStart=a;
                    }, "JewelStart"));
                    // Set directly instead of downloaded whenever a server save is used.
                    GameManager.Tutorial=10;
                    yield return StartCoroutine(DownloadIntData((a) =>
                    {
                        GameManager.typeWeapon=a;
                    }, "typeWeapon"));

                    // Level and experience are fetched again with separate requests here rather
                    // than reusing the exp and lvPlayer values compared above.
                    yield return StartCoroutine(DownloadIntData((a) =>
                    {
                        GameManager.expPlayer=a;
                    }, "expPlayer"));
                    yield return StartCoroutine(DownloadIntData((a) =>
                    {
                        GameManager.lvPlayer=a;
                    }, "lvPlayer"));
                    yield return StartCoroutine(DownloadIntData((a) =>
                    {
                        GameManager.CountList=a;
                    }, "CountList"));
                    yield return StartCoroutine(DownloadIntData((a) =>
                    {
                        GameManager.CountListJewels=a;
                    }, "CountListJewels"));
                
                    yield return StartCoroutine(DownloadIntData((a) =>
                    {
                        GameManager.colorWeapon=a;
                    }, "colorWeapon"));
                    yield return StartCoroutine(DownloadIntData((a) =>
                    {
                        GameManager.key_stage=a;
                    }, "key_stage"));
                    yield return StartCoroutine(DownloadIntData((a) =>
                    {
                        GameManager.checkItemRefresh=a;
                    }, "checkItemRefresh"));
                    yield return StartCoroutine(DownloadIntData((a) =>
                    {
                        GameManager.totalCoin=a;
                    }, "totalCoin"));
                    yield return StartCoroutine(DownloadIntData((a) =>
                    {
                        GameManager.totalGem=a;
                    }, "totalGem"));
                    yield return StartCoroutine(DownloadIntData((a) =>
                    {
                        GameManager.CoinMission=a;
                    }, "CoinMission"));
                    yield return StartCoroutine(DownloadIntData((a) =>
                    {
                        GameManager.TimeRefreshItem=a;
                    }, "TimeRefreshItem"));
                    yield return StartCoroutine(DownloadIntData((a) =>
                    {
                        GameManager._saveDay=a;
                    }, "_saveDay"));
                    yield return StartCoroutine(DownloadIntData((a) =>
                    {
                        GameManager.DayRefreshItem=a;
                    }, "DayRefreshItem"));
                    yield return StartCoroutine(DownloadIntData((a) =>
                    {       
                        GameManager.TimeDailyStart=a;
                    }, "TimeDailyStart"));
                    yield return StartCoroutine(DownloadIntData((a) =>
                    {
                        GameManager.InstanceItem=a;
                    }, "InstanceItem"));

                    yield return StartCoroutine(DownloadArayIntData((a) =>
                    {
                        
                        GameManager.IndexType=a;
                    }, "IndexType"));
                    yield return StartCoroutine(DownloadArayIntData((a) =>
                    {
                        
                        GameManager.idBonusMap=a;
                    }, "idBonusMap"));
                    yield return StartCoroutine(DownloadArayIntData((a) =>
                    {
                        
                        GameManager.MaxClip=a;
                    }, "MaxClip"));
                    yield return StartCoroutine(DownloadArayIntData((a) =>
                    {
                        
                        GameManager.receive=a;
                    }, "receive"));
                    yield return StartCoroutine(DownloadArayIntData((a) =>
                    {
                        
                        GameManager.MaxClipDaily=a;
                    }, "MaxClipDaily"));
                    yield return StartCoroutine(DownloadArayIntData((a) =>
                    {
                        
                        GameManager.receiveDaily=a;
                    }, "receiveDaily"));
                    yield return StartCoroutine(DownloadArayIntData((a) =>
                    {

                        // The tag is "BonusDailyReward" while the field is BonusDailyRewards. A
                        // read tag has to match the tag SaveSequence uploads under, which it does
                        // here.
                        GameManager.BonusDailyRewards = a;
                    }, "BonusDailyReward"));                    
                    yield return StartCoroutine(DownloadArayIntData((a) =>
                    {
                        
                        GameManager.levelPets=a;
                    }, "levelPets"));
                    yield return StartCoroutine(DownloadArayIntData((a) =>
                    {
                        GameManager.BonusGiftcode = a;
                    }, "BonusGiftcode"));

                }
            }
            else
            {
                yield return StartCoroutine(DownloadIntData((a) =>
                {
                    GameManager.idWeapon=a;
                }, "idWeapon"));
               
                 yield return StartCoroutine(DownloadArayIntData((a) =>
                {
                    GameManager.indexItem=a;
                }, "indexItem"));
                yield return StartCoroutine(DownloadArayIntData((a) =>
                {
                    GameManager.wear=a;
                }, "wear"));

                yield return StartCoroutine(DownloadItemData((a) =>
                {
                    DataController.ItemBags.Clear();
                    DataController.ItemBags=a;
                }, "ItemBags"));
                yield return StartCoroutine(DownloadJewelData("JewelBags"));
                yield return StartCoroutine(DownloadItemData((a) =>
                {
                    DataController.ItemRefresh.Clear();
                    DataController.ItemRefresh=a;
                }, "ItemRefresh"));
                yield return StartCoroutine(DownloadIntData((a) =>
                {
                    GameManager.InstanceItem=a;
                }, "InstanceItem"));
                yield return StartCoroutine(DownloadIntData((a) =>
                {
                    GameManager.JewelStart=a;
                }, "JewelStart"));
                GameManager.Tutorial=10;
                yield return StartCoroutine(DownloadIntData((a) =>
                {
                    GameManager.typeWeapon=a;
                }, "typeWeapon"));

                yield return StartCoroutine(DownloadIntData((a) =>
                {
                    GameManager.expPlayer=a;
                }, "expPlayer"));
                yield return StartCoroutine(DownloadIntData((a) =>
                {
                    GameManager.lvPlayer=a;
                }, "lvPlayer"));
                yield return StartCoroutine(DownloadIntData((a) =>
                {
                    GameManager.CountList=a;
                }, "CountList"));
                yield return StartCoroutine(DownloadIntData((a) =>
                {
                    GameManager.CountListJewels=a;
                }, "CountListJewels"));
                yield return StartCoroutine(DownloadIntData((a) =>
                {
                    GameManager.colorWeapon=a;
                }, "colorWeapon"));
                yield return StartCoroutine(DownloadIntData((a) =>
                {
                    GameManager.key_stage=a;
                }, "key_stage"));
                yield return StartCoroutine(DownloadIntData((a) =>
                {
                    GameManager.checkItemRefresh=a;
                }, "checkItemRefresh"));
                yield return StartCoroutine(DownloadIntData((a) =>
                {
                    GameManager.totalCoin=a;
                }, "totalCoin"));
                yield return StartCoroutine(DownloadIntData((a) =>
                {
                    GameManager.totalGem=a;
                }, "totalGem"));
                yield return StartCoroutine(DownloadIntData((a) =>
                {
                    GameManager.CoinMission=a;
                }, "CoinMission"));
                yield return StartCoroutine(DownloadIntData((a) =>
                {
                    GameManager.TimeRefreshItem=a;
                }, "TimeRefreshItem"));
                yield return StartCoroutine(DownloadIntData((a) =>
                {
                    GameManager._saveDay=a;
                }, "_saveDay"));
                yield return StartCoroutine(DownloadIntData((a) =>
                {
                    GameManager.DayRefreshItem=a;
                }, "DayRefreshItem"));
                yield return StartCoroutine(DownloadIntData((a) =>
                {       
                    GameManager.TimeDailyStart=a;
                }, "TimeDailyStart"));
                yield return StartCoroutine(DownloadIntData((a) =>
                {
                    GameManager.InstanceItem=a;
                }, "InstanceItem"));

                yield return StartCoroutine(DownloadArayIntData((a) =>
                {
                    
                    GameManager.IndexType=a;
                }, "IndexType"));


                yield return StartCoroutine(DownloadArayIntData((a) =>
                {
                    
                    GameManager.idBonusMap=a;
                }, "idBonusMap"));
                yield return StartCoroutine(DownloadArayIntData((a) =>
                {
                    
                    GameManager.MaxClip=a;
                }, "MaxClip"));
                yield return StartCoroutine(DownloadArayIntData((a) =>
                {
                    
                    GameManager.receive=a;
                }, "receive"));
                yield return StartCoroutine(DownloadArayIntData((a) =>
                {
                    
                    GameManager.MaxClipDaily=a;
                }, "MaxClipDaily"));
                yield return StartCoroutine(DownloadArayIntData((a) =>
                {
                    
                    GameManager.receiveDaily=a;
                }, "receiveDaily"));
                yield return StartCoroutine(DownloadArayIntData((a) =>
                {
                    
                    GameManager.BonusDailyRewards=a;
                }, "BonusDailyReward"));
                yield return StartCoroutine(DownloadArayIntData((a) =>
                {
                    GameManager.levelPets=a;
                }, "levelPets"));
                yield return StartCoroutine(DownloadArayIntData((a) =>
                {
                    GameManager.BonusGiftcode = a;
                }, "BonusGiftcode"));
            }
        }
      
        // Reached after both the load and skip paths, and also when downloads failed and only
        // logged errors.
        SceneManager.LoadScene("LoadingShop");

    }

    /// <summary>
    /// Uploads every saved value under its tag into the server file named by _myFile, one request
    /// at a time. A failed upload is only logged and the sequence continues, so a partial failure
    /// can leave the file with a mix of new and earlier values. The tags here must match the ones
    /// LoadSequence reads.
    /// </summary>
    private IEnumerator SaveSequence()
    {



        yield return StartCoroutine(UploadArrayIntData(GameManager.indexItem, "indexItem"));
        yield return StartCoroutine(UploadArrayIntData(GameManager.wear, "wear"));
        yield return StartCoroutine(UploadItemData(DataController.ItemBags, "ItemBags"));
        yield return StartCoroutine(UploadJewelData(DataController.JewelBags, "JewelBags"));
        yield return StartCoroutine(UploadIntData(GameManager.InstanceItem, "InstanceItem"));
        yield return StartCoroutine(UploadIntData(GameManager.JewelStart, "JewelStart"));
        yield return StartCoroutine(UploadIntData(GameManager.idWeapon, "idWeapon"));
        yield return StartCoroutine(UploadIntData(GameManager.typeWeapon, "typeWeapon"));
        // These two values are what LoadSequence compares on the next login, so they decide
        // whether this upload is later restored over another device's local save.
        yield return StartCoroutine(UploadIntData(GameManager.expPlayer, "expPlayer"));
        yield return StartCoroutine(UploadIntData(GameManager.lvPlayer, "lvPlayer"));
        yield return StartCoroutine(UploadIntData(GameManager.CountList, "CountList"));
        yield return StartCoroutine(UploadIntData(GameManager.CountListJewels, "CountListJewels"));
        yield return StartCoroutine(UploadIntData(GameManager.colorWeapon, "colorWeapon"));
        yield return StartCoroutine(UploadIntData(GameManager.key_stage, "key_stage"));
        yield return StartCoroutine(UploadIntData(GameManager.checkItemRefresh, "checkItemRefresh"));
        yield return StartCoroutine(UploadIntData(GameManager.totalCoin, "totalCoin"));
        yield return StartCoroutine(UploadIntData(GameManager.totalGem, "totalGem"));
        yield return StartCoroutine(UploadIntData(GameManager.CoinMission, "CoinMission"));
        yield return StartCoroutine(UploadIntData(GameManager.TimeRefreshItem, "TimeRefreshItem"));
        yield return StartCoroutine(UploadIntData(GameManager._saveDay, "_saveDay"));
        yield return StartCoroutine(UploadIntData(GameManager.DayRefreshItem, "DayRefreshItem"));
        yield return StartCoroutine(UploadIntData(GameManager.TimeDailyStart, "TimeDailyStart"));
        yield return StartCoroutine(UploadIntData(GameManager.InstanceItem, "InstanceItem"));

        yield return StartCoroutine(UploadArrayIntData(GameManager.IndexType, "IndexType"));


        yield return StartCoroutine(UploadArrayIntData(GameManager.idBonusMap, "idBonusMap"));
            yield return StartCoroutine(UploadArrayIntData(GameManager.MaxClip, "MaxClip"));
            yield return StartCoroutine(UploadArrayIntData(GameManager.receive, "receive"));
        yield return StartCoroutine(UploadArrayIntData(GameManager.MaxClipDaily, "MaxClipDaily"));
            yield return StartCoroutine(UploadArrayIntData(GameManager.receiveDaily, "receiveDaily"));
        yield return StartCoroutine(UploadArrayIntData(GameManager.BonusDailyRewards, "BonusDailyReward"));
        yield return StartCoroutine(UploadArrayIntData(GameManager.BonusGiftcode, "BonusGiftcode"));
        yield return StartCoroutine(UploadArrayIntData(GameManager.levelPets, "levelPets"));
        yield return StartCoroutine(UploadItemData(DataController.ItemRefresh, "ItemRefresh"));
            Debug.Log("Save thanh cong"+GameManager.idWeapon);

    }
    /// <summary>
    /// Builds the request from the primary server address plus the file name, account parameters
    /// and tag, then yields until ES2Web finishes. Errors are only logged: uploads have no legacy
    /// fallback and report nothing back to the caller.
    /// </summary>
    public IEnumerator UploadIntData(int data, string tag)
    {
        string myURL = "http://saves.example/ES2_Fix.php";
        myURL += "?webfilename=" + _myFile + "&webusername=YOUR_WEB_USERNAME&webpassword=YOUR_WEB_PASSWORD";
        ES2Web web = new ES2Web(myURL + "&tag=" + tag);
        yield return StartCoroutine(web.Upload(data));
        if (web.isError)
        {
            Debug.LogError(web.errorCode + ":" + web.error);
        }
    }
    /// <summary>
    /// Tries the primary server first and, on an error, hands the same callback and tag to
    /// DownloadIntDataOld. When both fail the callback is never invoked, so the caller's variable
    /// keeps whatever it held before.
    /// </summary>
    public IEnumerator DownloadIntData(System.Action<int> callback, string tag)
    {

        Debug.Log(tag+"tag");
        string myURL = "http://saves.example/ES2_Fix.php";
        myURL += "?webfilename=" + _myFile + "&webusername=YOUR_WEB_USERNAME&webpassword=YOUR_WEB_PASSWORD";
        ES2Web web = new ES2Web(myURL + "&tag=" + tag);
        yield return StartCoroutine(web.Download());
        if (web.isError)
        {
            Debug.LogError(web.errorCode + ":" + web.error);
            yield return StartCoroutine(DownloadIntDataOld(callback, tag));

        }
        else
        {
            Debug.LogError("loaded"+tag);
            // Writes the downloaded data to a local file named by _myFile before reading the
            // tagged int. The array, list and jewel downloads skip this step.
            web.SaveToFile(_myFile);
            callback(web.Load<int>(tag));
        }
    }
    /// <summary>
    /// Sends the same request to the legacy server with its own account parameters. There is no
    /// further fallback, so an error here ends with only a log line.
    /// </summary>
    public IEnumerator DownloadIntDataOld(System.Action<int> callback, string tag)
    {
        string myURL = "http://legacy-saves.example/ES2_Fix.php";
        myURL += "?webfilename=" + _myFile + "&webusername=YOUR_OLD_WEB_USERNAME&webpassword=YOUR_OLD_WEB_PASSWORD";
        ES2Web web = new ES2Web(myURL + "&tag=" + tag);
        yield return StartCoroutine(web.Download());
        if (web.isError)
        {
            Debug.LogError(web.errorCode + ":" + web.error);

        }
        else
        {
            web.SaveToFile(_myFile);
            callback(web.Load<int>(tag));
        }
    }
    /// <summary>
    /// Integer-array counterpart of UploadIntData; the array is sent under tag into the same file.
    /// </summary>
    public IEnumerator UploadArrayIntData(int[] data, string tag)
    {
        string myURL = "http://saves.example/ES2_Fix.php";
        myURL += "?webfilename=" + _myFile + "&webusername=YOUR_WEB_USERNAME&webpassword=YOUR_WEB_PASSWORD";
        ES2Web web = new ES2Web(myURL + "&tag=" + tag);
        yield return StartCoroutine(web.Upload(data));
        if (web.isError)
        {
            Debug.LogError(web.errorCode + ":" + web.error);
        }
    }

    /// <summary>
    /// On success reads the tag as an int array; on error falls back to DownloadArayIntDataOLD with
    /// the same callback.
    /// </summary>
    public IEnumerator DownloadArayIntData(System.Action<int[]> callback, string tag)
    {

        string myURL = "http://saves.example/ES2_Fix.php";
        myURL += "?webfilename=" + _myFile + "&webusername=YOUR_WEB_USERNAME&webpassword=YOUR_WEB_PASSWORD";
        ES2Web web = new ES2Web(myURL + "&tag=" + tag);
        yield return StartCoroutine(web.Download());
        if (web.isError)
        {
            Debug.LogError(web.errorCode + ":" + web.error);
                yield return StartCoroutine(DownloadArayIntDataOLD(callback, tag));

        }
        else
        {
            callback(web.LoadArray<int>(tag));
        }
    }

        /// <summary>
        /// Legacy-server version of the array download; on error it logs and skips the callback.
        /// </summary>
        public IEnumerator DownloadArayIntDataOLD(System.Action<int[]> callback, string tag)
    {

        string myURL = "http://legacy-saves.example/ES2_Fix.php";
        myURL += "?webfilename=" + _myFile + "&webusername=YOUR_OLD_WEB_USERNAME&webpassword=YOUR_OLD_WEB_PASSWORD";
        ES2Web web = new ES2Web(myURL + "&tag=" + tag);
        yield return StartCoroutine(web.Download());
        if (web.isError)
        {
            Debug.LogError(web.errorCode + ":" + web.error);

        }
        else
        {
            callback(web.LoadArray<int>(tag));
        }
    }

    /// <summary>
    /// Sends the whole ItemController list as a single tagged value.
    /// </summary>
    public IEnumerator UploadItemData(List<ItemController> _itemBag, string tag)
    {
        string myURL = "http://saves.example/ES2_Fix.php";
        myURL += "?webfilename=" + _myFile + "&webusername=YOUR_WEB_USERNAME&webpassword=YOUR_WEB_PASSWORD";
        ES2Web web = new ES2Web(myURL + "&tag=" + tag);
        yield return StartCoroutine(web.Upload(_itemBag));
        if (web.isError)
        {
            Debug.LogError(web.errorCode + ":" + web.error);
        }
    }
    /// <summary>
    /// Reads the tag back as a List of ItemController. The callback decides where the list goes;
    /// LoadSequence uses it to replace DataController.ItemBags or ItemRefresh.
    /// </summary>
    public IEnumerator DownloadItemData(System.Action<List<ItemController>> callback, string tag)
    {
        string myURL = "http://saves.example/ES2_Fix.php";
        myURL += "?webfilename=" + _myFile + "&webusername=YOUR_WEB_USERNAME&webpassword=YOUR_WEB_PASSWORD";
        ES2Web web = new ES2Web(myURL + "&tag=" + tag);
        yield return StartCoroutine(web.Download());
           
        if (web.isError)
        {
          
            Debug.LogError(web.errorCode + ":" + web.error);
            yield return StartCoroutine(DownloadItemDataOLD(callback, tag));
        }
        else
        {
            callback(web.LoadList<ItemController>(tag));
        }
    }

    /// <summary>
    /// Legacy-server version of the list download; on error it logs and skips the callback.
    /// </summary>
    public IEnumerator DownloadItemDataOLD(System.Action<List<ItemController>> callback, string tag)
    {
        string myURL = "http://legacy-saves.example/ES2_Fix.php";
        myURL += "?webfilename=" + _myFile + "&webusername=YOUR_OLD_WEB_USERNAME&webpassword=YOUR_OLD_WEB_PASSWORD";
        ES2Web web = new ES2Web(myURL + "&tag=" + tag);
        yield return StartCoroutine(web.Download());
        if (web.isError)
        {
            Debug.LogError(web.errorCode + ":" + web.error);
        }
        else
        {
            callback(web.LoadList<ItemController>(tag));
        }
    }

     /// <summary>
     /// Counterpart of UploadItemData for InfoJewel lists.
     /// </summary>
     public IEnumerator UploadJewelData(List<InfoJewel> _jewelBag, string tag)
    {
        string myURL = "http://saves.example/ES2_Fix.php";
        myURL += "?webfilename=" + _myFile + "&webusername=YOUR_WEB_USERNAME&webpassword=YOUR_WEB_PASSWORD";
        ES2Web web = new ES2Web(myURL + "&tag=" + tag);
        yield return StartCoroutine(web.Upload(_jewelBag));
        if (web.isError)
        {
            Debug.LogError(web.errorCode + ":" + web.error);
        }
    }
    /// <summary>
    /// Unlike the other downloads it has no callback. It clears the previous list and assigns the
    /// result straight to DataController.JewelBags, so it can only fill that one field.
    /// </summary>
    public IEnumerator DownloadJewelData( string tag)
    {
        string myURL = "http://saves.example/ES2_Fix.php";
        myURL += "?webfilename=" + _myFile + "&webusername=YOUR_WEB_USERNAME&webpassword=YOUR_WEB_PASSWORD";
        ES2Web web = new ES2Web(myURL + "&tag=" + tag);
        yield return StartCoroutine(web.Download());
        if (web.isError)
        {
            Debug.LogError(web.errorCode + ":" + web.error);
            yield return StartCoroutine(DownloadJewelDataOLD(tag));
        }
        else
        {
            DataController.JewelBags.Clear();
            DataController.JewelBags = (web.LoadList<InfoJewel>(tag));
        }
    }
    /// <summary>
    /// Legacy version with the same direct assignment; on error JewelBags is left as it was.
    /// </summary>
    public IEnumerator DownloadJewelDataOLD(string tag)
    {
        string myURL = "http://legacy-saves.example/ES2_Fix.php";
        myURL += "?webfilename=" + _myFile + "&webusername=YOUR_OLD_WEB_USERNAME&webpassword=YOUR_OLD_WEB_PASSWORD";
        ES2Web web = new ES2Web(myURL + "&tag=" + tag);
        yield return StartCoroutine(web.Download());
        if (web.isError)
        {
            Debug.LogError(web.errorCode + ":" + web.error);
        }
        else
        {
            DataController.JewelBags.Clear();
            DataController.JewelBags = (web.LoadList<InfoJewel>(tag));
        }
    }

    


    /// <summary>
    /// Lists the file names stored under the account on the primary server. No webfilename is sent
    /// because the request asks for all files rather than one. On error it falls back to
    /// GetFilesNameOLD, and the callback receives the names only on success.
    /// </summary>
    public IEnumerator GetFilesName(System.Action<string[]> callback)
    {
        string myURL = "http://saves.example/ES2_Fix.php";
        myURL += "?webusername=YOUR_WEB_USERNAME&webpassword=YOUR_WEB_PASSWORD";
        ES2Web web = new ES2Web(myURL);
        yield return StartCoroutine(web.DownloadFilenames());
        if (web.isError)
        {
            Debug.LogError(web.errorCode + ":" + web.error);
            yield return StartCoroutine(GetFilesNameOLD(callback));
        }
        else
        {
            callback(web.GetFilenames());
        }
    }

    /// <summary>
    /// Legacy-server listing; on error it logs and skips the callback.
    /// </summary>
    public IEnumerator GetFilesNameOLD(System.Action<string[]> callback)
    {
        string myURL = "http://legacy-saves.example/ES2_Fix.php";
        myURL += "?webusername=YOUR_OLD_WEB_USERNAME&webpassword=YOUR_OLD_WEB_PASSWORD";
        ES2Web web = new ES2Web(myURL);
        yield return StartCoroutine(web.DownloadFilenames());
        if (web.isError)
        {
            Debug.LogError(web.errorCode + ":" + web.error);
        }
        else
        {
            callback(web.GetFilenames());
        }
    }
    #endregion
}
