using System.Collections.Generic;
using System.Linq;
using com.SollaTo.KiwiLog;
using com.SollaTo.KiwiLog.Model;
using com.SollaTo.KiwiLog.Ngui;
using com.SollaTo.KiwiLog.Tests;
using com.SollaTo.TPS.NGUI;
using UnityEngine;
using Xunit;

public class KiwiLogTests : SceneTest
{
    /// <summary>
    /// The container is static, so each test empties it first; otherwise earlier logs would show up
    /// in Held() and LogCount.
    /// </summary>
    public KiwiLogTests() { KiwiLogContainer.Clear(); }

    /// <summary>
    /// One entry per held log, joined by "|": index, tags joined by ",", message and type, e.g.
    /// "2net,ui:both:Warning".
    /// </summary>
    static string Held() =>
        string.Join("|", KiwiLogContainer.Logs.Select(l => l.logIndex + string.Join(",", l.logTags) + ":" + l.logMessage + ":" + l.logType));

    static T Child<T>(string name, Component parent) where T : Component => Add<T>(name, parent);

    static UIToggle Toggle(string name, Component parent)
    {
        var t = Child<UIToggle>(name, parent);
        t.value = true;
        Child<UILabel>("Label", t).text = name;
        Child<UISprite>("Checkmark", t);
        return t;
    }

    /// <summary>The console as the example's scene holds it, inactive, with its interceptor.</summary>
    static KiwiLogNguiWidget Widget()
    {
        var w = Add<KiwiLogNguiWidget>();
        w.uiLogOutput = Child<UILabel>("Output", w);
        w.uiTagTogglesGrid = Child<UIGrid>("Grid", w);
        // The Untagged toggle sits inside the grid. After Clear the grid holds it plus one clone
        // per new tag, e.g. Toggle "net"(Clone).
        w.uiTagUntaggedToggle = Toggle("Toggle \"Untagged\"", w.uiTagTogglesGrid);
        w.uiLogsToggle = Toggle("Logs", w);
        w.uiWarningsToggle = Toggle("Warnings", w);
        w.uiErrorsToggle = Toggle("Errors", w);
        w.uiExceptionsToggle = Toggle("Exceptions", w);
        w.uiAssertsToggle = Toggle("Asserts", w);
        w.uiMaxLogs = Child<UIInput>("Max", w);
        // Activating the widget pushes this value into the interceptor's maxLogs, which is
        // asserted as 100.
        w.uiMaxLogs.value = "100";
        w.uiLogCount = Child<UILabel>("Count", w);
        w.uiLogCharactersLength = Child<UILabel>("Chars", w);
        w.uiClearButton = Child<UIButton>("Clear", w);
        w.uiHideTagFilterPanelButton = Child<UIButton>("HideTags", w);
        w.uiHideTypeFilterPanelButton = Child<UIButton>("HideTypes", w);
        w.uiFontSize = Child<UISlider>("Font", w);
        // The widget looks for its interceptor among its children. WidgetReplacesBrokenFormat
        // detaches it to cover the case with none.
        Child<KiwiLogInterceptor>("Interceptor", w);
        return w;
    }

    [Fact] // KDebug tags, Untagged, several tags, TagAdded once per tag, maxLogs drops the oldest, Clear, disabling.
    public void InterceptorCapturesTaggedLogs()
    {
        var i = Add<KiwiLogInterceptor>();
        // Four logs go in below and only the last three stay, so "hi" at index 0 is dropped and
        // Held() starts at index 1.
        i.maxLogs = 3;
        Activate(i);
        var tags = new List<string>();
        System.Action<string> onTag = tags.Add;
        // TagAdded is static and outlives the test, so the handler is removed in finally.
        KiwiLogContainer.TagAdded += onTag;
        try
        {
            KDebug.Log("hi", "net");
            Debug.Log("plain");
            // A "tag: a,b " prefix becomes the tags and the rest the message. "tag: ui" alone
            // gives an empty message.
            Debug.LogWarning("tag: net,ui both");
            Debug.LogError("tag: ui");
            Assert.Equal("1Untagged:plain:Log|2net,ui:both:Warning|3ui::Error", Held());
            KiwiLogContainer.Clear();
            Assert.Equal(0, KiwiLogContainer.LogCount);
            // The index goes on at 4 after Clear, so Clear does not reset the counter. A
            // non-string message is stored as its text, "7".
            KDebug.Log(7, "net");
            i.enabled = false;
            Debug.Log("unseen");
            Assert.Equal("4net:7:Log", Held());
            // TagAdded fires once per new tag, but "net" fires again after Clear because Clear
            // also forgets known tags.
            Assert.Equal(new[] { "net", "ui", "net" }, tags);
        }
        finally { KiwiLogContainer.TagAdded -= onTag; }
    }

