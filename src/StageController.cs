/*
 * Labels a stage marker from its zero-based IdMap and loads gameplay for that stage when pressed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

public class StageController : MonoBehaviour {
    public tk2dTextMesh textMeshStage;
    public int IdMap;
    private int Number_map;
    private int Number_stage;
	// Use this for initialization
	void Start () {
        // Every tenth stage is a boss: IdMap 9, 19, 29 and so on; others read map-stage, e.g.
        // IdMap 23 shows 3-4.
        if ((IdMap + 1) % 10 == 0)
        {
            GetComponent<tk2dSprite>().SetSprite("stage boss");
            textMeshStage.text = "Boss";
            textMeshStage.Commit();
        }
        else
        {
            GetComponent<tk2dSprite>().SetSprite("stage");
            Number_map = IdMap / 10 + 1;
            Number_stage = IdMap % 10 + 1;
            textMeshStage.text = Number_map.ToString() + "-" + Number_stage.ToString();
            textMeshStage.Commit();
        }
	}
    public void OnclickStage()
    {
        AudioController.Instance.SoundbuttonAll();
        GameManager.stage = IdMap;
        // In the unsaved tutorial step the first stage is forced once, as TutorialNoSave then
        // moves past 1.
        if (GameManager.Tutorial == 0 && GameManager.TutorialNoSave == 1)
        {
            GameManager.stage = 0;
            GameManager.TutorialNoSave++;
        }
        SceneManager.LoadScene("LoadingGamePlay");
    }
}
