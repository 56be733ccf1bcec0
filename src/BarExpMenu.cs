/*
 * Fills the player level panel once at start with the level number, the experience bar and the
 * current and required experience.
 */
using UnityEngine;

public class BarExpMenu : MonoBehaviour {
    public tk2dClippedSprite clipExP;
    public tk2dTextMesh textMeshLevel;
    public tk2dTextMesh textMeshMaxEXP;
    public tk2dTextMesh textMeshEXPNOW;
	// Use this for initialization
	void Start () {
        textMeshLevel.text = GameManager.lvPlayer.ToString();
        textMeshLevel.Commit();
        // Moves the clip x by experience over the level's requirement, e.g. 30 of 120 adds 0.25;
        // lvPlayer is read as 1-based, so it must be at least 1.
        clipExP.ClipRect = new Rect(clipExP.ClipRect.x + (float)(int)GameManager.expPlayer / (int)GameManager.ExpMaxlvPlayer[GameManager.lvPlayer - 1], 0, 1, 1);
        textMeshMaxEXP.text = "/ " + GameManager.ExpMaxlvPlayer[GameManager.lvPlayer - 1].ToString();
        textMeshMaxEXP.Commit();
        textMeshEXPNOW.text = GameManager.expPlayer.ToString();
        textMeshEXPNOW.Commit();
    }
}
