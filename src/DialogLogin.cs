/*
 * Fills the three login-option descriptions (local, Facebook, Google) with Vietnamese or English
 * text, chosen by the device's system language.
 */
using UnityEngine;

public class DialogLogin : MonoBehaviour {
	public tk2dTextMesh desLocal;
	public tk2dTextMesh desFB;
	public tk2dTextMesh desGG;

	/// <summary>
	/// OnEnable runs each time the dialog is activated, including when the menu reopens it, so the
	/// text is set on every showing.
	/// </summary>
	void OnEnable()
	{
		if (Application.systemLanguage == SystemLanguage.Vietnamese) {
			desLocal.text = "Dữ liệu sẽ bị xóa khi gỡ cài đặt game. Không thể chuyển dữ liệu giữa các thiết bị khác nhau.";
			desFB.text = "Đăng nhập Facebook giúp đồng bộ dữ liệu giữa các thiết bị và có thể lấy lại dữ liệu cũ khi cài đặt lại game.";
			desGG.text = "Đăng nhập bằng Google giúp đồng bộ dữ liệu giữa các thiết bị và có thể lấy lại dữ liệu cũ khi cài đặt lại game.";
		}
		else
		{
			desLocal.text = "Data will be deleted when the game is uninstalled.";
			desFB.text = "Use FB Sign-in to safeguard your progress and to play on multiple devices.";
			desGG.text = "Use Google Sign-in to safeguard your progress and to play on multiple devices.";
		}
	}
}
