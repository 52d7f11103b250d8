/*
 * Bundles an avatar's dressing, misc and animation controllers. Name, object and transform are
 * read from the dressing controller and are null when it is missing. SetAvatarLayer moves the
 * avatar object to a layer through NGUITools.SetLayer, which also applies it to the object's
 * children.
 */
using UnityEngine;
public class AvatarComponents
{
    public AvatarComponents(AvatarMiscController miscCtrl, AvatarAnimController animCtrl, AvatarDressingController dressingCtrl)
    {
        dressing = dressingCtrl;
        misc = miscCtrl;
        anim = animCtrl;
    }

    public AvatarDressingController dressing { get; private set; }

    public AvatarMiscController misc { get; private set; }

    public AvatarAnimController anim { get; private set; }

    public void SetAvatarLayer(int targetLayer)
    {
        NGUITools.SetLayer(AvatarObject, targetLayer);
    }

    public void SetAvatarLayer(string layerName)
    {
        // LayerMask.NameToLayer returns -1 for an unknown name, and that value is passed on
        // unchanged.
        int targetLayer = LayerMask.NameToLayer(layerName);
        SetAvatarLayer(targetLayer);
    }

    public bool IsUsed
    {
        get
        {
            // An avatar counts as used while its transform is parented under another object.
            return AvatarTransform.parent != null;
        }
    }

    public string Name
    {
        get { if (dressing == null) return null; return dressing.name; }
    }

    public GameObject AvatarObject
    {
        get { if (dressing == null) return null; return dressing.ObjectRef; }
    }

    public Transform AvatarTransform
    {
        get { if (dressing == null) return null; return dressing.TransformRef; }
    }
}
