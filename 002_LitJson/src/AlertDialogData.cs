/*
 * Holds one dialog's content as a wrapper over a TDialog, exposing its fields under the names the
 * controller reads. It also carries the click callback, its context and a pop-off callback.
 * Setting either button title recomputes the button layout from both titles. Equality compares
 * displayed content, and the module's queue checks rely on that to skip duplicates.
 */
using System.Collections.Generic;

public class AlertDialogData
{
    private TDialog layout { get; set; }

    public AlertDialogModule.ClickButtonDelegate callbackMethod { get; private set; }
    public AlertDialogModule.DialogPopOffCallback dialogPopOffCallback { get; set; }
    public object callbackContext { get; private set; }
    public List<string> additionalButtons = new List<string>();

    public bool showTutorialGuy { get; set; }

    public AlertDialogData(object _callbackContext, AlertDialogModule.ClickButtonDelegate _callbackMethod)
        : this(new TDialog(), _callbackContext, _callbackMethod)
    {
    }

    public AlertDialogData(TDialog _layout, object _callbackContext, AlertDialogModule.ClickButtonDelegate _callbackMethod)
        : this(_layout, _callbackContext, _callbackMethod, false)
    {
    }

    /// <summary>
    /// The shorter constructors start from an empty TDialog with no tutorial guy.
    /// </summary>
    public AlertDialogData(TDialog _layout, object _callbackContext, AlertDialogModule.ClickButtonDelegate _callbackMethod, bool _showTutorialGuy)
    {
        this.layout = _layout;
        this.callbackContext = _callbackContext;
        this.callbackMethod = _callbackMethod;
        this.showTutorialGuy = _showTutorialGuy;
    }

    public string slug
    {
        get { return layout.Slug; }
        set { layout.Slug = value; }
    }

    public string title
    {
        get { return layout.Title; }
        set
        {
            if (layout.Title != value)
            {
                layout.Title = value;
            }
        }
    }

    public string message
    {
        get { return layout.Desc; }
        set
        {
            if (layout.Desc != value)
            {
                layout.Desc = value;
            }
        }
    }

    public string cancelButtonTitle
    {
        get { return layout.No_btn; }
        set
        {
            if (layout.No_btn != value)
            {
                layout.No_btn = value;
            }
            // Because the title setters overwrite buttonLayout, a layout set explicitly must be
            // assigned after both titles.
            DecideButtonArrangement();
        }
    }

    public TDIALOG_STYLE buttonLayout
    {
        get { return layout.Button_layout; }
        set
        {
            if (layout.Button_layout != value)
            {
                layout.Button_layout = value;
            }
        }
    }

    public string confirmButtonTitle
    {
        get { return layout.Yes_btn; }
        set
        {
            if (layout.Yes_btn != value)
            {
                layout.Yes_btn = value;
            }
            DecideButtonArrangement();
        }
    }

    public string inputHint
    {
        // Null when there is no text field, which makes the composer leave out the input element.
        get { return layout.Text_field == null ? null : layout.Text_field.Placeholder; }
        set
        {
            if (layout.Text_field == null)
            {
                layout.Text_field = new TTextField();
            }
            if (layout.Text_field.Placeholder != value)
            {
                layout.Text_field.Placeholder = value;
            }
        }
    }

    public UIInput.KeyboardType keyboardType
    {
        // -1 stands for no text field; the composer skips the input when the type is negative.
        get { return layout.Text_field == null ? (UIInput.KeyboardType)(-1) : (UIInput.KeyboardType)layout.Text_field.KeyboardType; }
        set
        {
            if (layout.Text_field == null)
            {
                layout.Text_field = new TTextField();
            }
            if (layout.Text_field.KeyboardType != (short)value)
            {
                layout.Text_field.KeyboardType = (short)value;
            }
        }
    }

    /// <summary>
    /// Compares the slug, texts, button titles and layout, input settings and the tutorial flag.
    /// Callbacks and context are not compared, so LinkedList.Contains in the module treats dialogs
    /// with the same content as the same dialog.
    /// </summary>
    public override bool Equals(object obj)
    {
        AlertDialogData data = (AlertDialogData)obj;
        return slug == data.slug && title == data.title && message == data.message
            && buttonLayout == data.buttonLayout
            && confirmButtonTitle == data.confirmButtonTitle && cancelButtonTitle == data.cancelButtonTitle
            && inputHint == data.inputHint && keyboardType == data.keyboardType && showTutorialGuy == data.showTutorialGuy;
    }

    /// <summary>
    /// With cancel null and confirm OK the result is LONG_BUTTONS; with both titles set it is
    /// TWO_BUTTONS.
    /// </summary>
    private void DecideButtonArrangement()
    {
        // If any of the button's title is empty ==> LONG_BUTTONS
        if (string.IsNullOrEmpty(layout.No_btn) || string.IsNullOrEmpty(layout.Yes_btn))
        {
            buttonLayout = TDIALOG_STYLE.LONG_BUTTONS;
        }
        else if (!string.IsNullOrEmpty(layout.No_btn) && !string.IsNullOrEmpty(layout.Yes_btn))
        {
            buttonLayout = TDIALOG_STYLE.TWO_BUTTONS;
        }
        else
        {
            buttonLayout = TDIALOG_STYLE.AUTO;
        }
    }
}
