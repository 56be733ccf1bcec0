/*
 * On every enable, bounces the combo display up to full scale and shows GameManager's current
 * combo count.
 */
using UnityEngine;
using DG.Tweening;

public class Combo : MonoBehaviour
{
    public tk2dTextMesh textMeshNumberCombo;
    private void OnEnable()
    {
        transform.DOScale(1, 0.5f).SetEase(Ease.OutBounce);
       
            textMeshNumberCombo.text = GameManager.numberCombo.ToString();
            textMeshNumberCombo.Commit();
        
    }
}
