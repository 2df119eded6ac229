/*
 * Exception derived from InvalidOperationException whose three constructors pass their arguments
 * unchanged to the base constructors.
 */
namespace App.Units;
using System;
public class MapException : InvalidOperationException
{
    public MapException()
        : base()
    {
    }
    public MapException(string message)
        : base(message)
    {
    }
    public MapException(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}
