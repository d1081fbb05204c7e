using System.Collections;
using UnityEngine;

public class SimpleAuthCastrator : MonoBehaviour {

    public SimpleAuthNguiWiget widget;
    public SimpleAuth simpleAuth;
    // How long to wait to try another time
    public float delay = 30;

    protected virtual void OnDisable()
    {
        simpleAuth.AuthFinished -= SimpleAuthOnAuthFinished;
    }

    protected virtual void OnEnable()
    {
        simpleAuth.AuthFinished += SimpleAuthOnAuthFinished;
    }

    private void SimpleAuthOnAuthFinished(SimpleAuth sender, SimpleAuthEventArgs args)
    {
        if (!args.isAuthorized && !widget.IsOpen) {
            Debug.Log("Castrator could not authorize, will castrate...");
            widget.Open();
        }
    }

    IEnumerator Start()
    {
        while (true) {
            if (!widget.IsOpen) {
                simpleAuth.ResetChanses();
                simpleAuth.Auth();
            }
            yield return new WaitForSeconds(delay);
        }
    }
}
