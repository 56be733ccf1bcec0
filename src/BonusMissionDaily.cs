/*
 * Shows one daily mission's progress bar, counter and claim button each time the panel is enabled,
 * and grants gems when it is claimed. Progress comes from GameManager.MaxClipDaily and the claimed
 * state from GameManager.receiveDaily, both indexed by typeOfMission; the three claim handlers
 * differ only in the gem amount (5, 20 or 50).
 */
using UnityEngine;

public class BonusMissionDaily : MonoBehaviour
{
    public int maxClip;
    public int typeOfMission;
    public tk2dClippedSprite clip;
    public tk2dTextMesh texhMeshMission1;
    public GameObject buttonReceive;
    public tk2dTextMesh nameMission;

    private void OnEnable()
    {
        SetTextAndSprite();
    }
    void OnclickReceive()
    {
        GameManager.totalGem += 5;
        GameManager.receiveDaily[typeOfMission]++;
        // Hiding the button, together with the incremented counter, keeps the claimed state the
        // next time SetTextAndSprite runs.
        buttonReceive.SetActive(false);
    }
    void ONclickReceiVeVideo()
    {
        GameManager.totalGem += 20;
        GameManager.receiveDaily[typeOfMission]++;
        buttonReceive.SetActive(false);
    }
    void OnclickreceiAll()
    {
        AudioController.Instance.SoundbuttonAll();
        GameManager.totalGem += 50;
        GameManager.receiveDaily[typeOfMission]++;
        buttonReceive.SetActive(false);
    }

    void SetTextAndSprite()
    {

        // A count below 1 means this mission's reward has not been claimed.
        if (GameManager.receiveDaily[typeOfMission] < 1)
        {

            if (GameManager.MaxClipDaily[typeOfMission] >= maxClip)
            {
                clip.ClipRect = new Rect(0, 0, 1, 1);
                buttonReceive.GetComponent<tk2dSprite>().SetSprite("claim 2");
                // The button takes clicks only once progress reaches maxClip.
                buttonReceive.GetComponent<Collider>().enabled = true;
            }
            else
            {
                // Slides the bar left by the missing fraction: 3 of 10 gives x -0.7; maxClip must
                // be nonzero.
                clip.ClipRect = new Rect(-1 + (float)GameManager.MaxClipDaily[typeOfMission] / maxClip, 0, 1, 1);
                buttonReceive.GetComponent<tk2dSprite>().SetSprite("claim 1");
                buttonReceive.GetComponent<Collider>().enabled = false;
            }
            texhMeshMission1.text = GameManager.MaxClipDaily[typeOfMission].ToString();
            texhMeshMission1.Commit();
        }
        else
        {
            buttonReceive.SetActive(false);
            clip.ClipRect = new Rect(0, 0, 1, 1);
            // A claimed mission shows its target as the counter, so it reads as full.
            texhMeshMission1.text = maxClip.ToString();
            texhMeshMission1.Commit();
        }
        if (Application.systemLanguage == SystemLanguage.Vietnamese)
        {
            nameMission.text = GameManager.nameMissionDailyVN[typeOfMission];
        }
        else
        {
            nameMission.text = GameManager.nameMissionDaily[typeOfMission];
        }
        nameMission.Commit();
    }
}
