/*
 * Shows a popup that collects a PVP player name. Start scales the board in from 0.1. OnclickAccept
 * accepts a name of 4 to 12 characters with none of the listed symbols, stores it in
 * GameManager.namePVP and calls Send on the SystemPVP of gameObj. Each rejection shows a notice
 * selected by a type number.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class EnterNamePVP : MonoBehaviour
{
	public GameObject Board;

	public TextMesh texhMeshCode;

	public tk2dTextMesh txtName;

	public tk2dUITextInput textIP;

	public GameObject gameObj;

	/// <summary>
	/// The name is refused if it contains any of these punctuation characters.
	/// </summary>
	private char[] delimiters = new char[32]
	{
		'[', ']', '{', '}', '!', '@', '#', '$', '%', '^',
		'&', '*', '(', ')', '-', '+', '_', '=', '<', '>',
		'?', '`', '~', ':', ';', ',', '.', '/', '|', '"',
		'\'', '\\'
	};

	private void Start()
	{
		Board.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		Board.transform.DOScale(1f, 0.75f).SetEase(Ease.OutBack);
	}

	private void OnclickClose()
	{
		InstanceNoti(7);
		UnityEngine.Object.Destroy(gameObj);
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private void OnclickAccept()
	{
		// An empty name gives notice 7, a wrong length gives 6 (for example, "abc" has only 3
		// characters), and a forbidden symbol gives 13.
		if (texhMeshCode.text != string.Empty)
		{
			if (texhMeshCode.text.Length > 3 && texhMeshCode.text.Length <= 12)
			{
				if (texhMeshCode.text.IndexOfAny(delimiters) >= 0)
				{
					InstanceNoti(13);
				}
				else
				{
					GameManager.namePVP = texhMeshCode.text;
					gameObj.GetComponent<SystemPVP>().Send(GameManager.userID);
					UnityEngine.Object.Destroy(base.gameObject);
				}
			}
			else
			{
				InstanceNoti(6);
			}
			// Clears both the input and the mirrored text after any attempt that was not empty.
			textIP.Text = string.Empty;
			texhMeshCode.text = string.Empty;
		}
		else
		{
			InstanceNoti(7);
		}
	}

	private void ChangeNameTxt()
	{
		// Copies the typed text into the TextMesh that OnclickAccept checks.
		texhMeshCode.text = txtName.text;
	}

	private void InstanceNoti(int typeNoti)
	{
		GameObject notice = UnityEngine.Object.Instantiate(Resources.Load("UI/Notifice"), new Vector3(0f, 1f, -2f), Quaternion.identity) as GameObject;
		notice.GetComponent<NotificeController>().type = typeNoti;
	}
}
