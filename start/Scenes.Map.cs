// The world map and the tutorial's hand and guide (merged into Scenes.cs when done).
using UnityEngine;

static partial class Scenes
{
    /// <summary>
    /// The world map: the camera that zooms onto the last open stage, two maps of 100 stage
    /// buttons each (a grid of 20 a row), the cloud curtain between them, and the big-boss
    /// islands (stages 200-214) behind their button.
    /// </summary>
    static void SelectMap()
    {
        GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.transform.position = new Vector3(0f, 0f, -10f);
        cam.AddComponent<Camera>();
        cam.AddComponent<tk2dCamera>();
        CameraSelectMap map = cam.AddComponent<CameraSelectMap>();
        map.btnBack = Button(map, "OnclickBack");
        map.btnBack.SetActive(false);
        map.btnNext = Button(map, "OnclickChangeMap");
        map.btnNext.SetActive(false);
        map.bgChe = Blank("BgChe", null);
        map.Cloud = Blank("Cloud", null, false);
        map.cloudLeft = Blank("CloudLeft", null);
        map.cloudRight = Blank("CloudRight", null);
        map.Moutain = new[] { new GameObject("Map0"), new GameObject("Map1") };
        map.Stage = new GameObject[200];
        for (int i = 0; i < 200; i++)
        {
            StageController stage = Blank("Stage" + i, map.Moutain[i / 100].transform).AddComponent<StageController>();
            stage.transform.position = new Vector3(i % 20, i / 20, 0f);
            stage.IdMap = i;
            stage.textMeshStage = Blank("Label", stage).AddComponent<tk2dTextMesh>();
            Tap(stage.gameObject, stage.gameObject, "OnclickStage", i);
            map.Stage[i] = stage.gameObject;
        }
        map.Stage[0].tag = "stage";
        map.Tutorial = Hand();

        map.systemBigBoss = new GameObject("SystemBigBoss");
        map.systemBigBoss.SetActive(false);
        BossSelectMap bosses = map.systemBigBoss.AddComponent<BossSelectMap>();
        bosses.daoBoss = new GameObject[15];
        bosses.Boss = new GameObject[15];
        bosses.BoxBoss = new GameObject[15];
        for (int i = 0; i < 15; i++)
        {
            bosses.daoBoss[i] = Blank("Island" + i, bosses);
            bosses.Boss[i] = Blank("Boss", bosses.daoBoss[i].transform);
            bosses.BoxBoss[i] = Blank("BoxBoss", bosses.daoBoss[i].transform);
            Tap(bosses.BoxBoss[i], cam, "OnclickBoss", 200 + i);
        }
        Button(map, "OnclickClose", 0, map.systemBigBoss);
        Button(map, "OnclickBigBoss");
    }

    /// <summary>
    /// The tutorial hand: pressed, it drops its highlight (OnclickTruot); tapped, it does the
    /// button it points at (its collider is off while a step plays).
    /// </summary>
    static GameObject Hand()
    {
        return Prefab<TutorialController>("OnclickhandTutorial", h =>
        {
            h._box = h.gameObject.AddComponent<BoxCollider>();
            h.BG_Tutorial = Prefab<BGtutorial>();
            Button(h, "OnclickTruot");
        });
    }
}
