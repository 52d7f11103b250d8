/*
 * Shakes the phone on a hit or a lost duel when vibration is on in the settings. The engine here
 * drives no hardware, so the vibration is only logged.
 */
public static class HNVibrator
{
	public static void Vibrate()
	{
		if (HNPlayerPrefsManager.VibrationEnabled)
		{
			HNDebug.Log("[HNVibrator] vibrate");
		}
	}
}
