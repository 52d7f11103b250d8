/*
 * Tutorial fixed steps (TutorialUtils.CurrentFixedStep) at which a screen's buttons behave
 * differently, as plain numbers to compare the current step with.
 */
public static class TutorialViewDataAndUtils
{
	public static class BTN_STEP
	{
		public const int _23_Touch_Screen_To_Refill_Health = 23;
		public const int _24_bubble_for_city_screen = 24;
	}
}
