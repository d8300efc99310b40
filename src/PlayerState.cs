using UnityEngine;

/// <summary>
/// The difference states that the game can be in
/// </summary>
public enum gameState
{

    /// <summary>
    /// Only these three values exist, so a switch on them covers every game state.
    /// </summary>
    playing,
    paused,
    over

}

/// <summary>
/// The different states that the player can be in
/// </summary>
public enum playerState
{

    alive,
    dead

}
