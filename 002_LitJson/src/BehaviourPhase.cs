/*
 * Phase of an HNBaseBehaviour: Idle until Begin, Running from Begin until Stop (back to Idle) or
 * End (Ended). The game's scripts spell the two first phases in several ways; each spelling is
 * the same value here: STARTING is Idle (not begun yet), and Run, RUNNING and Active are Running.
 */
public enum BehaviourPhase
{
	Idle,
	STARTING = Idle,
	Running,
	Run = Running,
	RUNNING = Running,
	Active = Running,
	Ended
}
