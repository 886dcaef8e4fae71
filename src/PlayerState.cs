/// <summary>
/// Air state of a player, set by PlayerMovement and the moves that launch a player.
/// </summary>
public enum PlayerState
{
    Idle,
    Jump,
    Fall
}
