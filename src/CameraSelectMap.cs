/*
 * Drives the stage-select map camera. At start it shows stage markers up to the saved progress,
 * then after a second zooms from 0.5 to 2 while gliding to the current stage; only when the zoom
 * ends can the player drag to pan within fixed bounds. Switching between the two maps runs a cloud
 * transition that covers the view, swaps the visible mountain set, then reopens and moves the
 * camera to that map's stage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using Spine.Unity;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.EventSystems;

public class CameraSelectMap : MonoBehaviour
{
    /// <summary>
    /// Origin is the pointer's world point at drag start; Diference is the scaled pointer offset
    /// from the camera, recomputed each frame.
    /// </summary>
    Vector3 Origin;
    Vector3 Diference;
    bool Move = false;
    bool isDrag = false;

    public GameObject btnBack;
    public GameObject bgChe;
    public GameObject[] Stage ;
    public GameObject Tutorial;
    public GameObject systemBigBoss;
    public GameObject[] Moutain;
    public GameObject btnNext;
    public SkeletonDataAsset[] skeleton;

    public GameObject cloudLeft;
    public GameObject cloudRight;
    public GameObject Cloud;

    /// <summary>
    /// Panning bounds for the camera position, in world units.
    /// </summary>
    private float minX = -11.3f;
    private float maxX = 6.5f;
    private float minY = -3.8f;
    private float maxY = 5.5f;

    private float _size = 0.5f;
    /// <summary>
    /// Setting Size also pushes the value to the tk2dCamera zoom, which lets DOTween animate the
    /// zoom through this property.
    /// </summary>
    public float Size
    {
        get { return _size; }
        set 
        {
            _size = value;
            GetComponent<tk2dCamera>().ZoomFactor = _size;
        }
    }

    private void Awake()
    {
        SaveGameController.SaveAllGame();
    }
    void ReadDataEnemy()
    {
        for (int i = 0; i < 15; i++)
        {
            skeleton[i].GetSkeletonData(false);
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        checkStage();

        StartCoroutine(startZoom());    
    }
    void checkStage()
    {
        SetActiveMoutain();
        for (int i = 0; i < 200; i++)
        {
            // Stages 0 to key_stage are shown, so key_stage 5 shows six markers; Stage needs 200
            // entries.
            if (i < GameManager.key_stage + 1)
            {
                Stage[i].SetActive(true);
            }
            else
            {
                Stage[i].SetActive(false);
            }
        }
        CheckBtnNext();
    }
    void Finish()
    {
        // Dragging stays off until the intro zoom completes.
        isDrag = true;
        btnBack.SetActive(true);
        Cloud.SetActive(true);
        bgChe.SetActive(false);
        // During the tutorial the back button is disabled and a half-scale tutorial object is
        // placed on the first stage.
        if (GameManager.Tutorial == 0)
        {
            btnBack.GetComponent<Collider>().enabled = false;
            GameObject obj = Instantiate(Tutorial, Stage[0].transform.position, Quaternion.identity);
            obj.transform.localScale = new Vector3(0.5f, 0.5f, 0);
       }
    }
    void Update()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        if ((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved) || Input.GetMouseButton(0))
        {
            // Panning runs only when the ray hits no collider, so pressing a stage or button does
            // not drag the map.
            if (!Physics.Raycast(ray, out hit) && isDrag == true)
            {
                // E.g. with Origin.x at 1 and the pointer 2 units right of the camera, Diference.x
                // is 2.4 and the camera moves to x -1.4.
                Diference = ((Camera.main.ScreenToWorldPoint(Input.mousePosition)) - Camera.main.transform.position) * 1.2f;
               
                if (Move == false)
                {
                    Move = true;
                    Origin = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                }
            }
            else
            {
                Move = false;
            }
        }
        else
        {
            Move = false;
        }
        if (Move)
        {
            Camera.main.transform.position = new Vector3(Mathf.Clamp(Origin.x - Diference.x, minX, maxX), Mathf.Clamp(Origin.y - Diference.y, minY, maxY), -10);
        }
    }
    private IEnumerator startZoom()
    {
        yield return new WaitForSeconds(1f);
        // Zooms from 0.5 to 2 over two seconds and calls Finish at the end; the camera move below
        // runs alongside it.
        DOTween.To(() => Size, x => Size = x, 2f, 2f).SetEase(Ease.Linear).OnComplete(Finish);
        // On map 0 the target is capped at stage 99; on map 1 progress 200 is capped at 199, the
        // last index.
        if (GameManager.key_stage < 100 && GameManager.idMap == 0)
        {
            transform.DOMove(new Vector3(Stage[(int)GameManager.key_stage].transform.position.x, Stage[(int)GameManager.key_stage].transform.position.y, -10), 2f).SetEase(Ease.Linear); ;
        }
        else if (GameManager.key_stage >= 100 && GameManager.idMap == 0)
        {
            transform.DOMove(new Vector3(Stage[99].transform.position.x, Stage[99].transform.position.y, -10), 2f).SetEase(Ease.Linear);
        }
        else if (GameManager.key_stage == 200 && GameManager.idMap == 1)
        {
            transform.DOMove(new Vector3(Stage[199].transform.position.x, Stage[199].transform.position.y, -10), 2f).SetEase(Ease.Linear);

        }
        else
        {
            transform.DOMove(new Vector3(Stage[(int)GameManager.key_stage].transform.position.x, Stage[(int)GameManager.key_stage].transform.position.y, -10), 2f).SetEase(Ease.Linear);

        }
    }
    void OnclickBack()
    {
        AudioController.Instance.SoundbuttonAll();
        SceneManager.LoadScene("Shop");
    }

    void OnclickBigBoss()
    {
        AudioController.Instance.SoundbuttonAll();
        systemBigBoss.SetActive(true);
    }
    void OnclickClose()
    {
        AudioController.Instance.SoundbuttonAll();
        systemBigBoss.SetActive(false);
    }
    void OnclickBoss(tk2dUIItem uiitem)
    {
        // The stage index comes from the IndexController on the pressed item.
        int index = uiitem.gameObject.GetComponent<IndexController>().index;
        GameManager.stage = index;
        SceneManager.LoadScene("LoadingGamePlay");
    }
    void OnclickChangeMap()
    {
        if (GameManager.idMap == 0)
        {
            GameManager.idMap = 1;
        }
        else
        {
            GameManager.idMap = 0;
        }
        CloudRun();
    }
    void SetActiveMoutain()
    {
        for (int i = 0; i < 2; i++)
        {
            if (i == GameManager.idMap)
            {
                Moutain[i].SetActive(true);
            }
            else
            {
                Moutain[i].SetActive(false);
            }
        }
    }
    void CheckBtnNext()
    {
        // Only ever turns the button on; it is not hidden when key_stage is below 100.
        if (GameManager.key_stage >= 100)
        {
            btnNext.SetActive(true);
        }
    }
    void CheckCamera()
    {
        // On map 1 the camera goes to the current stage, capped at 199; on map 0 it always goes to
        // stage 99.
        if (GameManager.idMap == 1)
        {
            if (GameManager.key_stage < 200)
            {
                transform.DOMove(new Vector3(Stage[(int)GameManager.key_stage].transform.position.x, Stage[(int)GameManager.key_stage].transform.position.y, -10), 1f).SetEase(Ease.Linear);
            }
            else
            {
                transform.DOMove(new Vector3(Stage[199].transform.position.x, Stage[199].transform.position.y, -10), 1f).SetEase(Ease.Linear);
            }
        }
        else
        {
            transform.DOMove(new Vector3(Stage[99].transform.position.x, Stage[99].transform.position.y, -10), 1f).SetEase(Ease.Linear);
        }
        bgChe.SetActive(false);
    }
    void CloudRun()
    {
        // bgChe covers the map while the clouds close over one second.
        bgChe.SetActive(true);
        cloudRight.transform.DOLocalMoveX(1.7f, 1f);
        cloudLeft.transform.DOLocalMoveX(-1.7f, 1f);
        StartCoroutine(Finishcloud());
    }
    IEnumerator Finishcloud()
    {
        // Waits until the clouds have closed, swaps the mountain set and next button, reopens the
        // clouds, and moves the camera once they are out.
        yield return new WaitForSeconds(1.5f);
        SetActiveMoutain();
        CheckBtnNext();
        cloudRight.transform.DOLocalMoveX(6.5f, 1f);
        cloudLeft.transform.DOLocalMoveX(-6.5f, 1f).OnComplete(CheckCamera);
    }

}
