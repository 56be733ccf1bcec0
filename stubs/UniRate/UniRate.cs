// Stand-in for UniRate (the rate-this-app prompt): logs the prompt and the store's rating page; a test chooses whether the prompt's "Rate" is tapped.
using UnityEngine;

public class UniRate
{
    public delegate void OnUserAttemptToRateDelegate();

    // Host hook: when true, the player taps "Rate" on the next prompts (default: the prompt is left unanswered).
    public static bool RateOnPrompt;

    // Host hook: how many prompts were shown and how many times the rating page opened.
    public static int PromptsShown;
    public static int RatePagesOpened;

    static UniRate instance;

    static UniRate()
    {
        Engine.Resetting += () =>
        {
            instance = null;
            RateOnPrompt = false;
            PromptsShown = 0;
            RatePagesOpened = 0;
        };
    }

    public static UniRate Instance
    {
        get
        {
            if (instance == null) instance = new UniRate();
            return instance;
        }
    }

    public event OnUserAttemptToRateDelegate OnUserAttemptToRate;

    UniRate()
    {
    }

    // Opens the store's rating page (the network is taken to be available).
    public void RateIfNetworkAvailable()
    {
        RatePagesOpened++;
        Debug.Log("UniRate: opening the store's rating page");
        if (OnUserAttemptToRate != null) OnUserAttemptToRate();
    }

    // Shows the rate prompt (the network is taken to be available).
    public void PromptIfNetworkAvailable()
    {
        PromptsShown++;
        Debug.Log("UniRate: prompt \"Rate this app\" [Rate] [Remind me later] [No, thanks]");
        if (RateOnPrompt) RateIfNetworkAvailable();
    }
}
