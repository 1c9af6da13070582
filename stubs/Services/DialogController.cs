// Stand-in for the phone's native dialogs: it prints the dialog; the button that the player presses
// (the host's "dialog N") goes to the callback.
using System;

public static class DialogController
{
    static Action<int> pending;

    public static bool isShowing { get; private set; }

    /// <summary>Rate the game: button 0 = rate now, 1 = later.</summary>
    public static void ShowPingLun(string appId, Action<int> callback)
    {
        Show("Rate this game (" + appId + ")", "[0] rate now  [1] later", callback);
    }

    public static void ShowDialog(string message, string title, string button, Action<int> callback)
    {
        Show(title + " " + message, "[0] " + button, callback);
    }

    static void Show(string text, string buttons, Action<int> callback)
    {
        Console.WriteLine("[dialog] " + text.Trim() + "  " + buttons);
        pending = callback;
        isShowing = true;
    }

    /// <summary>The player presses a button of the open dialog; false when none is open.</summary>
    public static bool PressButton(int button)
    {
        if (!isShowing)
        {
            return false;
        }
        Action<int> callback = pending;
        pending = null;
        isShowing = false;
        callback?.Invoke(button);
        return true;
    }
}
