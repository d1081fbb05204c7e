using System;
using Newtonsoft.Json;
using UnityEngine;

[Serializable][JsonObject(MemberSerialization.OptIn)]
public class SimpleAuthResponse {
    [JsonProperty]
    public string error;

    [JsonProperty]
    public string key;

    public static SimpleAuthResponse FromJson(string json)
    {
        try {
            return JsonConvert.DeserializeObject<SimpleAuthResponse>(json);
        } catch (Exception) {
            Debug.LogError("Could not deserialize the provided json.");
            return null;
        }
    }
}

public class SimpleAuth : MonoBehaviour {
    public string url;
    public string app;
    public string password;
    public string key;
    public bool useHardcodedData;

    public bool unlimitedAttempts;
    public float timeout = 5;
    public int maxAttempts = 10;

    private int attempts;

    public event SimpleAuthEventHandler AuthFinished = delegate { };

    [ContextMenu("Auth")]
    public void Auth()
    {
        if (!HasRemainingAttempts) {
            AuthFinished(this, new SimpleAuthEventArgs(false, false) {
                message = "Error: Max attempts reached!"
            });
            return;
        }
        attempts += 1;

        StopCoroutine(AuthInternalFunc);
        StartCoroutine(AuthInternalFunc);
    }

    public void ResetChanses()
    {
        attempts = 0;
    }

    [ContextMenu("CancelAuth")]
    public void CancelAuth()
    {
        StopCoroutine(AuthInternalFunc);
        StopCoroutine(AuthTimeoutFunc);
        AuthFinished(this, new SimpleAuthEventArgs(false, HasRemainingAttempts) {
            message = "Authorization manually aborted!"
        });
    }

    #region Getters (by reflection)

    string AuthInternalFunc { get { return "AuthInternal"; } }
    string AuthTimeoutFunc { get { return "AuthTimeout"; } }

    public string Url { get { return useHardcodedData ? "http://auth.example/simple_auth/v1/auth.php" : url; } }
    public string App { get { return useHardcodedData ? "YOUR_APP_ID" : app; } }
    public string Password { get { return useHardcodedData ? "YOUR_PASSWORD" : password; } }
    public string Key { get { return useHardcodedData ? "YOUR_AUTH_KEY" : key; } }

    #endregion

    protected System.Collections.IEnumerator AuthTimeout()
    {
        yield return new WaitForSeconds(timeout);
        StopCoroutine(AuthInternalFunc);
        AuthFinished(
            this,
            new SimpleAuthEventArgs(false, HasRemainingAttempts) {
                message = "Timeout error."
            }
        );
    }

    protected System.Collections.IEnumerator AuthInternal()
    {
        StopCoroutine(AuthTimeoutFunc);
        StartCoroutine(AuthTimeoutFunc);

        var form = new WWWForm();
        form.AddField("app", App);
        form.AddField("pass", Password);
        var www = new WWW(Url, form);
        yield return www;
        StopCoroutine(AuthTimeoutFunc);

        AuthFinished(this, GetAargsFromResponse(www));
    }

    SimpleAuthEventArgs GetAargsFromResponse(WWW www)
    {
        if (!string.IsNullOrEmpty(www.error)) {
            return new SimpleAuthEventArgs(false, HasRemainingAttempts) {message = www.error};
        }

        var response = SimpleAuthResponse.FromJson(www.text);
        if (response == null) {
            return new SimpleAuthEventArgs(false, HasRemainingAttempts) {message = "Corrupted response"};
        }

        if (!string.IsNullOrEmpty(response.error)) {
            return new SimpleAuthEventArgs(false, HasRemainingAttempts) { message = response.error };
        }

        return response.key == Key
            ? new SimpleAuthEventArgs(true, HasRemainingAttempts)
            : new SimpleAuthEventArgs(false, HasRemainingAttempts) { message = "Key does not mach" };
    }

    bool HasRemainingAttempts { get { return unlimitedAttempts || maxAttempts > attempts; } }
}
