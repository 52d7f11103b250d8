/// <summary>
/// Callback that takes no arguments and returns nothing, used for transitions.
/// </summary>
public delegate void TransitionCallback();
