// Stand-in for MNPopup (native mobile popups): Show logs the title, message and actions; a test may choose an action to run on Show and read the popups shown.
using System;
using System.Collections.Generic;
using UnityEngine;

public class MNPopup
{
    // Host hook: index of the action that runs automatically when a popup is shown (-1: none).
    public static int AutoAction = -1;

    // Host hook: every popup shown, in order.
    public static readonly List<MNPopup> Shown = new List<MNPopup>();

    static MNPopup()
    {
        Engine.Resetting += () =>
        {
            AutoAction = -1;
            Shown.Clear();
        };
    }

    readonly List<string> actionTitles = new List<string>();
    readonly List<Action> actions = new List<Action>();
    readonly List<Action> dismissListeners = new List<Action>();

    public string Title { get; private set; }
    public string Message { get; private set; }
    public IList<string> ActionTitles { get { return actionTitles.AsReadOnly(); } }

    public MNPopup(string title, string message)
    {
        Title = title;
        Message = message;
    }

    public void AddAction(string title, Action callback)
    {
        actionTitles.Add(title);
        actions.Add(callback);
    }

    public void AddDismissListener(Action callback)
    {
        dismissListeners.Add(callback);
    }

    public void Show()
    {
        Shown.Add(this);
        Debug.Log("MNPopup: " + Title + " | " + Message + " | [" + string.Join("] [", actionTitles) + "]");
        if (AutoAction >= 0 && AutoAction < actions.Count) Press(AutoAction);
    }

    // Host hook: the player taps the action at index.
    public void Press(int index)
    {
        Debug.Log("MNPopup: pressed " + actionTitles[index]);
        if (actions[index] != null) actions[index]();
    }

    // Host hook: the player dismisses the popup.
    public void Dismiss()
    {
        Debug.Log("MNPopup: dismissed " + Title);
        foreach (Action a in dismissListeners)
            if (a != null) a();
    }
}
