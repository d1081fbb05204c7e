using System.Collections.Generic;
using System.Linq;
using com.SollaTo;
using com.SollaTo.TPS.NGUI;
using UnityEngine;
using Xunit;

public class ComponentTests : SceneTest
{
    static Vector3 V(float x, float y = 0, float z = 0) => new Vector3(x, y, z);

    static Transform P(float x, float y = 0, float z = 0, Component parent = null)
    {
        var t = new GameObject("p").transform;
        t.parent = parent ? parent.transform : null;
        t.position = V(x, y, z);
        return t;
    }

    [Fact] // The back piece jumps ahead of the front once the target is far enough; Reset rebuilds the row; AutocalculateOffset reads the spacing.
    public void AdvanceAndReuse_RecyclesAndResets()
    {
        // The spacing is 10. Target 16 is 16 ahead of a, beyond the threshold 15, so a moves one
        // spacing past c, to 30.
        Transform a = P(0), b = P(0, 0, 10), c = P(0, 0, 20), t = P(0, 0, 16);
        var r = Add<AdvanceAndReuse>();
        r.advanzables = new List<Transform> { a, b, c };
        r.target = t;
        r.farAwayThreshold = 15;
        Player.ContextMenu(r, "AutocalculateOffset");
        Activate(r);
        Player.Frame(2);
        // Now only b is over 15 behind (16), so it moves to 40; c at 20 is 6 behind and stays.
        t.position = V(0, 0, 26);
        Player.Frame();
        Assert.Equal(new[] { 30f, 40f, 20f }, new[] { a, b, c }.Select(x => x.position.z));
        Assert.Equal(b, r.MostFront);
        Player.ContextMenu(r, "Reset");
        Player.Frame();
        // Only a moved in this frame, although b at 10 is also 16 behind.
        Assert.Equal(new[] { 30f, 10f, 20f }, new[] { a, b, c }.Select(x => x.position.z));
        r.advanzables = new List<Transform> { a };
        Player.ContextMenu(r, "AutocalculateOffset");
        Assert.Contains("Can not autocalculate offset, not enough advanzable transfomrs.", logs);
    }

    static string Plays(Animation[] all, int n)
    {
        var s = "";
        // The 500-frame cap ends the loop if clips stop coming. Stopping each clip makes every
        // start count exactly once.
        for (var f = 0; s.Length < n && f < 500; f++)
        {
            Player.Frame();
            foreach (var x in all.Where(x => x.IsPlaying("go")))
            {
                x.Stop("go");
                s += x.name;
            }
        }
        return s;
    }

    static Animation[] Loop(bool reverse, bool pingpong)
    {
        Player.Clear();
        var l = Add<AnimationLoopThrough>();
        l.animations = new[] { "A", "B", "C" }.Select(n => Add<Animation>(n, l)).ToArray();
        l.animationName = "go";
        l.initialDelay = 0;
        l.delay = 0.1f;
        l.reverse = reverse;
        l.pingpong = pingpong;
        Activate(l);
        return l.animations;
    }

    [Fact] // Clips play in order with loopEndDelay after the last, backwards when reversed, and back and forth without repeating the tail on ping-pong.
    public void AnimationLoopThrough_OrderReversePingPong()
    {
        var all = Loop(false, false);
        Assert.Equal("ABC", Plays(all, 3));
        var t = Time.time;
        Assert.Equal("AB", Plays(all, 2));
        Assert.InRange(Time.time - t, 1.05, 1.2);
        // Reversed order runs C, B, A, then starts again at C.
        Assert.Equal("CBAC", Plays(Loop(true, false), 4));
        // Ping-pong turns at both ends without playing A or C twice in a row.
        Assert.Equal("ABCBABCB", Plays(Loop(false, true), 8));
    }

