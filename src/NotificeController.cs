/*
 * Shows a short message that fades out. Start picks the text from type, Vietnamese when the system
 * language is Vietnamese and English otherwise, commits it and starts the fade. Types 0 to 4 and 6
 * to 15 have their own branch; any other value, 5 included, gets the same invalid-code text as
 * type 4. displaytextMesh lowers alpha by 0.05 every 0.1 seconds, so the text lasts about two
 * seconds before the object is destroyed and removed from GameManager.ListNoti.
 */
using System.Collections.Generic;
using UnityEngine;
public class NotificeController : MonoBehaviour
{
  public tk2dTextMesh textmesh;
  /// <summary>
  /// Chooses the message and must be set before Start runs.
  /// </summary>
  public int type;
  float alpha = 1.0f;

  void Start()
  {
    if (type == 0)
    {
      // Every branch tests Application.systemLanguage the same way; each non-Vietnamese language
      // falls back to English.
      if (Application.systemLanguage == SystemLanguage.Vietnamese)
      {
        textmesh.text = "Kho chứa đồ đã đầy";
      }
      else
      {
        textmesh.text = "Bag is Full";
      }
    }
    else if (type == 1)
    {
      if (Application.systemLanguage == SystemLanguage.Vietnamese)
      {
        textmesh.text = "Chúc mừng bạn đã khảm ngọc thành công";
      }
      else
      {
        textmesh.text = "Craft successfully";
      }
    }
    else if (type == 2)
    {
      if (Application.systemLanguage == SystemLanguage.Vietnamese)
      {
        textmesh.text = "Không thể kết nối mạng!";
      }
      else
      {
        textmesh.text = "No internet access!";
      }
    }
    else if (type == 3)
    {
      if (Application.systemLanguage == SystemLanguage.Vietnamese)
      {
        textmesh.text = "Mã code đã được sử dụng. Truy cập Fanpage để nhận mã code khác!!";
      }
      else
      {
        textmesh.text = "This code is already used!";
      }
    }
    else if (type == 4)
    {
      if (Application.systemLanguage == SystemLanguage.Vietnamese)
      {
        textmesh.text = "Mã code sai. Truy cập Fanpage để nhận mã code!";
      }
      else
      {
        textmesh.text = "This is not a valid code!";
      }
    }
    else if (type == 6)
    {
      if (Application.systemLanguage == SystemLanguage.Vietnamese)
      {
        textmesh.text = "Tên nhân vật phải có 3 - 12 kí tự";
      }
      else
      {
        textmesh.text = "Error!";
      }
    }
    else if (type == 7)
    {
      if (Application.systemLanguage == SystemLanguage.Vietnamese)
      {
        textmesh.text = "Xin hãy nhập tên nhân vật trước khi chiến đấu.";
      }
      else
      {
        textmesh.text = "Please enter your character name!";
      }
    }
    else if (type == 8)
    {
      if (Application.systemLanguage == SystemLanguage.Vietnamese)
      {
        textmesh.text = "Bạn đã hết số lần chiến đấu.";
      }
      else
      {
        textmesh.text = "You don't have number battle!";
      }
    }
    else if (type == 9)
    {
      if (Application.systemLanguage == SystemLanguage.Vietnamese)
      {
        textmesh.text = "Nhân vật đạt cấp 15 để có thể vào đấu trường.";
      }
      else
      {
        textmesh.text = "Your character must level 15!";
      }
    }
    else if (type == 10)
    {
      if (Application.systemLanguage == SystemLanguage.Vietnamese)
      {
        textmesh.text = "Cần sử dụng hai loại ngọc cùng thuộc tính!";
      }
      else
      {
        textmesh.text = "Please use two of the same type of jewel!";
      }
    }
    else if (type == 11)
    {
      if (Application.systemLanguage == SystemLanguage.Vietnamese)
      {
        textmesh.text = "Ngọc đã đạt cấp độ tối đa!";
      }
      else
      {
        textmesh.text = "This Jewel is max level!";
      }
    }
    else if (type == 12)
    {
      if (Application.systemLanguage == SystemLanguage.Vietnamese)
      {
        textmesh.text = "Bạn không đủ gem để ghép ngọc!";
      }
      else
      {
        textmesh.text = "Have not enough to combine 2 jewels!";
      }
    }
    else if (type == 13)
    {
      if (Application.systemLanguage == SystemLanguage.Vietnamese)
      {
        textmesh.text = "Tên của bạn chứa kí tự đặc biệt!";
      }
      else
      {
        textmesh.text = "Your name have special characters!";
      }
    }
    else if (type == 14)
    {
      if (Application.systemLanguage == SystemLanguage.Vietnamese)
      {
        textmesh.text = "Bạn vẫn còn lượt để chiến đấu";
      }
      else
      {
        textmesh.text = "You still have turn to fight!";
      }
    }
    else if (type == 15)
    {
      if (Application.systemLanguage == SystemLanguage.Vietnamese)
      {
        textmesh.text = "Chúc mừng bạn đã nhận thành công";
      }
      else
      {
        textmesh.text = "Receive success!";
      }
    }
    else
    {
      if (Application.systemLanguage == SystemLanguage.Vietnamese)
      {
        textmesh.text = "Mã code sai. Truy cập Fanpage để nhận mã code!";
      }
      else
      {
        textmesh.text = "This is not a valid code!";
      }
    }
    // tk2dTextMesh shows a changed text only after Commit.
    textmesh.Commit();
    displaytextMesh();
  }
  /// <summary>
  /// Reschedules itself through Invoke, lowering alpha from 1.0 in 0.05 steps until it drops below
  /// zero.
  /// </summary>
  void displaytextMesh()
  {
    alpha -= 0.05f;
    Invoke("displaytextMesh", 0.1f);
    // The colour is forced to red on each step, so any colour set on the prefab is overridden.
    textmesh.color = new Color(1, 0, 0, alpha);
    if (alpha < 0)
    {
      Destroy(gameObject);
      // Destroy takes effect at the end of the frame, so gameObject is still a valid key for
      // removal here.
      GameManager.ListNoti.Remove(gameObject);
    }

  }
}
