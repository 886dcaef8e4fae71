/// <summary>
/// The kinds of power-up a player can pick up.
/// </summary>
public enum PowerUpType
{
    CrumbyFloor,
    Trampoline,
    KnockArmour
}
