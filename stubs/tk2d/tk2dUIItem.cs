// Stand-in for 2D Toolkit (tk2d) UI items: a button that, when clicked (by a test or the start), raises its click events and sends its wired method name to its wired target object.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
    /// <summary>The object that receives SendMessageOnClickMethodName (scene wiring).</summary>
    public GameObject sendMessageTarget;
    /// <summary>The method sent to sendMessageTarget on click; the item itself is passed when the method takes a parameter.</summary>
    public string SendMessageOnClickMethodName = "";

    public event Action OnClick;
    public event Action<tk2dUIItem> OnClickUIItem;

    /// <summary>
    /// Host hook: a tap on this item. Like a real tap it does nothing when the item is inactive or
    /// disabled, or when its object has a collider that is switched off (the UI raycast would miss).
    /// Returns whether the click happened.
    /// </summary>
    public bool SimulateClick()
    {
        if (this == null || !enabled || !gameObject.activeInHierarchy) return false;
        Collider collider = GetComponent<Collider>();
        if (collider != null && !collider.enabled) return false;
        Collider2D collider2D = GetComponent<Collider2D>();
        if (collider2D != null && !collider2D.enabled) return false;

        if (OnClick != null) OnClick();
        if (OnClickUIItem != null) OnClickUIItem(this);
        if (sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnClickMethodName))
        {
            sendMessageTarget.SendMessage(SendMessageOnClickMethodName, this, SendMessageOptions.RequireReceiver);
        }
        return true;
    }

    /// <summary>Host hook: the first active item wired to that method name (what "tap X" means), or null.</summary>
    public static tk2dUIItem FindWiredTo(string methodName)
    {
        foreach (tk2dUIItem item in UnityEngine.Object.FindObjectsOfType<tk2dUIItem>())
        {
            if (item.SendMessageOnClickMethodName == methodName && item.gameObject.activeInHierarchy) return item;
        }
        return null;
    }
}

public class tk2dUITextInput : MonoBehaviour
{
    /// <summary>The text mesh that shows what was typed (scene wiring).</summary>
    public tk2dTextMesh inputLabel;
    /// <summary>Receives SendMessageOnTextChangeMethodName when the text changes (scene wiring).</summary>
    public GameObject SendMessageTarget;
    public string SendMessageOnTextChangeMethodName = "";
    private string text = "";

    /// <summary>The typed text; setting it (a test typing, or a script clearing it) also updates inputLabel and reports a change.</summary>
    public string Text
    {
        get { return text; }
        set
        {
            bool changed = text != (value ?? "");
            text = value ?? "";
            if (inputLabel != null)
            {
                inputLabel.text = text;
                inputLabel.Commit();
            }
            if (changed && SendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnTextChangeMethodName))
                SendMessageTarget.SendMessage(SendMessageOnTextChangeMethodName, this, SendMessageOptions.RequireReceiver);
        }
    }
}
