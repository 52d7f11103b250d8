/// <summary>
/// Parameterless callback signalled once a player list has been handled.
/// </summary>
public delegate void ListPlayersHandledDelegate();
