using UnityEngine;

public class CreditsScene : HNNGUIScene
{
    private static readonly string PREFAB_PATH = "NGUI/Settings/Credits";
    private static readonly int TITLE_PART_HEIGHT = 90;
    private static readonly float BOTTOM_PART_HEIGHT = 20f;

    public UIPanel clippingPanel;

    public static void Open()
    {
        GameObject current = Instantiate(Resources.Load(PREFAB_PATH)) as GameObject;
        CreditsScene scene = current.GetComponent<CreditsScene>();
        HNSceneManager.instance.PushScene(scene, HNSceneManager.SCENE_TRANSITION.FADE_TO);
    }

    public override void Awake()
    {
        base.Awake();

        float VirtualHeight = 640 * Screen.height / Screen.width; //Explanation: the screen refers to two numbers : virtual width is 640 and virtual height is x. 
        //we know   real backing width / real backing height = 640/x, so x equals to what is below...
        float panelHeight = VirtualHeight - TITLE_PART_HEIGHT - BOTTOM_PART_HEIGHT;
        float posy = - (panelHeight / 2 + TITLE_PART_HEIGHT);

        clippingPanel.clipRange = new Vector4(320, posy, 640, panelHeight);
    }

    public void OnBack()
    {
        Enable = false;
        HNSceneManager.instance.PopScene(this);
    }
}
