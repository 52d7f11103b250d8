/*
 * A plain Exception subclass that adds no state; its three constructors pass nothing, a message,
 * or a message and inner exception straight to the base class.
 */
using UnityEngine;
using System;

public class DnsResolutionException : Exception
{
    public DnsResolutionException()
    {
    }

    public DnsResolutionException(string message)
        : base(message)
    {
    }

    public DnsResolutionException(string message, Exception inner)
        : base(message, inner)
    {
    }
}
