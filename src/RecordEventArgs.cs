using System;

public sealed class RecordEventArgs : EventArgs
{
}
