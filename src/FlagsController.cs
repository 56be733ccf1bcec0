using UnityEngine;

/// <summary>
/// Sits on a flag holder (PvP boards, top list, result screen, arena name tag). GetFlag puts the
/// country's flag under it as a new child; callers remove the old child before showing another.
/// </summary>
public class FlagsController : MonoBehaviour
{
    /// <summary>
    /// Shows the flag sprite "Flags/" + country (the lower-case country code the PvP server keeps)
    /// on the sorting layer and order given, at the given local scale.
    /// </summary>
    public void GetFlag(string country, string sortingLayer, int order, Vector3 scale)
    {
        GameObject flag = new GameObject(country);
        flag.transform.parent = transform;
        flag.transform.localPosition = Vector3.zero;
        flag.transform.localScale = scale;
        SpriteRenderer spriteFlag = flag.AddComponent<SpriteRenderer>();
        spriteFlag.sprite = Resources.Load<Sprite>("Flags/" + country);
        spriteFlag.sortingLayerName = sortingLayer;
        spriteFlag.sortingOrder = order;
    }
}
