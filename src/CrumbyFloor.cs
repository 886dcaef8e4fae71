using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Power-up that drops every block in the stepped-on group.
/// </summary>
public class CrumbyFloor : PowerUp
{
    // Start is called before the first frame update
    void Start()
    {
        this.powerUpName = "CrumbyFloor";
    }

    protected override void PowerUpFunc(List<Block> blocks, Player player)
    {
        SoundManager.instance.PlaySound("CrumbyFloor");
        foreach(Block block in blocks)
        {
            // A neighbour that was destroyed and rebuilt stays in the list as a destroyed block.
            if (block == null) continue;
            // Dynamic body with gravity 3 makes the blocks fall; Block.Update then respawns them
            // once below y = -30.
            block.GetComponent<Rigidbody2D>().isKinematic = false;
            block.GetComponent<Rigidbody2D>().gravityScale = 3f;
        }
    }

}
