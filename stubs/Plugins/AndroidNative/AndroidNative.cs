// Stand-in for the Android native plug-in (outside code no registry serves): only the members this
// project calls. There is no device: each call logs what the device would show.
using UnityEngine;

public static class AndroidSocialGate
{
    public static void StartShareIntent(string caption, string message, string packageNamePattern)
    {
        Debug.Log(string.Format("Share: caption \"{0}\", message \"{1}\", package \"{2}\"", caption, message, packageNamePattern));
    }

    public static void StartShareIntent(string caption, string message, Texture2D texture, string packageNamePattern)
    {
        Debug.Log(string.Format("Share: caption \"{0}\", message \"{1}\", package \"{2}\", image {3}x{4}",
            caption, message, packageNamePattern, texture.width, texture.height));
    }
}

public static class AndroidToast
{
    public static void ShowToastNotification(string text)
    {
        Debug.Log("Toast: " + text);
    }
}
