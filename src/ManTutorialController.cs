/*
 * Sets the tutorial guide's speech line, in Vietnamese or English by system language, choosing it
 * on Start from the pair GameManager.Tutorial and TutorialNoSave. Two opening states start a
 * coroutine that swaps in a follow-up line after two seconds, and the public Tutorial2 and
 * Tutorial3 let other code switch to later combat prompts. Every text change is followed by Commit
 * so the mesh displays it. States that match no branch leave the mesh text unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ManTutorialController : MonoBehaviour {
	public tk2dTextMesh texhMesh;
	// Use this for initialization
	void Start () {
		// Stage 0 step 0 shows the welcome greeting; AfterHello then replaces it.
		if (GameManager.Tutorial == 0 && GameManager.TutorialNoSave == 0) {
			if (Application.systemLanguage == SystemLanguage.Vietnamese)
			{
				texhMesh.text = "Chào mừng anh hùng tới thế giới bóng tối!";	
			}
			else
			{
				texhMesh.text = "Welcome to The World of Darkness";	
			}
			texhMesh.Commit ();
			StartCoroutine (AfterHello ());
		} else if (GameManager.Tutorial == 0 && GameManager.TutorialNoSave == 2) {
			if (Application.systemLanguage == SystemLanguage.Vietnamese)
			{
				texhMesh.text = "Hãy thử điều khiển chiến binh của bạn.";	
			}
			else
			{
				texhMesh.text = "Please try to control your warrior.";	
			}
			texhMesh.Commit ();
			StartCoroutine (Aftertutorial ());
		} else if (GameManager.Tutorial == 1 && GameManager.TutorialNoSave == 10) {
			if (Application.systemLanguage == SystemLanguage.Vietnamese)
			{
				texhMesh.text = "Chúc mừng chiến binh với chiến thắng đầu tiên! Hãy quay lại và khám phá những tính năng khác của trò chơi!";	
			}
			else
			{
				texhMesh.text = "Congratulation for your first win, Let's go back to explore other features.";
			}
			texhMesh.Commit ();
		} else if (GameManager.Tutorial == 1 && GameManager.TutorialNoSave == 0) {
			if (Application.systemLanguage == SystemLanguage.Vietnamese)
			{
				texhMesh.text = "Hãy kểm tra túi đồ, xem chúng ta nhặt được gì nào!";	
			}
			else
			{
				texhMesh.text = "Please check the your bag! Let's see what we have picked!";
			}
			texhMesh.Commit ();
		} else if (GameManager.Tutorial == 2 && GameManager.TutorialNoSave == 0) {
			if (Application.systemLanguage == SystemLanguage.Vietnamese)
			{
				texhMesh.text = "Đã cảm thấy mạnh hơn rồi chứ? Chưa đủ đâu! Hãy nâng cấp chúng để gia tăng sức mạnh!";	
			}
			else
			{
				texhMesh.text = "You are feeling stronger now, aren't you? It's not enough yet! Upgrade them to increase the power!";
			}
			texhMesh.Commit ();
		} else if (GameManager.Tutorial == 3 && (GameManager.TutorialNoSave == 0 || GameManager.TutorialNoSave == 10)) {
			if (Application.systemLanguage == SystemLanguage.Vietnamese)
			{
				texhMesh.text = "Mỗi trang bị đều có thuộc tính. Hãy gia tăng chúng bằng những viên ngọc!";	
			}
			else
			{
				texhMesh.text = "Each equipment have their attributes. Upgrade them with the jewels!";
			}
			texhMesh.Commit ();
		} else if (GameManager.Tutorial == 4) {
			if (Application.systemLanguage == SystemLanguage.Vietnamese)
			{
				texhMesh.text = "Chiến binh! Đã đến lúc bắt đầu thời đại của Demon Warrior!";
			}
			else
			{
				texhMesh.text = "Warrior! It is time now to start the age of Demon warrior!";
			}
			texhMesh.Commit ();
		}
	}
	/// <summary>
	/// Waits two seconds without rechecking state, so the new line replaces whatever is showing
	/// then.
	/// </summary>
	IEnumerator AfterHello ()
	{
		yield return new WaitForSeconds (2f);
		if (Application.systemLanguage == SystemLanguage.Vietnamese) {
			texhMesh.text = "Đi nào! Chúng ta hãy cùng nhau khám phá nó.";
		} else {
			texhMesh.text = "Let's come to explore it together!";
		}
		texhMesh.Commit ();
	}
	/// <summary>
	/// Same two-second delay, then the press-and-hold attack instruction.
	/// </summary>
	IEnumerator Aftertutorial ()
	{
		yield return new WaitForSeconds (2f);
		if (Application.systemLanguage == SystemLanguage.Vietnamese) {
			texhMesh.text = "Ấn và giữ nút tấn công để ra đòn";
		} else {
			texhMesh.text = "Press and hold \"Attack\" button to hit";	
		}
		texhMesh.Commit ();
	}
	/// <summary>
	/// Public hook for the skill-button prompt; it checks no state, so the caller decides when it
	/// applies.
	/// </summary>
	public void Tutorial2()
	{
		if (Application.systemLanguage == SystemLanguage.Vietnamese) {
			texhMesh.text = "Tốt lắm! Giờ hãy ấn nút skill để ra kỹ năng đặc biệt";
		} else {
			texhMesh.text = "Well done, Now press \"Skill\" button for a speacial skill.";
		}
		texhMesh.Commit ();
	}
	/// <summary>
	/// Public hook for the jump-and-attack combo prompt, likewise unchecked.
	/// </summary>
	public void Tutorial3()
	{
		if (Application.systemLanguage == SystemLanguage.Vietnamese) {
			texhMesh.text = "Rất tốt! Ấn nút nhảy để nhảy và kết hợp với tấn công để tạo Combo!";
		} else {
			texhMesh.text = "Very good! Press\" Jump\" and \"Attack\" button at the same time to create your Combo!";	
		}
		texhMesh.Commit ();
	}

}
