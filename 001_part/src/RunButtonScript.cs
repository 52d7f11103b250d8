using UnityEngine;

public class RunButtonScript : MonoBehaviour {

	public UISprite backgroundSprit;

	private bool isPressed = false;
    private bool costEnergy;
    void Start()
    {
        // During the tutorial, before fixed step 27, the button is hidden and no cost is worked
        // out.
        if (!TutorialUtils.AllStepsFinished && TutorialUtils.currentFixedStep < 27)
        {
            this.Hide();
            return;
        }
        // For example, at level 12 with no punishRunLevel setting, the default of 10 applies, and
        // 12 >= 10 makes running cost energy.
        costEnergy = UserContext.instance.me.Level >= AppController.instance.GetIntConfig("punishRunLevel", 10);
        if (costEnergy)
        {
            HNLocalizationUtils.SetUISpriteImage(backgroundSprit, "run_energy_button");
        }
        else
        {
            HNLocalizationUtils.SetUISpriteImage(backgroundSprit, "run_button");
        }
    }

    public void Execute()
    {
        // Only the first call does anything. There is no reset in this class.
        if (isPressed) { return; }
        isPressed = true;
        if (costEnergy)
        {
            // On the energy path, the escape message waits for the effect to call
            // OnLoseEnergyEffectDidFinish by name.
            LoseEnergyEffectController.Show(gameObject, new Vector3(256f, -508f, -20f), gameObject, "OnLoseEnergyEffectDidFinish");
        }
        else
        {
            SendEscapeMessage();
        }
    }

    public void OnLoseEnergyEffectDidFinish()
    {
        SendEscapeMessage();
    }

    void SendEscapeMessage()
    {
        SocketsManager.instance.Send(new EscapeMessage());
    }

    public void Show()
    {
        // Show follows the same tutorial gate as Start, so it can't reveal the button before step
        // 27.
        if (!TutorialUtils.AllStepsFinished && TutorialUtils.currentFixedStep < 27)
        {
            return;
        }

        gameObject.SetActiveRecursively(true);
    }

    public void Hide()
    {
        gameObject.SetActiveRecursively(false);
    }
}
