using UnityEngine;

/// <summary>
/// Reward pop-up that shows one bonus icon picked by typeOfBonus.
/// </summary>
public class BonusGiftCode : MonoBehaviour 
{
	/// <summary>
	/// 0: coin
	/// 1: ngoc tim
	/// 2: key map
	/// 3: skill Reset
	/// </summary>
	public int typeOfBonus;
	public GameObject[] Bonus;
	public tk2dTextMesh textmEsh;
	// Use this for initialization
	void Start () {
		if (Application.systemLanguage == SystemLanguage.Vietnamese) {
			textmEsh.text = "Chúc mừng bạn đã nhận được";
		} else {
			textmEsh.text = "Congratulations! You have bonus:";
		}
		textmEsh.Commit ();
		// typeOfBonus must be a valid index into Bonus, or this throws.
		Bonus [typeOfBonus].SetActive (true);
	}
	void OnclickOK()
	{
		Destroy (gameObject);
	}
}
