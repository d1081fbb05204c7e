using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using AuthServer;
using com.SollaTo.Framework.TPS.NGUI;
using com.SollaTo.TPS.NGUI;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

public class AuthTests : SceneTest, System.IDisposable
{
    const string Refused = RefusingAuthServer.RefusalMessage;
    /// <summary>
    /// Port 0 lets the OS choose a free port, so parallel tests do not collide; Url reads back the
    /// port actually bound.
    /// </summary>
    readonly TcpListener server = RefusingAuthServer.Start(0);
    readonly List<SimpleAuthEventArgs> results = new List<SimpleAuthEventArgs>();
    SimpleAuth auth;
    SimpleAuthNguiWiget panel;

    /// <summary>
    /// Restating IDisposable on this class maps the interface call here, so the listener is stopped
    /// before the base cleanup runs.
    /// </summary>
    public new void Dispose()
    {
        server.Stop();
        base.Dispose();
    }

    static string Url(TcpListener l) => "http://127.0.0.1:" + RefusingAuthServer.Port(l) + "/";

    SimpleAuth NewAuth(Component parent = null)
    {
        auth = Add<SimpleAuth>("Auth", parent);
        auth.url = Url(server);
        // Two attempts make the third Auth call in a test the one that goes past the limit.
        auth.maxAttempts = 2;
        auth.AuthFinished += (s, a) => results.Add(a);
        return auth;
    }

    SimpleAuthNguiWiget Panel()
    {
        panel = Add<SimpleAuthNguiWiget>("Panel");
        panel.uiInfoLabel = Add<UILabel>("Info", panel);
        panel.uiContinueButton = Add<UIButton>("Continue", panel);
        panel.uiContinueButton.gameObject.AddComponent<Collider>();
        panel.uiTryAgainButton = Add<UIButton>("Retry", panel);
        panel.openAnims = Add<UIPlayAnimationsProxy>("Open", panel);
        panel.closeAnims = Add<UIPlayAnimationsProxy>("Close", panel);
        panel.simpleAuth = NewAuth(panel);
        panel.continueButtonIfUnauthorized = ButtonEnableMode.DisableButton;
        return panel;
    }

    /// <summary>
    /// Runs up to 100 × 0.04 s = 4 s of player time, then demands the exact count, so an extra
    /// result fails too.
    /// </summary>
    void Await(int count)
    {
        for (var i = 0; i < 100 && results.Count < count; i++)
            Player.Run(0.04f);
        Assert.Equal(count, results.Count);
    }

    IEnumerable<(string, bool)> Seen => results.Select(a => (a.isAuthorized ? "granted" : a.message, a.hasRemainingAttempts));

    [Fact] // refusals count the attempts down; one past maxAttempts is refused at once
    public void AuthRefusedUntilMaxAttempts()
    {
        Activate(NewAuth());
        auth.Auth();
        Await(1);
        auth.Auth();
        Await(2);
        auth.Auth();
        Assert.Equal(new[] { (Refused, true), (Refused, false), ("Error: Max attempts reached!", false) }, Seen);
    }

    [Fact] // cancel drops the pending request, a silent server times out, an unreachable one gives the request's error
    public void AuthCancelTimeoutUnreachable()
    {
        // This listener accepts connections but never answers, so requests to it can only end by
        // timeout.
        var silent = new TcpListener(IPAddress.Loopback, 0);
        silent.Start();
        Activate(NewAuth());
        auth.url = Url(silent);
        auth.timeout = 0.5f;
        auth.maxAttempts = 5;
        auth.Auth();
        auth.CancelAuth();
        // Cancelling reports the abort at once; these frames check that the dropped request adds
        // nothing later.
        Player.Frame(30);
        auth.Auth();
        // The timeout must not fire within these 24 frames but must by two frames later.
        Player.Frame(24);
        Assert.Single(results);
        Player.Frame(2);
        // With the listener stopped, the next request cannot connect and fails with the request's
        // own error.
        silent.Stop();
        auth.Auth();
        Await(3);
        // The expected error text comes from a plain request to the same closed URL, so the test
        // does not pin its wording.
        var www = new WWW(auth.url, new WWWForm());
        while (!www.isDone)
            Thread.Sleep(10);
        Assert.Equal(new[] { ("Authorization manually aborted!", true), ("Timeout error.", true), (www.error, true) }, Seen);
    }

    [Fact] // open, refusal, close refused, retry, final refusal quits after quitGameDelay
    public void PanelDeniesThenQuits()
    {
        Activate(Panel());
        var label = panel.uiInfoLabel;
        var retry = panel.uiTryAgainButton.gameObject;
        panel.Open();
        Assert.Equal(("Authirizing app...", UIButtonColor.State.Disabled, false), (label.text, panel.uiContinueButton.state, retry.activeSelf));
        Await(1);
        Assert.Equal((Refused, true), (label.text, retry.activeSelf));
        panel.Close();
        Assert.Equal(("You can not quit this panel until the authorization completes!", true), (label.text, panel.IsOpen));
        EventDelegate.Execute(panel.uiTryAgainButton.onClick);
        Assert.Equal(("Authorizing app...", false), (label.text, retry.activeSelf));
        Await(2);
        Assert.Equal("Fail to many times, will quit the game...", label.text);
        // The quit has to come after 145 frames and by 155.
        Player.Frame(145);
        Assert.False(Player.QuitCalled);
        Player.Frame(10);
        Assert.True(Player.QuitCalled);
        panel.Close();
        Assert.Equal("We are sorry the game won't start.", label.text);
    }

    [Fact] // Start authorizes, a refusal opens the panel, no attempt while it is open
    public void CastratorOpensPanel()
    {
        var castrator = Add<SimpleAuthCastrator>();
        castrator.widget = Panel();
        // Panel() already made the auth it uses, so the castrator shares that instance.
        castrator.simpleAuth = auth;
        castrator.delay = 0.1f;
        Activate(panel, castrator);
        Await(2);
        Player.Run(0.5f);
        Assert.True(panel.IsOpen);
        Assert.Equal(new[] { (Refused, true), (Refused, true) }, Seen);
        Assert.Single(logs, "Castrator could not authorize, will castrate...");
    }

    [Fact] // denied, then denied with no attempts left; nothing after OnExit
    public void PlayMakerEvents()
    {
        Activate(NewAuth());
        var action = new SimpleAuthEvents
        {
            Fsm = new Fsm(), simpleAuth = auth, authGranted = new FsmEvent("granted"),
            authDenied = new FsmEvent("denied"), authDeniedAndNoMoreAttempts = new FsmEvent("final")
        };
        action.OnEnter();
        auth.Auth();
        Await(1);
        auth.Auth();
        Await(2);
        // The third Auth still reports "Max attempts reached", but after OnExit it must not be
        // turned into an FSM event.
        action.OnExit();
        auth.Auth();
        Assert.Equal(new[] { "denied", "final" }, action.Fsm.SentEvents.Select(e => e.Name));
    }
}
