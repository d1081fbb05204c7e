// The example: does the engine's part for one scene, the log console, as a Unity scene would hold it.
using System;
using com.SollaTo.KiwiLog;
using com.SollaTo.KiwiLog.Ngui;
using com.SollaTo.KiwiLog.Tests;
using UnityEngine;

public static class Program
{
    static T Add<T>(string name, Transform parent) where T : Component
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        return go.AddComponent<T>();
    }

    /// <summary>A filter toggle as the widget expects it: a child UILabel and a "Checkmark" UISprite.</summary>
    static UIToggle Toggle(string name, Transform parent)
    {
        var toggle = Add<UIToggle>(name, parent);
        // Starts on; set before anything subscribes to onChange, so this runs no listener.
        toggle.value = true;
        Add<UILabel>("Label", toggle.transform).text = name;
        Add<UISprite>("Checkmark", toggle.transform);
        return toggle;
    }

    public static void Main()
    {
        var scene = new GameObject("Scene");
        // Kept inactive while the fields are wired, so no component's Awake or OnEnable runs with
        // unset references; activating the scene at the end starts them all at once.
        scene.SetActive(false);

        var widget = Add<KiwiLogNguiWidget>("KiwiLog widget", scene.transform);
        var w = widget.transform;
        widget.uiLogOutput = Add<UILabel>("Output", w);
        widget.uiTagTogglesGrid = Add<UIGrid>("Tag grid", w);
        widget.uiTagUntaggedToggle = Toggle("Toggle \"Untagged\"", widget.uiTagTogglesGrid.transform);
        widget.uiLogsToggle = Toggle("Logs", w);
        widget.uiWarningsToggle = Toggle("Warnings", w);
        widget.uiErrorsToggle = Toggle("Errors", w);
        widget.uiExceptionsToggle = Toggle("Exceptions", w);
        widget.uiAssertsToggle = Toggle("Asserts", w);
        widget.uiMaxLogs = Add<UIInput>("Max logs", w);
        widget.uiMaxLogs.value = "100";
        widget.uiLogCount = Add<UILabel>("Log count", w);
        widget.uiLogCharactersLength = Add<UILabel>("Characters", w);
        widget.uiClearButton = Add<UIButton>("Clear", w);
        widget.uiHideTagFilterPanelButton = Add<UIButton>("Hide tags", w);
        widget.uiHideTypeFilterPanelButton = Add<UIButton>("Hide types", w);
        widget.uiFontSize = Add<UISlider>("Font size", w);
        widget.useNguiColors = false;
        widget.showLogIndex = true;

        Add<KiwiLogInterceptor>("KiwiLog interceptor", scene.transform);

        var emitter = Add<KiwiLogFakeEmiter>("Fake emitter", scene.transform);
        emitter.fakeKeyTrigger = KeyCode.F;
        // The first text carries the tag net through the "tag: " prefix; the second has no prefix
        // and lands under Untagged.
        emitter.fakeLogs = new[]
        {
            new KiwiLogFakeEmiter.FakeLog { logSting = "tag: net fake connection lost", logType = LogType.Warning },
            new KiwiLogFakeEmiter.FakeLog { logSting = "fake untagged error", logType = LogType.Error }
        };

        scene.SetActive(true);
        Player.Run(0.2f);
        Debug.Log("Hello from Debug.Log");
        // Logged as "tag: game Hello from KDebug", so it is filed under the tag game. The plain
        // Debug.Log above is Untagged.
        KDebug.Log("Hello from KDebug", "game");
        Player.ReleaseKey(KeyCode.F);
        Player.Run(0.6f);

        Console.WriteLine("--- output ---");
        Console.Write(widget.uiLogOutput.text);
        Console.WriteLine("--- logs: " + widget.uiLogCount.text + ", characters: " + widget.uiLogCharactersLength.text);
    }
}
