/*
 * Wraps an int so instances compare and sort by value; other object types fail the cast.
 */
using UnityEngine;
using System;

class IntWrapper : System.IComparable
{
    private int val;
    public IntWrapper(int val)
    {
        this.val = val;
    }
 
    public int CompareTo(object obj)
    {
        IntWrapper tmp = (IntWrapper)obj;
        return val.CompareTo(tmp.val);
    }
}
