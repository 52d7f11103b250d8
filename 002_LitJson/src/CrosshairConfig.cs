/// <summary>
/// Constant values for the revolver crosshair: an animation name, scoped and unscoped accuracy, a
/// width and two durations.
/// </summary>
public class  CrosshairConfig 
{
	public const string REVOLVER_SHAKE_ANIAMTION = "crosshairShake";
	public const float REVOLVER_ACCURACY_SCOPED = 0.0f;
	public const float REVOLVER_ACCURACY_UNSCOPED = 50.0f;
	public const float REVOLVER_CROSSHAIR_WIDTH = 0.08f;
	public const float REVOLVER_SCOPE_DURATION = 0.5f;
	public const float REVOLVER_DURATION = 18.0f;
}
