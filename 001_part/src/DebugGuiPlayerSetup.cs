using UnityEngine;

// The other part of the debug screen's player panel: it takes its view and its socket manager, and names the
// step before the tutorial among the tutorial choices.
public partial class DebugGuiPlayer {
	public override void Awake() {
		base.Awake();
		playerController = viewController as DebugGuiPlayerStatsViewController;
		socketManager = GetComponent<DebugGuiSocketManager>();
		socketManager.debugGuiPlayer = this;
		additionalSteps[BEFORE_TUTORIAL] = "BEFORE_TUTORIAL";
	}
}
