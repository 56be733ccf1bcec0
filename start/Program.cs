// The start: the host's part of launching the game (server stand-in, data folder, scenes, frames).
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    static int Main(string[] args)
    {
        // What the player does once the game is up, in order.
        List<Action> steps = new List<Action>();
        float seconds = 2f;
        string scene = null;
        for (int i = 0; i < args.Length; i++)
        {
            string value = i + 1 < args.Length ? args[i + 1] : null;
            if (args[i] == "--tap" && value != null) { steps.Add(() => Tap(value)); i++; }
            else if (args[i] == "--wait" && value != null) { float wait = Number(value); steps.Add(() => Run(wait)); i++; }
            else if (args[i] == "--touch" && value != null) { steps.Add(() => Touch(value)); i++; }
            else if (args[i] == "--move" && value != null) { float x = Number(value); steps.Add(() => Move(x)); i++; }
            else if (args[i] == "--type" && value != null) { steps.Add(() => Type(value)); i++; }
            else if (args[i] == "--drag" && value != null && i + 2 < args.Length) { string onto = args[i + 2]; steps.Add(() => Drag(value, onto)); i += 2; }
            else if (args[i] == "--seconds" && value != null) { seconds = Number(value); i++; }
            else if (args[i] == "--scene" && value != null) { scene = value; i++; }
            else { Console.Error.WriteLine("usage: start [--tap <Method>[:index] | --touch <object> | --drag <object> <onto> | --move <-1|0|1> | --type <text> | --wait <seconds>]... [--seconds <n>] [--scene <name>]"); return 2; }
        }

        string data = Path.GetFullPath("start-data");
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(data, "profile"));
        Server.GameServer server = new Server.GameServer(Path.Combine(data, "server"), Application.version);
        server.Start();
        Scenes.UseServer(server);
        Console.WriteLine("[start] server " + server.Url + ", profile in " + Path.Combine(data, "profile"));
        try
        {
            Scenes.Register();
            // The first scene holds the objects that live through every scene; elsewhere they are made first.
            if (scene != null && scene != "Menu")
            {
                Engine.Build(Scenes.Persistent);
                Run(0.1f);
            }
            Engine.LoadScene(scene ?? "Menu");
            Run(0.5f);
            if (scene == null)
            {
                // A new player signs in as a guest; a saved sign-in leaves the dialog closed: tap to start.
                Tap(tk2dUIItem.FindWiredTo("LoginWithGuest") != null ? "LoginWithGuest" : "OnTapStart");
                Until("Shop", 10f);
            }
            foreach (Action step in steps) step();
            Run(seconds);
            Console.WriteLine("[start] scene " + SceneManager.GetActiveScene().name + ": level " + (int)GameManager.lvPlayer + ", coins " + (int)GameManager.totalCoin
                + ", gems " + (int)GameManager.totalGem + ", bag " + DataController.ItemBags.Count + " items, " + DataController.JewelBags.Count + " jewels"
                + (Engine.Errors.Count > 0 ? ", " + Engine.Errors.Count + " script errors" : ""));
            Engine.SendApplicationQuit();
        }
        finally
        {
            server.Stop();
        }
        return Engine.Errors.Count > 0 ? 1 : 0;
    }

    /// <summary>
    /// Taps the button wired to the method ("Method:n": the one with index n); of several, the
    /// newest (the popup on top). Then lets half a second run.
    /// </summary>
    static void Tap(string method)
    {
        string[] parts = method.Split(':');
        tk2dUIItem item = null;
        foreach (tk2dUIItem button in UnityEngine.Object.FindObjectsOfType<tk2dUIItem>())
        {
            IndexController index = button.GetComponent<IndexController>();
            if (button.SendMessageOnClickMethodName == parts[0] && (parts.Length == 1 || (index != null && index.index.ToString() == parts[1]))) item = button;
        }
        Console.WriteLine("[tap] " + method + (item == null ? ": no such button here" : ""));
        if (item != null && !item.SimulateClick()) Console.WriteLine("[tap] " + method + ": not clickable");
        Run(0.5f);
    }

    /// <summary>A touch on the named object (EasyTouch's touch-down, as on the attack button), then half a second.</summary>
    static void Touch(string name)
    {
        GameObject picked = GameObject.Find(name);
        Console.WriteLine("[touch] " + name + (picked == null ? ": no such object here" : ""));
        if (picked != null) HedgehogTeam.EasyTouch.EasyTouch.RaiseTouchDown(picked, Vector2.zero);
        Run(0.5f);
    }

    /// <summary>A finger drags the named object onto the other (EasyTouch's drag), then half a second.</summary>
    static void Drag(string name, string ontoName)
    {
        GameObject picked = GameObject.Find(name), onto = GameObject.Find(ontoName);
        Console.WriteLine("[drag] " + name + " onto " + ontoName + (picked == null || onto == null ? ": no such object here" : ""));
        if (picked != null && onto != null) HedgehogTeam.EasyTouch.EasyTouch.RaiseDragSequence(picked, picked.transform.position, onto.transform.position);
        Run(0.5f);
    }

    /// <summary>Types the text into the text field on top (the newest), then half a second.</summary>
    static void Type(string text)
    {
        tk2dUITextInput[] fields = UnityEngine.Object.FindObjectsOfType<tk2dUITextInput>();
        Console.WriteLine("[type] " + text + (fields.Length == 0 ? ": no text field here" : ""));
        if (fields.Length > 0) fields[fields.Length - 1].Text = text;
        Run(0.5f);
    }

    /// <summary>
    /// The joystick held left (-1) or right (1), or let go (0): what it sends to the hero (the
    /// arena's UIArena hands it on to the local fighter).
    /// </summary>
    static void Move(float x)
    {
        UIArena arena = UnityEngine.Object.FindObjectOfType<UIArena>();
        GameObject target = arena != null ? arena.gameObject : GameObject.FindWithTag("Player");
        Console.WriteLine("[move] " + x + (target == null ? ": no joystick here" : ""));
        if (target == null) return;
        if (x == 0) target.SendMessage(arena != null ? "StopPlayer" : "OnStopPlayer");
        else target.SendMessage(arena != null ? "MovePlayer" : "OnMoveJoy", new Vector2(x, 0f));
    }

    static float Number(string value)
    {
        return float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>Runs frames of 1/60 s, giving web replies a moment to arrive between them.</summary>
    static void Run(float seconds)
    {
        for (int i = 0; i < (int)Math.Round(seconds * 60); i++)
        {
            Engine.Step(1f / 60f);
            Thread.Sleep(1);
        }
    }

    static void Until(string scene, float maxSeconds)
    {
        for (float t = 0; t < maxSeconds && SceneManager.GetActiveScene().name != scene; t += 0.1f) Run(0.1f);
    }
}
