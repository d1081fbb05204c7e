using System.Collections.Generic;
using System.Linq;
using com.SollaTo.Framework.TPS.NGUI;
using com.SollaTo.TPS.NGUI;
using UnityEngine;
using Xunit;

public class NguiTests : SceneTest
{
    /// <summary>
    /// The component goes on the same object, unlike Add, which makes a child.
    /// </summary>
    static T On<T>(Component c) where T : Component => c.gameObject.AddComponent<T>();

    static UIPlayAnimation Anim(Component c, string clip)
    {
        var a = On<UIPlayAnimation>(c);
        // Several UIPlayAnimation share one Animation, so Played can check every clip on it.
        a.target = c.GetComponent<Animation>() ?? On<Animation>(c);
        a.clipName = clip;
        return a;
    }

    static UIPlayAnimationsProxy Proxy(Component c, string clip)
    {
        var p = On<UIPlayAnimationsProxy>(c);
        p.animations = new[] { Anim(c, clip) };
        return p;
    }

    /// <summary>
    /// Gives one character per listed clip that is playing, then stops them all so the next check
    /// starts clean.
    /// </summary>
    static string Played(Component c, string clips)
    {
        var a = c.GetComponent<Animation>();
        var s = string.Concat(clips.Where(x => a.IsPlaying(x + "")));
        foreach (var x in clips) a.Stop(x + "");
        return s;
    }

    [Fact] // Fills forward on the scaled clock, then in reverse on the unscaled one; FillCompleted once each.
    public void FilledSpriteTimeoutFills()
    {
        var s = Add<UISprite>();
        var f = On<FilledSpriteTimeout>(s);
        var n = 0;
        f.FillCompleted += _ => n++;
        Activate(s);
        f.StartTimeout(1);
        // Half of a 1 s timeout after 25 frames puts one frame at 0.02 s.
        Player.Frame(25);
        Assert.Equal(UIBasicSprite.Type.Filled, s.type);
        Assert.Equal(0.5f, s.fillAmount, 3);
        Player.Frame(30);
        // Completion fires once and disables the component.
        Assert.Equal((1, false, 1f), (n, f.enabled, System.MathF.Round(s.fillAmount, 2)));
        f.reverse = f.ignoreTimeScale = true;
        Time.timeScale = 0;
        // Time.timeScale is 0, yet the fill moves because ignoreTimeScale is set. After 5 frames
        // 0.1 s of 0.5 s have passed, so reversed 1 - 0.2 = 0.8.
        f.StartTimeout(0.5f);
        Player.Frame(5);
        Assert.Equal(0.8f, s.fillAmount, 3);
        Player.Frame(30);
        Assert.Equal((2, false, 0f), (n, f.enabled, System.MathF.Round(s.fillAmount, 2)));
    }

    [Fact] // Hide/Show play the tweeners (either direction) and switch button states and colliders.
    public void KiwiNguiPanelHidesAndShows()
    {
        var p = Add<KiwiNguiPanel>();
        // Adding KiwiNguiPanel also brings a UITweener.
        var t = p.GetComponent<UITweener>();
        var a = Add<UIButton>("a", p);
        var b = Add<UIButton>("b", p);
        var ca = On<Collider>(a);
        var cb = On<Collider2D>(b);
        p.uiButtons = new[] { a, b };
        p.tweeners = new[] { t };
        t.duration = 0.1f;
        Activate(p);
        string S(System.Action act) { act(); Player.Frame(10); return $"{t.tweenFactor}{a.state}{b.state}{ca.enabled}{cb.enabled}"; }
        Assert.Equal("0DisabledDisabledFalseFalse", S(p.Hide));
        Assert.Equal("1NormalNormalTrueTrue", S(p.Show));
        // With this off, Show plays the tween back to 0, yet buttons and colliders are still
        // enabled.
        p.tweenForwardToShow = false;
        Assert.Equal("0NormalNormalTrueTrue", S(p.Show));
    }

