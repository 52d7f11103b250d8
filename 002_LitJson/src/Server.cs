/*
 * Holds one address string and hashes by that address alone.
 */
using UnityEngine;
using System;

public class Server
{
    public Server(String _addr)
    {
        Addr = _addr;
    }

    public String Addr
    {
        get;
        set;
    }
    
    public override int GetHashCode()
    {
        return Addr.GetHashCode();
    }
}