    [Fact] // ActivateAndDeactivate activates first, then deactivates, skipping nulls; DoDestroy removes its target, not its own object, at the end of the frame.
    public void ActivateDeactivate_AndDestroy()
    {
        var s = Add<ActivateDeactivateGameObjects>();
        GameObject on = new GameObject("on"), off = new GameObject("off"), both = new GameObject("both");
        on.SetActive(false);
        both.SetActive(false);
        s.toActivate = new[] { on, null, both };
        s.toDeactivate = new[] { off, null, both };
        var d = Add<DestoryGameObject>();
        var target = Add<Animation>("t");
        var child = Add<Animation>("c", target);
        d.target = target.gameObject;
        Activate(s, d);
        s.ActivateAndDeactivate();
        // Activation runs before deactivation, so an object in both lists ends inactive.
        Assert.Equal("True False False", $"{on.activeSelf} {off.activeSelf} {both.activeSelf}");
        d.DoDestroy();
        // Destroy is deferred to the end of the frame, so the target still exists here.
        Assert.True(target != null);
        Player.Frame();
        Assert.True(target == null && child == null && d != null);
    }

    [Fact] // Only the chosen axes follow the target plus offset; UseCurrentOffset keeps the gap; a missing or lost target disables it with a warning.
    public void CopyPosition_FollowsChosenAxes()
    {
        var t = P(1, 2, 3);
        var c = Add<CopyPosition>();
        var none = Add<CopyPosition>();
        c.transform.position = V(0, 5);
        c.target = t;
        c.offset = V(10);
        c.copyX = c.copyZ = true;
        Activate(c, none);
        Player.Frame();
        // Only x and z are copied: x = 1 + 10 = 11 and z = 3 + 0 = 3. y keeps its own 5.
        Assert.Equal(V(11, 5, 3), c.transform.position);
        t.position = V(2, 2, 2);
        // With the target at (2,2,2) and this object at (11,5,3), the stored offset becomes
        // (9,3,1).
        Player.ContextMenu(c, "UseCurrentOffset");
        t.position = V(3, 9, 3);
        Player.Frame();
        // Target (3,9,3) plus offset gives x 12 and z 4; y stays 5 because it is not copied.
        Assert.Equal(V(12, 5, 4), c.transform.position);
        Assert.False(none.enabled);
        Assert.Contains("No target set.", logs);
        Object.Destroy(t.gameObject);
        // The first frame destroys the target at its end; only the second frame's update can see
        // it gone.
        Player.Frame(2);
        Assert.False(c.enabled);
        Assert.Contains("Target not set or lost.", logs);
    }

    [Fact] // NGUI centering focuses the centered item and blurs the last one; each OnFocusAnimations sets triggers for its own object only, resets first, and only while enabled.
    public void FocusAnimations_FollowCentering()
    {
        var grid = Add<UICenterOnChild>();
        var fl = grid.gameObject.AddComponent<UICenterOnChildToFocusListener>();
        fl.centerOnChild = grid;
        OnFocusAnimations Item(string n)
        {
            var f = Add<OnFocusAnimations>(n, grid);
            f.animator = f.gameObject.AddComponent<Animator>();
            f.abstractFocusListener = fl;
            f.onFocusedTrigger = "in";
            f.onBlurredTrigger = "out";
            f.onFocusedResetTriggers = new[] { "out" };
            return f;
        }
        OnFocusAnimations a = Item("a"), b = Item("b");
        a.useRandomTriggerOnFocused = true;
        a.onFocusedRandomTriggers = new[] { "r" };
        // For each item, lists which of the in, out and r bools are set, followed by a dot.
        string S() => string.Join(" ", new[] { a, b }.Select(f => string.Concat(new[] { "in", "out", "r" }.Where(f.animator.GetBool)) + "."));
        Activate(grid);
        grid.onCenter(a.gameObject);
        grid.onCenter(a.gameObject);
        grid.onFinished();
        // a uses its random trigger instead of "in", and its "out" was reset. b has seen nothing.
        Assert.Equal("r. .", S());
        grid.onCenter(b.gameObject);
        // a is blurred, so "out" joins its random trigger; b is focused.
        Assert.Equal("outr. in.", S());
        b.enabled = false;
        grid.onCenter(a.gameObject);
        // Disabled b keeps its earlier "in". Refocusing a resets its "out".
        Assert.Equal("r. in.", S());
    }