    [Fact] // Set per mode, AddOnceToOnClick, RemoveAllFromOnClick, InvokeOnClick's current, CopyAnchors, SetOptions.
    public void NguiExtensionsApply()
    {
        var b = Add<UIButton>();
        var c = On<Collider>(b);
        Activate(b);
        string S(ButtonEnableMode m) { b.Set(m); return $"{b.gameObject.activeSelf}{b.state}{c.enabled}"; }
        // Mode 2 only deactivates the object and keeps the state and collider it had. Mode 1
        // disables both, and mode 0 restores both.
        Assert.Equal("FalseNormalTrue,TrueDisabledFalse,FalseDisabledFalse,TrueNormalTrue", string.Join(",", new[] { 2, 1, 2, 0 }.Select(m => S((ButtonEnableMode)m))));
        var seen = new List<UIButton>();
        var d = new EventDelegate(() => seen.Add(UIButton.current));
        b.AddOnceToOnClick(d);
        // Added twice, it still fires once. UIButton.current is set during the invoke and null
        // after.
        b.AddOnceToOnClick(d);
        b.InvokeOnClick();
        Assert.Equal(new[] { b }, seen);
        Assert.Null(UIButton.current);
        b.onClick.Add(d);
        b.RemoveAllFromOnClick(d);
        Assert.Empty(b.onClick);
        var w = Add<UIWidget>();
        var v = Add<UIWidget>();
        v.CopyAnchors(w);
        Assert.Equal(new[] { w.topAnchor, w.bottomAnchor, w.leftAnchor, w.rightAnchor }, new[] { v.topAnchor, v.bottomAnchor, v.leftAnchor, v.rightAnchor });
        var l = Add<UIPopupList>();
        l.AddItem("old");
        l.SetOptions(new[] { "x", "y" });
        // SetOptions replaces the items and selects the first; with none the value is "".
        Assert.Equal("x,y|x", string.Join(",", l.items) + "|" + l.value);
        l.SetOptions(new string[0]);
        Assert.Equal("", l.value);
    }

    [Fact] // Clicked banners reveal one at a time; the dynamic grid opens a dummy gap beside its sibling.
    public void BannersRevealOneAtATime()
    {
        var g = Add<UIGrid>("grid");
        // Alphabetic sorting keeps "a" before "b" in the grid.
        g.sorting = UIGrid.Sorting.Alphabetic;
        var d = On<UIDynamicGrid>(g);
        var ctl = On<RevealableBannerController>(g);
        d.uiGrid = g;
        RevealableBanner B(string n)
        {
            var r = Add<RevealableBanner>(n, g);
            r.uiButton = On<UIButton>(r);
            r.bannerController = ctl;
            r.dynamicGrid = d;
            r.revealAnimations = Proxy(r, "i");
            r.concealAnimations = Proxy(r, "o");
            return r;
        }
        var a = B("a");
        var b = B("b");
        d.sibling = a.transform;
        d.dummyBelow = true;
        Activate(g);
        var ev = new List<string>();
        foreach (var r in new[] { a, b })
        {
            r.BannerRevealed += x => ev.Add("+" + x.name);
            r.BannerConcealed += x => ev.Add("-" + x.name);
        }
        string X(RevealableBanner r) { r.uiButton.InvokeOnClick(); Player.Frame(); return $"{a.transform.localPosition.x},{b.transform.localPosition.x}{Played(a, "io")}"; }
        // Revealing a opens a gap below it, which pushes b from 200 to 400.
        Assert.Equal("0,400i", X(a));
        // Only one banner is revealed at a time: clicking b conceals a first, as "-a" comes before
        // "+b".
        Assert.Equal("0,400o", X(b));
        // A second click conceals b and the gap closes.
        Assert.Equal("0,200", X(b));
        Assert.Equal("0,400i", X(a));
        Assert.Equal("+a,-a,+b,-b,+a", string.Join(",", ev));
        d.dummyBelow = false;
        // With dummyBelow off the gap goes before the sibling, so a moves to 200.
        Player.ContextMenu(d, "With dummy");
        Player.Frame();
        Assert.Equal(200, a.transform.localPosition.x);
    }

    [Fact] // Messages stack upward, the oldest goes past maxMessages, each dies after its lifespan; smooth mode springs.
    public void SmokeMessagesStack()
    {
        var p = Add<SmokeMessagePanel>();
        p.transform.position = new Vector3(0, 100, 0);
        var t = Add<SmokeLabel>("m", p);
        t.label = On<UILabel>(t);
        t.label.height = 20;
        t.transform.localPosition = new Vector3(0, -50, 0);
        p.messageTemplate = t;
        p.maxMessages = 2;
        p.messageLifespan = 1;
        p.localExtraOffset = new Vector3(0, 5, 0);
        p.smoothStrenth = 50;
        Activate(p);
        string S() => string.Join(",", p.GetComponentsInChildren<SmokeLabel>().Select(s => s.label.text + s.transform.localPosition.y));
        p.CreateMessage("a");
        p.CreateMessage("b");
        p.CreateMessage("c");
        Player.Frame();
        // With maxMessages 2 the oldest, "a", goes. Each older message sits one step up: label
        // height 20 + offset 5 = 25.
        Assert.Equal("b-25,c-50", S());
        // 50 frames are the 1 s lifespan.
        Player.Frame(50);
        Assert.Equal("", S());
        p.smoothMessages = true;
        p.maxMessages = 3;
        foreach (var m in "def") p.CreateMessage(m + "");
        // In smooth mode new messages start at the template's place and spring to their slots.
        Assert.Equal("d-50,e-50,f-50", S());
        Player.Frame(20);
        Assert.Equal("d0,e-25,f-50", S());
    }

