// Stand-in for the phone's native dialog (a device): prints its title and message; the host answers it.
using System;
using UnityEngine;

public enum MNDialogResult
{
    YES, NO
}

public class MobileNativeDialog
{
    internal static MobileNativeDialog s_open;

    public event Action<MNDialogResult> OnComplete;

    public MobileNativeDialog(string title, string message)
    {
        s_open = this;
        Engine.Report("MobileNativeDialog " + title + " / " + message);
    }

    public static void Answer(MNDialogResult result)
    {
        MobileNativeDialog dialog = s_open;
        s_open = null;
        if (dialog != null && dialog.OnComplete != null)
            dialog.OnComplete(result);
    }
}