    [Fact] // Centering and finishing reach the center listener's subscribers; the proxy turns them into focus and blur of its own object until disabled.
    public void CenterListeners_ProxyFocus()
    {
        var grid = Add<UICenterOnChild>();
        var cl = grid.gameObject.AddComponent<UICenterOnChildToCenterListener>();
        cl.centerOnChild = grid;
        var seen = new List<string>();
        cl.Centered += g => seen.Add("=" + g?.name);
        CenterToFocusInnerProxyListener Item(string n)
        {
            var p = Add<CenterToFocusInnerProxyListener>(n, grid);
            p.abstractCenterListener = cl;
            p.Focused += () => seen.Add("+" + n);
            p.Blured += () => seen.Add("-" + n);
            return p;
        }
        CenterToFocusInnerProxyListener a = Item("a"), b = Item("b");
        Activate(grid);
        // Centered fires on finishing, not on centering, and with nothing centered yet its
        // argument is null.
        grid.onFinished();
        grid.onCenter(a.gameObject);
        grid.onFinished();
        grid.onCenter(b.gameObject);
        grid.onFinished();
        b.enabled = false;
        grid.onCenter(a.gameObject);
        // Focus and blur come on centering, and blur of the old item comes before focus of the new
        // one. Disabled b sends no blur.
        Assert.Equal("= +a =a -a +b =b +a", string.Join(" ", seen));
    }

    [Fact] // The position constraint maps a chosen source axis through the curve (inverted, clamped) and keeps the other local axes; the scale constraint scales and offsets by B minus A.
    public void Constraints_MapThroughCurves()
    {
        var r = Add<RelativePositionConstraint>();
        r.transform.parent = P(0, 0, 5);
        r.transform.localPosition = V(0, 1, 1);
        r.copyTo = r.transform;
        r.copyFrom = P(1, 4);
        r.xFrom = RelativePositionConstraint.Axis.Y;
        r.targetMax = V(8);
        r.curve = AnimationCurve.Linear(0, 0, 1, 10);
        r.copyX = r.invertX = true;
        r.toSpace = Space.Self;
        var s = Add<RelativePositionToScaleConstraint>();
        s.a = P(1);
        s.b = P(6);
        s.toScale = s.transform;
        s.max = 10;
        s.curve = AnimationCurve.Linear(0, 1, 1, 3);
        s.offsetCurve = AnimationCurve.Linear(0, 0, 1, -4);
        Activate(r, s);
        Player.Frame(2);
        // The test expects source y 4 over targetMax x 8 = 0.5, through the curve to 5, inverted
        // to -5. Local y and z keep 1 and 1.
        Assert.Equal(V(-5, 1, 1), r.transform.localPosition);
        Assert.Equal(V(2, 2, 2), s.transform.localScale);
        // Distance 5 over max 10 = 0.5. The scale curve gives 2, and the offset curve gives -2,
        // which lands on local z.
        Assert.Equal(V(0, 0, -2), s.transform.localPosition);
        r.copyFrom.position = V(0, 100);
        s.b.position = V(50);
        Player.Frame();
        // 100 over 8 is clamped to 1, giving curve 10 inverted to -10. Likewise 49 over 10 gives
        // scale 3.
        Assert.Equal(V(-10, 1, 1), r.transform.localPosition);
        Assert.Equal(V(3, 3, 3), s.transform.localScale);
    }

    [Fact] // The children search fills the row; Align lines each up one offset after the previous, and every frame only when everyFrame is on.
    public void SimpleAlign_AlignsChildren()
    {
        var s = Add<SimpleAlign>();
        s.offset = V(1);
        s.everyFrame = false;
        Transform a = P(5, 5, 0, s), b = P(0, 0, 0, s), c = P(0, 0, 0, s);
        Player.ContextMenu(s, "searchObjectsInChildren()");
        Player.ContextMenu(s, "Align");
        // a stays at (5,5,0) as the first child; b follows at (6,5) and c at (7,5).
        Assert.Equal(V(7, 5), c.position);
        Activate(s);
        a.position = V(0);
        Player.Frame();
        // With everyFrame off, moving a does not realign b.
        Assert.Equal(V(6, 5), b.position);
        s.everyFrame = true;
        Player.Frame();
        // Once everyFrame is on, the row rebuilds from a at (0,0): b at (1,0), c at (2,0).
        Assert.Equal(V(2), c.position);
    }

