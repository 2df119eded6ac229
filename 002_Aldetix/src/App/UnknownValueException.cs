namespace App;
using System;
/// <summary>Thrown when a switch meets a value it has no case for.</summary>
public class UnknownValueException : InvalidOperationException
{
    public UnknownValueException(string message)
        : base(message)
    {
    }
}
