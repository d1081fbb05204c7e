using System;

public class SimpleAuthEventArgs : EventArgs {
    public readonly bool isAuthorized;
    public string message;
    public readonly bool hasRemainingAttempts;

    public SimpleAuthEventArgs(bool isAuthorized, bool hasRemainingAttempts)
    {
        this.isAuthorized = isAuthorized;
        this.hasRemainingAttempts = hasRemainingAttempts;
    }
}
