/*
 * Shows a popup offering a random bonus for watching a rewarded video; the bonus kind is picked
 * when the popup is enabled, and every button destroys the popup.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;

public class SystemGift : MonoBehaviour
{
    public GameObject bonusGem;
    public GameObject bonusCoin;
    private int randomBonus;
    public GameObject bonusJewels;
    public tk2dSprite spriteBonusJewels;
    public GameObject Board;
    private void OnEnable()
    {
        Board.transform.DOScale(1, 0.75f).SetEase(Ease.OutBack);
        // Roll is 0 to 15: 0–3 show a jewel (4 in 16), 4–9 gems (6 in 16), 10–15 coins (6 in 16);
        // the roll is stored in GameManager so it outlives this popup.
        randomBonus = Random.Range(0,16);
        texhMeshQuestion.text = "Watch a sort video to receive a bonus?";
        texhMeshQuestion.Commit();
        GameManager.BonusGift = randomBonus;
        if (randomBonus < 4)
        {
            bonusJewels.SetActive(true);
            spriteBonusJewels.SetSprite(GameManager.nameJewel[randomBonus][0]);
        }
        else if(randomBonus <10)
        {
            bonusGem.SetActive(true);
        }
        else
        {
            bonusCoin.SetActive(true);
        }
    }
    void OnclickClose()
    {
        AudioController.Instance.SoundbuttonAll();
        Destroy(this.gameObject);
    }
    void OnclickOK()
    {
        AudioController.Instance.SoundbuttonAll();

        // The video is started before the popup is destroyed, so nothing after this call can rely
        // on this object.
        AdsVideoController.ShowRewardedVideo();
        Destroy(this.gameObject);
    }
    void OnclickNoThanks()
    {
        AudioController.Instance.SoundbuttonAll();
        Destroy(this.gameObject);
    }
    public tk2dTextMesh texhMeshQuestion;
}
