using System;

public sealed class ValueChangedArgs : EventArgs
{
}
