/// <summary>
/// The sender parameter is the SimpleAuth instance; args carry the event data.
/// </summary>
public delegate void SimpleAuthEventHandler(SimpleAuth sender, SimpleAuthEventArgs args);