    [Fact] // Clips play in order and loop back; Play after Pause resumes the same clip where it stopped; Stop keeps silent.
    public void SimpleMusicPlayer_PlaysPausesStops()
    {
        var m = Add<SimpleMusicPlayer>();
        m.audioSource = m.gameObject.AddComponent<AudioSource>();
        // Each clip is 500 samples at 1000 Hz, half a second long.
        m.clips = new[] { "a", "b" }.Select(n => AudioClip.Create(n, 500, 1, 1000, false)).ToArray();
        void Is(string s) => Assert.Equal(s, m.audioSource.isPlaying ? m.audioSource.clip.name : "-");
        Activate(m);
        Player.Frame(45);
        Is("b");
        m.Pause();
        Player.Frame(50);
        Is("-");
        m.Play();
        Is("b");
        Player.Frame(15);
        Is("a");
        m.Stop();
        Player.Frame(50);
        Is("-");
        m.clips = new AudioClip[0];
        m.Play();
        Assert.Contains("No audio clips, won't play.", logs);
    }

    [Fact] // SimpleRotation turns by velocity on the scaled clock; the toggler enables its found behaviours and renderers only inside the x range.
    public void Rotation_AndToggleByXPos()
    {
        var r = Add<SimpleRotation>();
        r.velocity = V(0, 90);
        var g = Add<ToggleBehavioursByGlobalXPos>();
        var an = g.gameObject.AddComponent<Animation>();
        var rd = g.gameObject.AddComponent<Renderer>();
        Player.ContextMenu(g, "Search Behaviours In This GameObject");
        g.max = 10;
        g.activeIfInside = true;
        // x -1 lies below the range and 11 lies past max 10, while 5 is inside.
        g.transform.position = V(-1);
        Time.timeScale = 0.5f;
        Activate(r, g);
        Player.Frame(10);
        // 90°/s at time scale 0.5 gives 45°/s, so 9° over ten frames means these frames span 0.2
        // s.
        Assert.Equal(9f, r.transform.localEulerAngles.y, 3);
        Assert.False(an.enabled || rd.enabled);
        g.transform.position = V(5);
        Player.Frame();
        Assert.True(an.enabled && rd.enabled);
        g.transform.position = V(11);
        Player.Frame();
        Assert.False(an.enabled || rd.enabled);
    }

    [Fact] // UITextureCopier shares the provider's texture on enable or from its menu; AllUIWigetsSameSize resizes the found widgets on validate while enabled.
    public void TextureCopier_AndSameSizeWidgets()
    {
        var src = Add<UITexture>();
        src.mainTexture = new Texture2D(2, 2);
        UITextureCopier c = Add<UITextureCopier>(), d = Add<UITextureCopier>();
        c.textureProvider = d.textureProvider = src;
        c.copyOnEnable = true;
        var w = Add<AllUIWigetsSameSize>();
        var w0 = w.gameObject.AddComponent<UIWidget>();
        var w1 = Add<UIWidget>("w1", w);
        Activate(src, c, d, w);
        Assert.Same(src.mainTexture, c.GetComponent<UITexture>().mainTexture);
        // Without copyOnEnable, d copies nothing until its menu item runs.
        Assert.Null(d.GetComponent<UITexture>().mainTexture);
        Player.ContextMenu(d, "Copy texture");
        Assert.Same(src.mainTexture, d.GetComponent<UITexture>().mainTexture);
        Player.ContextMenu(w, "Search widgets in children");
        w.widgetWidth = 50;
        w.widgetHeight = 20;
        Player.Validate(w);
        Assert.Equal("50x20 50x20", $"{w0.width}x{w0.height} {w1.width}x{w1.height}");
        w.enabled = false;
        w.widgetWidth = 7;
        Player.Validate(w);
        // While disabled, validation leaves the widgets at their last size.
        Assert.Equal(50, w1.width);
    }
}
