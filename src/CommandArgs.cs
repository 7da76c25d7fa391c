using System;

/// <summary>
/// A command changing a value from OldValue to NewValue; a handler sets Cancel to stop it.
/// </summary>
public sealed class CommandArgs : EventArgs
{
    public CommandArgs(object source, string oldValue, string newValue)
    {
        Source = source;
        OldValue = oldValue;
        NewValue = newValue;
    }

    public object Source { get; }

    public string OldValue { get; }

    public string NewValue { get; }

    public bool Cancel { get; set; }
}
