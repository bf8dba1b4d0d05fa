// Stand-in for the Android permissions plug-in (AndroidPermissionsManager and its callback). This
// is no Android device: every permission counts as granted.
using System;

public class AndroidPermissionCallback
{
    internal readonly Action<string> granted;

    public AndroidPermissionCallback(Action<string> onGranted, Action<string> onDenied, Action<string> onDeniedAndNeverAskAgain)
    {
        granted = onGranted;
    }
}

public static class AndroidPermissionsManager
{
    public static bool IsPermissionGranted(string permissionName) { return true; }

    public static void RequestPermission(string[] permissionNames, AndroidPermissionCallback callback)
    {
        foreach (string p in permissionNames) callback.granted(p);
    }
}
