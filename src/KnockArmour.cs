/*
 * A power-up with an empty block effect, which leaves the pickup handling to PowerUp.
 */
using System.Collections.Generic;
using UnityEngine;

public class KnockArmour : PowerUp
{
    protected override void PowerUpFunc(List<Block> blocks, Player player)
    {
    }
}
