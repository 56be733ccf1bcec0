/*
 * Shows one tiered mission with five reward tiers and lets the player claim them in order.
 * GameManager.receive[typeOfMission] counts claimed tiers and indexes maxClip, CoinReceive and the
 * mission names, so each needs at least five entries; GameManager.MaxClip holds the progress
 * value. Each claim pays the current tier and redraws the panel until all five are claimed, after
 * which the last tier stays shown without a button.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class BonusMisson : MonoBehaviour
{
    /// <summary>
    /// Threshold per tier, indexed by the claim count.
    /// </summary>
    public int[] maxClip;
    public int typeOfMission;
    public tk2dClippedSprite clip;
    public tk2dTextMesh texhMeshMission1;
    public tk2dTextMesh texhMeshMax;
    public tk2dTextMesh texhMeshCoin;
    public tk2dTextMesh texhMeshnameMission;
    public GameObject buttonReceive;
    public int[] CoinReceive;
    public tk2dSprite SpriteGemAndCoin;

    private void OnEnable()
    {
        SetTextAndSprite();   
    }
    void OnclickReceive()
    {
        AudioController.Instance.SoundbuttonAll();
        // Tiers 0 to 3 pay coins and tier 4 pays gems, both amounts taken from CoinReceive at the
        // current tier.
        if (GameManager.receive[typeOfMission] < 4)
        {
            GameManager.totalCoin += CoinReceive[GameManager.receive[typeOfMission]];
        }
        else if (GameManager.receive[typeOfMission] == 4)
        {
            GameManager.totalGem += CoinReceive[GameManager.receive[typeOfMission]];
        }
        GameManager.receive[typeOfMission]++;
        // Below 5 the next tier is drawn; at 5 every tier is claimed and the button goes away.
        if (GameManager.receive[typeOfMission] < 5)
        {
            SetTextAndSprite();
        }
        else
        {
            buttonReceive.SetActive(false);
        }
    }

    void SetTextAndSprite()
    {

        if (GameManager.receive[typeOfMission] < 5)
        {
            // Every mission but 9 completes when progress reaches the threshold; mission 9
            // completes when its value is at or below it.
            if (typeOfMission != 9)
            {
                if (GameManager.MaxClip[typeOfMission] >= maxClip[GameManager.receive[typeOfMission]])
                {
                    clip.ClipRect = new Rect(0, 0, 1, 1);
                    buttonReceive.GetComponent<tk2dSprite>().SetSprite("claim 2");
                    buttonReceive.GetComponent<Collider>().enabled = true;
                }
                else
                {
                    // Progress 40 against a threshold of 100 gives x -0.6.
                    clip.ClipRect = new Rect(-1 + (float)GameManager.MaxClip[typeOfMission] / maxClip[GameManager.receive[typeOfMission]], 0, 1, 1);
                    buttonReceive.GetComponent<tk2dSprite>().SetSprite("claim 1");
                    buttonReceive.GetComponent<Collider>().enabled = false;
                }
            }
            else
            {
                if (GameManager.MaxClip[typeOfMission] <= maxClip[GameManager.receive[typeOfMission]])
                {
                    clip.ClipRect = new Rect(0, 0, 1, 1);
                    buttonReceive.GetComponent<tk2dSprite>().SetSprite("claim 2");
                    buttonReceive.GetComponent<Collider>().enabled = true;
                }
                else
                {
                    // Inverted ratio for mission 9: threshold 30 with value 60 gives x -0.5,
                    // nearing 0 as the value falls toward the threshold.
                    clip.ClipRect = new Rect(-1 + (float)maxClip[GameManager.receive[typeOfMission]] / GameManager.MaxClip[typeOfMission], 0, 1, 1);
                    buttonReceive.GetComponent<tk2dSprite>().SetSprite("claim 1");
                    buttonReceive.GetComponent<Collider>().enabled = false;
                }

            }
            if (Application.systemLanguage == SystemLanguage.Vietnamese)
            {
                texhMeshnameMission.text = GameManager.nameMissionVN[typeOfMission][GameManager.receive[typeOfMission]];

            }
            else
            {
                texhMeshnameMission.text = GameManager.nameMission[typeOfMission][GameManager.receive[typeOfMission]];
            }
            texhMeshnameMission.Commit();
            texhMeshCoin.text = CoinReceive[GameManager.receive[typeOfMission]].ToString();
            texhMeshCoin.Commit();
            texhMeshMission1.text = GameManager.MaxClip[typeOfMission].ToString();
            texhMeshMission1.Commit();
            texhMeshMax.text = "/" + maxClip[GameManager.receive[typeOfMission]];
            texhMeshMax.Commit();
        }
        else
        {
            buttonReceive.SetActive(false);
            // Mission 9's bar is left as it was.
            if (typeOfMission != 9)
            {
                clip.ClipRect = new Rect(0, 0, 1, 1);
            }
            // When finished the last tier (receive - 1) is shown.
            if (Application.systemLanguage == SystemLanguage.Vietnamese)
            {
                texhMeshnameMission.text = GameManager.nameMissionVN[typeOfMission][GameManager.receive[typeOfMission]-1];
            }
            else
            {
                texhMeshnameMission.text = GameManager.nameMission[typeOfMission][GameManager.receive[typeOfMission]-1];
            }
            texhMeshnameMission.Commit();
            // Both counters show the final threshold, so a finished mission reads as full.
            texhMeshMission1.text = maxClip[GameManager.receive[typeOfMission]-1].ToString();
            texhMeshMission1.Commit();
            texhMeshMax.text = "/" + maxClip[GameManager.receive[typeOfMission]-1];
            texhMeshMax.Commit();
        }
        // The reward icon shows gems only on tier 4, matching the payout rule in OnclickReceive.
        if (GameManager.receive[typeOfMission] == 4)
        {
            SpriteGemAndCoin.SetSprite("gem2");

        }
        else
        {
            SpriteGemAndCoin.SetSprite("Coin");

        }
    }
}
