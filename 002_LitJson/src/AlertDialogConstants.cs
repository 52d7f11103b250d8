/// <summary>
/// Holds the resource paths for the dialog prefabs, all under one root except the button prefab.
/// Also holds the layout sizes the composer and segments use to pad and place elements and size the
/// background, plus the pop tween duration in seconds.
/// </summary>
public class AlertDialogConstants
{
    public const string ROOT_PATH = "NGUI/AlertDialog/";
    public const string DIALOG_PREFAB_PATH = ROOT_PATH + "DialogPrefab";
    public const string TITLE_PREFAB_PATH = ROOT_PATH + "TitlePrefab";
    public const string MESSAGE_PREFAB_PATH = ROOT_PATH + "MessagePrefab";
    public const string TUTORIAL_GUY_MESSAGE_PREFAB_PATH = ROOT_PATH + "TutorialGuyMessagePrefab";
    public const string INPUT_PREFAB_PATH = ROOT_PATH + "InputPrefab";
    public const string BUTTON_PREFAB_PATH = "NGUI/StandardButtonPrefab";

    public const int FIRST_ELEMENT_PADDING_TOP = 35;
    public const int LAST_ELEMENT_PADDING_BOTTOM = 42;
    public const int DIALOG_FIXED_WIDTH_OUTER = 548;
    public const int DIALOG_FIXED_WIDTH_INNER = 492;
    public const int SEGMENT_VERTICAL_PADDING = 30;
    public const int ELEMENT_VERTICAL_DEFAULT_PADDING = 30;
    public const string ALERT_DIALOG_LAYER_NAME = "AlertDialog";

    public const float POP_ANIMATION_DURATION = 0.3f;
}
