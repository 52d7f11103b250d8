/*
 * Passes LoadData straight through to ShitlistItemBaseViewController and adds no behavior of its
 * own.
 */
using UnityEngine;
using System.Collections;

public class MyShitlistItemViewController : ShitlistItemBaseViewController
{
    public override void LoadData(Hashtable data)
    {
        base.LoadData(data);
    }
}