    [Fact] // Dialogs stack in depth under one dim; Escape closes the newest; yes/no/OK answer once; closed ones go.
    public void DialogsAnswerAndClose()
    {
        var c = Add<UIDialogController>();
        var t = Add<UIDialogPanel>("d", c);
        t.uiOkButton = Add<UIButton>("ok", t);
        t.uiOkButton.gameObject.SetActive(false);
        t.uiYesButton = Add<UIButton>("yes", t);
        t.uiNoButton = Add<UIButton>("no", t);
        t.uiMessageLabel = On<UILabel>(t);
        t.uiPanelContainer = On<UIPanel>(t);
        t.showAnim = Anim(t, "s");
        t.hideAnim = Anim(t, "h");
        c.dialogPanelTemplate = t;
        c.dialogsContainer = On<UIPanel>(c);
        c.dialogsContainer.depth = 5;
        var dim = c.dimAnimator = On<Animator>(c);
        c.showDimAnim = "on";
        c.hideDimAnim = "off";
        Activate(c);
        var r = new List<bool>();
        c.ShowDialog("q1", r.Add);
        Assert.True(dim.GetBool("on"));
        dim.ResetTrigger("on");
        c.ShowDialog("q2", r.Add);
        c.ShowAlert("a3", r.Add);
        c.ShowAlert("a4", r.Add);
        UIDialogPanel[] D() => c.GetComponentsInChildren<UIDialogPanel>();
        // Depth is the container's 5 + 1 + stack position: 6 to 9. Alerts show OK instead of
        // yes/no.
        Assert.Equal("q16TrueFalse,q27TrueFalse,a38FalseTrue,a49FalseTrue", string.Join(",", D().Select(x => x.uiMessageLabel.text + x.uiPanelContainer.depth + x.uiYesButton.gameObject.activeSelf + x.uiOkButton.gameObject.activeSelf)));
        // Escape closes the newest, a4, without an answer, so r gets only three values.
        Player.ReleaseKey(KeyCode.Escape);
        Player.Frame(3);
        var d = D();
        Assert.Equal("a3", d.Last().uiMessageLabel.text);
        d[0].uiYesButton.InvokeOnClick();
        d[1].uiNoButton.InvokeOnClick();
        // A second click on a closed dialog answers nothing.
        d[1].uiNoButton.InvokeOnClick();
        Player.Frame(3);
        // The dim hides only after the last dialog has closed.
        Assert.False(dim.GetBool("off"));
        d[2].uiOkButton.InvokeOnClick();
        Player.Frame(3);
        Assert.Equal(new[] { true, false, true }, r);
        Assert.Empty(D());
        // The "on" trigger was reset after the first dialog, so this shows that later dialogs did
        // not set it again.
        Assert.Equal((false, true), (dim.GetBool("on"), dim.GetBool("off")));
    }

    [Fact] // The slider sets Time.timeScale between its bounds; ForceLabelOverflow reapplies its overflow each frame.
    public void SliderTimeSpeedAndForcedOverflow()
    {
        var s = Add<UISliderControlTimeSpeed>();
        s.minTimeScale = 0.5f;
        s.maxTimeScale = 4;
        var f = Add<ForceLabelOverflow>();
        f.overflow = UILabel.Overflow.ResizeHeight;
        Activate(s, f);
        s.GetComponent<UISlider>().value = 0.5f;
        // Linear between the bounds: 0.5 + (4 - 0.5) × 0.5 = 2.25.
        Assert.Equal(2.25f, Time.timeScale);
        var l = f.GetComponent<UILabel>();
        l.overflowMethod = UILabel.Overflow.ClampContent;
        Player.Frame();
        Assert.Equal(UILabel.Overflow.ResizeHeight, l.overflowMethod);
    }

    [Fact] // UIToogleAnimations: OnEnable by the (inverted) target state; Play by the target state; disabled anims skipped.
    public void ToogleAnimationsPlayByTargetState()
    {
        var u = Add<UIToogleAnimations>();
        u.target = Add<UILabel>().gameObject;
        u.target.SetActive(true);
        u.enableAnimations = new[] { Anim(u, "E") };
        u.disableAnimations = new[] { Anim(u, "D") };
        u.ifActivatedAnims = new[] { Anim(u, "A") };
        u.ifDeactivatedAnims = new[] { Anim(u, "I") };
        Activate(u);
        // On enable the inverted state is used, so an active target plays the deactivated set.
        Assert.Equal("I", Played(u, "EDAI"));
        u.Play();
        // Play uses the target's state as it is: active gives the disable set plus the activated
        // set.
        Assert.Equal("DA", Played(u, "EDAI"));
        u.target.SetActive(false);
        u.Play();
        Assert.Equal("EI", Played(u, "EDAI"));
        u.enableAnimations[0].enabled = false;
        u.Play();
        // A disabled UIPlayAnimation is skipped.
        Assert.Equal("I", Played(u, "EDAI"));
        u.invertOnEnabled = false;
        u.enabled = false;
        u.enabled = true;
        Assert.Equal("I", Played(u, "EDAI"));
    }
}
