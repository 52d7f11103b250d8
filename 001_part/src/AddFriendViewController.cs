/*
 * Shows the player's own id and limits the id input to as many characters as that id has, so an
 * own id of 123456 gives maxChars 6.
 */
using UnityEngine;
using System.Collections;

public class AddFriendViewController : HNViewController
{
    public UIInput input;
    public UILabel myHNIdLabel;
    
    public void ResetInputText()
    {
        input.text = string.Empty;
    }

    public override void LoadData(Hashtable data)
    {
        HNLocalizationUtils.SetUILabelText(myHNIdLabel, System.String.Empty + data["myHnId"]);

        int idWidth = data["myHnId"].ToString().Length;
        input.maxChars = idWidth;
    }
}