    [Fact] // Output with colours, index and tag formats, the tag colour map, counts, font slider and max-logs field (a negative one holds none).
    public void WidgetFormatsOutput()
    {
        var w = Widget();
        w.showLogIndex = true;
        w.logIndexFormat = "#{0} ";
        w.logTagFormat = "<{0}> ";
        w.tagColors.Add(new TagColorMap { tag = "net", color = new Color(0, 1, 0) });
        Activate(w);
        var i = w.GetComponentInChildren<KiwiLogInterceptor>();
        Assert.Equal(100, i.maxLogs);
        Debug.Log("tag: net,ui hi");
        Debug.LogWarning("tag: ui yo");
        Debug.LogError("plain");
        // The output label is rebuilt on a frame, not on each log.
        Player.Frame(1);
        // Warnings use FFEB04FF and errors FF0000FF, while "net" takes the mapped 00FF00FF. The
        // character count label is the length of this whole string.
        var o = "[FFFFFFFF]#0 [2] [00FF00FF]<net> [-]hi[-]\n[FFEB04FF]#1 <ui> yo[-]\n[FF0000FF]#2 plain[-]\n";
        Assert.Equal(o, w.uiLogOutput.text);
        Assert.Equal("3", w.uiLogCount.text);
        Assert.Equal(o.Length.ToString(), w.uiLogCharactersLength.text);
        w.uiFontSize.value = 0.5f;
        Assert.Equal(29, w.uiLogOutput.fontSize);
        // Non-numeric text is replaced by "1" and also sets maxLogs to 1.
        w.uiMaxLogs.value = "many";
        Assert.Equal("1", w.uiMaxLogs.value);
        Assert.Equal(1, i.maxLogs);
        w.uiMaxLogs.value = "-1";
        Debug.Log("none held");
        Assert.Equal(0, KiwiLogContainer.LogCount);
    }

    [Fact] // Type and tag toggles hide logs after the debounce; a new tag clones a toggle into the grid; Clear.
    public void WidgetFiltersAndClears()
    {
        var w = Widget();
        // Without NGUI colours the output has no colour codes, and a tagged log shows as "tag: net
        // a".
        w.useNguiColors = false;
        Activate(w);
        KDebug.Log("a", "net");
        Debug.LogWarning("b");
        Player.Frame(2);
        var net = w.uiTagTogglesGrid.GetComponentsInChildren<UIToggle>().Single(t => t.name == "Toggle \"net\"(Clone)");
        Assert.Equal("net", net.GetComponentInChildren<UILabel>().text);
        // The cloned toggle lands second in the grid, at x 200.
        Assert.Equal(200, net.transform.localPosition.x);
        net.value = false;
        w.uiWarningsToggle.value = false;
        // Filter changes are debounced. Four frames later the output is unchanged, and two more
        // empty it.
        Player.Frame(4);
        Assert.Equal("tag: net a\nb\n", w.uiLogOutput.text);
        Player.Frame(2);
        Assert.Equal("", w.uiLogOutput.text);
        net.value = true;
        Debug.LogWarning("c");
        // "c" is a Warning while warnings are off, so only "a" shows.
        Player.Frame(6);
        Assert.Equal("tag: net a\n", w.uiLogOutput.text);
        w.uiClearButton.InvokeOnClick();
        Player.Frame(1);
        // Clear destroys the cloned tag toggles but keeps the Untagged one. Unity's == null is
        // true for a destroyed object.
        Assert.True(net == null && w.uiTagUntaggedToggle != null);
        Assert.Equal(0, KiwiLogContainer.LogCount);
        Assert.Equal("0", w.uiLogCharactersLength.text);
        KDebug.Log("d", "net");
        Player.Frame(2);
        Assert.Equal("tag: net d\n", w.uiLogOutput.text);
        Assert.Equal(2, w.uiTagTogglesGrid.transform.childCount);
    }

    [Fact] // A broken format is replaced by the defaults in Awake, with an error that an interceptor enabled first hands to the widget.
    public void WidgetReplacesBrokenFormat()
    {
        var w = Widget();
        w.useNguiColors = false;
        w.showLogIndex = true;
        // "{1}" has no matching argument, so the index format is replaced by the default, which
        // gives "0 - " here.
        w.logIndexFormat = "{1}";
        w.logTagFormat = "[{0}]";
        Activate(w);
        Assert.Contains(logs, l => l.StartsWith("The format of the logIndexFormat"));
        KDebug.Log("x", "t");
        Assert.Equal("0 - tag: t x\n", w.uiLogOutput.text);
        Player.Clear();
        w = Widget();
        w.logTagFormat = "tag {0";
        // With the interceptor detached the widget has none under it. Clear must still empty the
        // container.
        w.GetComponentInChildren<KiwiLogInterceptor>(true).transform.parent = null;
        Activate(w);
        w.uiClearButton.InvokeOnClick();
        Assert.Equal(0, KiwiLogContainer.LogCount);
    }

    [Fact] // The key emits every fake log; InitRandomFakeLogs appends 20 tagged random logs.
    public void FakeEmitterEmitsOnKey()
    {
        var e = Add<KiwiLogFakeEmiter>();
        Child<KiwiLogInterceptor>("Interceptor", e);
        e.fakeKeyTrigger = KeyCode.F;
        e.fakeLogs = new[] { new KiwiLogFakeEmiter.FakeLog { logSting = "tag: net lost", logType = LogType.Warning } };
        Activate(e);
        Player.Frame(1);
        // A key other than fakeKeyTrigger emits nothing.
        Player.ReleaseKey(KeyCode.G);
        Player.Frame(1);
        Assert.Equal(0, KiwiLogContainer.LogCount);
        // The random logs are added after the configured one, so F emits 21 and the configured log
        // keeps index 0.
        Player.ContextMenu(e, "InitRandomFakeLogs");
        Player.ReleaseKey(KeyCode.F);
        Player.Frame(1);
        Assert.Equal(21, KiwiLogContainer.LogCount);
        Assert.StartsWith("0net:lost:Warning|", Held());
        Assert.All(KiwiLogContainer.Logs.Skip(1), l => Assert.Matches("^[A-Za-z0-9]{3}:[A-Za-z0-9]{10}$", l.LogTag + ":" + l.logMessage));
    }
}
