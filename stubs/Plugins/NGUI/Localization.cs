// Stand-in for NGUI (outside code no registry serves): only the members this project calls.
// Localization table and the unscaled clock.
using System.Collections.Generic;
using UnityEngine;

public static class Localization
{
    /// <summary>Key to localized text, for the one current language.</summary>
    public static readonly Dictionary<string, string> dictionary = new Dictionary<string, string>();

    /// <summary>The localized text, else the key itself.</summary>
    public static string Get(string key)
    {
        string value;
        return key != null && dictionary.TryGetValue(key, out value) ? value : key;
    }
}

public static class RealTime
{
    public static float time
    {
        get { return Time.unscaledTime; }
    }

    public static float deltaTime
    {
        get { return Time.unscaledDeltaTime; }
    }
}
