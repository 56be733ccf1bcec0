/*
 * Sets the attached text mesh to a fixed sell-confirmation prompt on start.
 */
using UnityEngine;

public class QuestionNoti : MonoBehaviour {
  public tk2dTextMesh texhMesh;
  // Use this for initialization
  void Start() {
    texhMesh.text = "Do you want sell this item?";
    texhMesh.Commit();
  }
}
