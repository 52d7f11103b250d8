/*
 * Tutorial fixed steps named after what the player does at them (TutorialUtils.CurrentFixedStep).
 */
public enum TutorialStep
{
	STEP_30_RANK = 30
}
