/*
 * BasicSample gives its help string to SampleBase and, after base startup, copies statusText into
 * the UI status.
 */
using UnityEngine;

public class BasicSample : SampleBase
{
    public string helpText = "Help text here";
    public string statusText = string.Empty;

    protected override string GetHelpText()
    {
        return this.helpText;
    }

    protected override void Start()
    {
        base.Start();
        this.UI.StatusText = this.statusText;
    }

    
}
