/*
 * A plain Exception subclass with no extra state; its three constructors pass nothing, a message,
 * or a message and inner exception to the base class.
 */
using UnityEngine;
using System;

public class RecvBufferNoEnoughSizeException : Exception
{
    public RecvBufferNoEnoughSizeException()
    {
    }

    public RecvBufferNoEnoughSizeException(string message)
        : base(message)
    {
    }

    public RecvBufferNoEnoughSizeException(string message, Exception inner)
        : base(message, inner)
    {
    }
}
