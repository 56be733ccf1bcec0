/*
 * Drives the quest panel, which opens on the main tab with a scale-in animation. It switches to
 * the daily tab only when the cached network flag is set or a live connection check passes. Each
 * frame it lights a red dot on a tab when some quest there has a reward ready. Main quests advance
 * through five tiers, with GameManager.receive as the tier index into maxOfMax. Daily quests are
 * claimable once GameManager.receiveDaily is 0 and the counter in GameManager.MaxClipDaily reaches
 * its maxOfMaxDaily target.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using tk2dUIDemos;
using System;
using System.Linq;
using MEC;

public class SystemMissionController : MonoBehaviour {
    public GameObject systemDailyQUest;
    public GameObject SystemMainQuest;
    public GameObject btnDailyOn;
    public GameObject btnDailyOFF;
    public GameObject btnMainOFF;
    public GameObject btnMainOn;
    public GameObject pointRed;
    public GameObject pointRed1;
    public GameObject Notifice;
    private int dailyDone;
    public GameObject Board;

    /// <summary>
    /// Eight main quests with five thresholds each. Quest i at tier receive[i] needs MaxClip[i] of
    /// at least maxOfMax[i][receive[i]]; for example, quest 1 at tier 2 needs 15.
    /// </summary>
    private int[][] maxOfMax = new int[][]{
        new int[]{100,500, 2000, 5000,20000  },
        new int[]{5 ,10, 15, 25, 35    },
        new int[]{1 ,10, 25, 50, 100    },
        new int[]{5,10, 30, 60, 90  },
        new int[]{10,20, 50, 100, 500 },
        new int[]{5 ,20, 100,500 , 1000   },
        new int[]{20000 ,50000, 100000, 250000, 500000    },
        new int[]{2 ,7 ,30 , 70, 120     },
       
    };
    /// <summary>
    /// Targets for the eight daily quests; the last target, 7, is met only when all seven other
    /// dailies are done.
    /// </summary>
    private int[] maxOfMaxDaily = new int[]{
        3,5,10, 2,200, 5,5 , 7
    };

private void OnEnable()
    {
        Board.transform.DOScale(1, 0.75f).SetEase(Ease.OutBack);
        dailyDone = 0;
        // Counts how many of the first seven dailies have reached their targets and stores that
        // count as the eighth daily's counter.
        for (int i = 0; i < 7; i++)
        {
            if (GameManager.MaxClipDaily[i] >= maxOfMaxDaily[i])
            {
                dailyDone++;
            }
        }
        GameManager.MaxClipDaily[7] = dailyDone;
        // Resets the tab buttons and sections so the panel opens on main quests every time it is
        // enabled.
        OnclickMainQuest();
    }
    private void Update()
    {
        int mainReady = 0;
        for (int i = 0; i < 8; i++)
        {
            // A receive value of 5 means all tiers are claimed; that test comes first, so the
            // table is never indexed past its fifth column.
            if (GameManager.receive[i] < 5 && GameManager.MaxClip[i] >= maxOfMax[i][GameManager.receive[i]])
            {
                mainReady = 1;
                break;
            }
        }
        int dailyReady = 0;
        for (int i = 0; i < 8; i++)
        {
            if (GameManager.receiveDaily[i] == 0 && GameManager.MaxClipDaily[i] >= maxOfMaxDaily[i])
            {
                dailyReady = 1;
                break;
            }
        }

        if (mainReady == 1)
        {
            pointRed.SetActive(true);
        }
        else
        {
            pointRed.SetActive(false);
        }
        if (dailyReady == 1)
        {
            pointRed1.SetActive(true);
        }
        else
        {
            pointRed1.SetActive(false);
        }
    }
    private void OnclickClose()
    {
        AudioController.Instance.SoundbuttonAll();
        Destroy(gameObject);        
    }
    private void OnclickDailyQuest()
    {
        // A cached positive network result skips the live connection check.
        if (GameManager._hasNetwork == true)
        {
            AudioController.Instance.SoundbuttonAll();
            btnDailyOn.SetActive(true);
            btnDailyOFF.SetActive(false);
            btnMainOFF.SetActive(true);
            btnMainOn.SetActive(false);
            systemDailyQUest.SetActive(true);
            SystemMainQuest.SetActive(false);
        }
        else if(GameManager._hasNetwork==true)
        {
            GameManager._hasNetwork = true;
            AudioController.Instance.SoundbuttonAll();
            btnDailyOn.SetActive(true);
            btnDailyOFF.SetActive(false);
            btnMainOFF.SetActive(true);
            btnMainOn.SetActive(false);
            systemDailyQUest.SetActive(true);
            SystemMainQuest.SetActive(false);
        }
        else
        {
            try
            {
                // The device counts as offline when the fetched page is empty or lacks the
                // expected marker text. Any exception from the fetch is handled the same way in
                // the catch block: an error notice and the flag set to false.
                if (CheckMyConnection.GetHtmlFromUri("http://google.com") == String.Empty || !CheckMyConnection.GetHtmlFromUri("http://google.com").Contains("schema.org/WebPage"))
                {
                    AudioController.Instance.SoundError();
                    GameObject notice = Instantiate(Notifice, new Vector3(0, 0, -2), Quaternion.identity);
                    notice.GetComponent<NotificeController>().type = 2;
                    GameManager._hasNetwork = false;
                }
                else
                {
                    GameManager._hasNetwork = true;
                    AudioController.Instance.SoundbuttonAll();
                    btnDailyOn.SetActive(true);
                    btnDailyOFF.SetActive(false);
                    btnMainOFF.SetActive(true);
                    btnMainOn.SetActive(false);
                    systemDailyQUest.SetActive(true);
                    SystemMainQuest.SetActive(false);
                }
            }
            catch (Exception)
            {
                AudioController.Instance.SoundError();
                GameObject notice = Instantiate(Notifice, new Vector3(0, 0, -2), Quaternion.identity);
                notice.GetComponent<NotificeController>().type = 2;
                GameManager._hasNetwork = false;
            }
        }
       
    }

    private void OnclickMainQuest()
    {
        AudioController.Instance.SoundbuttonAll();
        btnDailyOn.SetActive(false);
        btnDailyOFF.SetActive(true);
        btnMainOFF.SetActive(false);
        btnMainOn.SetActive(true);
        systemDailyQUest.SetActive(false);
        SystemMainQuest.SetActive(true);
    }
}
