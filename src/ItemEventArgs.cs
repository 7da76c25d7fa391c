using System;

public sealed class ItemEventArgs : EventArgs
{
}
