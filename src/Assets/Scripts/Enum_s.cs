/// <summary>
/// Shop item ownership states, and whether a level is in play, won or lost.
/// </summary>
public enum itemState { locked, unlocked, current }

public enum gameState { play, win, lose }
