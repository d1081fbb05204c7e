using System.Collections;
using com.SollaTo.Framework.TPS.NGUI;
using com.SollaTo.TPS.NGUI;
using UnityEngine;

public class SimpleAuthNguiWiget : MonoBehaviour
{
    public UILabel uiInfoLabel;
    public UIButton uiContinueButton;
    public UIButton uiTryAgainButton;
    public SimpleAuth simpleAuth;
    public UIPlayAnimationsProxy openAnims;
    public UIPlayAnimationsProxy closeAnims;
    /// <summary>
    /// Mode applied to the continue button each time the panel opens, before authorization
    /// succeeds.
    /// </summary>
    public ButtonEnableMode continueButtonIfUnauthorized;

    private bool wasAuthorized;
    private bool didReachMaxAttempts;
    private float quitGameDelay = 3f;

    protected virtual void Awake()
    {
        uiContinueButton.onClick.Add(new EventDelegate(OnDestroyButtonClicked));
        uiTryAgainButton.onClick.Add(new EventDelegate(OnTryAgainButtonClicked));
    }

    protected virtual void OnEnable()
    {
        simpleAuth.AuthFinished += SimpleAuthOnAuthFinished;
    }

    protected virtual void OnDisable()
    {
        simpleAuth.AuthFinished -= SimpleAuthOnAuthFinished;
    }

    /// <summary>
    /// Three outcomes: authorized unlocks continue, a retryable denial shows the message and the
    /// retry button, and the final denial starts the quit countdown.
    /// </summary>
    void SimpleAuthOnAuthFinished(SimpleAuth sender, SimpleAuthEventArgs args)
    {
        if (args.isAuthorized)
        {
            uiInfoLabel.text = "App authorized!\n\nTap to continue";
            wasAuthorized = true;
            uiTryAgainButton.gameObject.SetActive(false);
            uiContinueButton.Set(ButtonEnableMode.EnableButton);
        }
        else if (args.hasRemainingAttempts)
        {
            uiInfoLabel.text = args.message;
            uiTryAgainButton.gameObject.SetActive(true);
        }
        else
        {
            // Set before the coroutine so Close shows the final message instead of the waiting one
            // during the delay.
            didReachMaxAttempts = true;
            StartCoroutine(QuitGame());
        }
    }

    /// <summary>
    /// Shows the notice, waits quitGameDelay seconds (3 by default) of scaled time, then quits.
    /// </summary>
    IEnumerator QuitGame()
    {
        uiInfoLabel.text = "Fail to many times, will quit the game...";
        yield return new WaitForSeconds(quitGameDelay);
        Debug.Log("App will quit now.");
        Application.Quit();
    }

    void OnTryAgainButtonClicked()
    {
        uiInfoLabel.text = "Authorizing app...";
        // The retry button is hidden right after starting a new attempt so it cannot be pressed
        // again until the next denial.
        simpleAuth.Auth();
        uiTryAgainButton.gameObject.SetActive(false);
    }

    private void OnDestroyButtonClicked()
    {
        Close();
    }

    public bool IsOpen { get; private set; }


    /// <summary>
    /// Refuses to close until authorization succeeded; instead it only changes the label text.
    /// </summary>
    public void Close()
    {
        if (!wasAuthorized)
        {
            uiInfoLabel.text = didReachMaxAttempts
                                   ? "We are sorry the game won't start."
                                   : "You can not quit this panel until the authorization completes!";
            return;
        }
        
        IsOpen = false;
        closeAnims.Play();
    }

    /// <summary>
    /// Every open resets the attempt count and the authorized flag and then starts a fresh
    /// authorization, so reopening never keeps an earlier result.
    /// </summary>
    public void Open()
    {
        IsOpen = true;

        wasAuthorized = false;
        uiContinueButton.Set(continueButtonIfUnauthorized);
        uiTryAgainButton.gameObject.SetActive(false);
        uiInfoLabel.text = "Authirizing app...";
        simpleAuth.ResetChanses();
        simpleAuth.Auth();
        openAnims.PlayNow();
    }
}
