/*
 * Passes LoadData straight through to ShitlistItemBaseViewController and adds nothing else.
 */
using UnityEngine;
using System.Collections;

public class ReverseShitlistItemViewController : ShitlistItemBaseViewController
{
    public override void LoadData(Hashtable data)
    {
        base.LoadData(data);
    }
}
