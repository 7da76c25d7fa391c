using System;

public sealed class ErrorArgs : EventArgs
{
}
