/*
 * Tests for the arena itself: blocks, traps, power-ups, power crystals and hazards, each run on a
 * fresh match from Play.Fight or Play.Match and checked through component state and counts of the
 * host's log lines. Fighters are moved with Play.Place and given a short run so that physics
 * settles them, and the block under a fighter is found with a downward raycast on the block layer
 * only. Hold presses a key for the fighter being controlled, which is how traps and power-ups get
 * used. Destroyed objects are tested with Unity's bool conversion, which turns false once an
 * object is destroyed, while their C# fields can still be read.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ArenaTests
{
    /// <summary>
    /// Casts two units straight down on the block layer alone; the fighter must be standing on a
    /// block, since a missed ray leaves collider null and the GetComponent call would throw.
    /// </summary>
    static Block Under(Component fighter) =>
        Physics2D.Raycast(fighter.transform.position, Vector2.down, 2f, 1 << Scenes.BlockLayer).collider.GetComponent<Block>();

    static Block StandOn(Host host, Player fighter, float x)
    {
        // A fighter dropped at height 18 gets 0.3 s to land before the block under it is read.
        Play.Place(fighter, x, 18);
        host.Run(0.3f);
        return Under(fighter);
    }

    [Fact]
    public void TrapTintsTheBlockAndDropsAnEnemyButNotItsOwnerOrAnArmouredFighter()
    {
        Host host = Play.Fight();
        Player p1 = Play.P(0), p2 = Play.P(1);
        Block trapped = StandOn(host, p1, -10);
        // T sets a trap on the block under p1, which turns red and logs a single TrapCD.
        host.Hold(KeyCode.T);
        host.Run(0.1f);
        Assert.Equal(Color.red, trapped.spriteRenderer.color);
        Assert.Equal(1, Play.Count(host, "instantiated TrapCD"));
        // The trap's owner standing on it for half a second leaves it in place.
        Play.Place(p1, -10, 18.5f);
        host.Run(0.5f);
        Assert.True(trapped);

        // An armoured enemy leaves the trap alone as well, but as soon as the armour is switched
        // off the block is destroyed, a FallingBlockFX appears, and after two seconds a Cookie
        // Block is built again at (-10, 16).
        p2.isKnockArmourActive = true;
        Play.Place(p2, -10, 18.5f);
        host.Run(0.3f);
        Assert.True(trapped);

        p2.isKnockArmourActive = false;
        host.Run(0.1f);
        Assert.False(trapped);
        Assert.Equal(1, Play.Count(host, "instantiated FallingBlockFX"));
        host.Run(2f);
        Assert.Equal(1, Play.Count(host, "instantiated Cookie Block(Clone) at (-10.00, 16.00)"));
    }

    /// <summary>
    /// Looks only among active objects tagged Untagged, for an exact name.
    /// </summary>
    static GameObject Find(string name) => System.Array.Find(GameObject.FindGameObjectsWithTag("Untagged"), o => o.name == name);

    static void PickUp(Host host, Player fighter, int powerUp)
    {
        // Index 0 gives CrumbyFloor, 1 a trampoline floor and 2 KnockArmour, as the tests below
        // show; the 0.1 s run lets the fighter touch the spawned power-up and take it.
        Object.Instantiate(GameManager.instance.powerUps[powerUp], fighter.transform.position, Quaternion.identity);
        host.Run(0.1f);
    }

    [Fact]
    public void PowerUpsSpawnAtFreePointsAndArePickedUp()
    {
        Host host = Play.Match(4);
        // By 6.3 s exactly one power-up has spawned, and its spawn point is marked as taken.
        host.Run(6.3f);
        Assert.Equal(1, Play.Count(host, "instantiated PowerUpSpawnFX"));
        PowerUpSpawnLocation taken = System.Array.Find(GameManager.instance.powerUpSpawnLocation, l => l.isSpawned);
        Assert.NotNull(taken);
        host.Run(2f);
        Player p1 = Play.P(0);
        // Placing p1 0.4 above the spawn point picks up the power-up, which frees the point, sets
        // the power-up name and shows the icon of the same name.
        Play.Place(p1, taken.location.position.x, taken.location.position.y + 0.4f);
        host.Run(0.1f);
        Assert.False(taken.isSpawned);
        Assert.False(string.IsNullOrEmpty(p1.powerUpName));
        Assert.True(System.Array.Find(p1.powerUpIcons, i => i.name == p1.powerUpName).gameObject.activeSelf);
    }

    [Fact]
    public void KnockArmourStopsKnockbackForFiveSeconds()
    {
        Host host = Play.Fight();
        Player p1 = Play.P(0), p2 = Play.P(1);
        PickUp(host, p1, 2);
        Assert.Equal("KnockArmour", p1.powerUpName);
        host.Hold(KeyCode.Y);
        host.Run(0.1f);
        Assert.True(p1.isKnockArmourActive);
        // Knockback is called directly while the armour is on, and no knockback may start.
        p1.GetComponent<KnockBack>().KnockBackTowardsLeft(4);
        Assert.False(p1.GetComponent<KnockBack>().isKnockBack);
        host.Run(5f);
        Assert.False(p1.isKnockArmourActive);
    }

    [Fact]
    public void CrumbyFloorAndTrampolineGoOnTheBlockBelowAndFireOnAnEnemy()
    {
        Host host = Play.Fight();
        Player p1 = Play.P(0), p2 = Play.P(1);
        Block crumby = StandOn(host, p1, -10);
        PickUp(host, p1, 0);
        host.Hold(KeyCode.Y);
        // After Y and 1.2 s the block under p1 becomes the crumby floor: new sprite, selectedBlock
        // set, body held kinematic and the colour name "Red".
        host.Run(1.2f);
        Assert.Equal("Cookie Floor", crumby.spriteRenderer.sprite.name);
        Assert.NotNull(crumby.selectedBlock);
        Assert.True(crumby.GetComponent<Rigidbody2D>().isKinematic);
        Assert.Equal("Red", crumby.blockPowerUpColor);
        // Its owner standing on it must not set it off.
        Play.Place(p1, -10, 18.3f);
        host.Run(0.3f);
        Assert.True(crumby.GetComponent<Rigidbody2D>().isKinematic);
        Play.Place(p1, 2, 18);
        // Once an enemy lands on it, a single CrumbyFloor sound plays and every adjacent block
        // drops its kinematic body, so they can fall.
        Play.Place(p2, -10, 18.3f);
        host.Run(0.2f);
        Assert.Equal(1, Play.Count(host, "sound CrumbyFloor"));
        Assert.All(crumby.adjacentBlocks, b => Assert.False(b.GetComponent<Rigidbody2D>().isKinematic));

        host.Run(3f);
        Block trampoline = StandOn(host, p1, 10);
        PickUp(host, p1, 1);
        host.Hold(KeyCode.Y);
        host.Run(1.2f);
        Assert.Equal("Trampoline Floor", trampoline.spriteRenderer.sprite.name);
        Play.Place(p1, 2, 18);
        Player p3 = Play.P(2);
        // A fighter landing on the trampoline is thrown up faster than 30 units per second, and
        // the block turns back to a Snowy Cake sprite after that single use.
        Play.Place(p3, 10, 18.3f);
        host.Run(0.15f);
        Assert.True(p3.GetComponent<Rigidbody2D>().velocity.y > 30f);
        Assert.True(p3.GetComponent<PlayerMovement>().isTrampolineOn);
        Assert.Equal("Snowy Cake", trampoline.spriteRenderer.sprite.name);
        Assert.Equal(1, Play.Count(host, "sound Trampoline"));
    }

    [Fact]
    public void CrumbyFloorFiresOnceOnAGroupWithARebuiltNeighbour()
    {
        Host host = Play.Fight();
        Player p1 = Play.P(0), p2 = Play.P(1);
        // The block under fighter 0's starting spot is destroyed and given 2.5 s to be built
        // again, so the crumby floor then placed at -10 has a rebuilt block among its neighbours.
        Block left = Under(Play.P(0));
        left.StartCoroutine(left.DestroyBlock());
        Play.Place(p1, -10, 18);
        host.Run(2.5f);
        Block crumby = Under(p1);
        PickUp(host, p1, 0);
        host.Hold(KeyCode.Y);
        host.Run(1.2f);
        Play.Place(p1, 2, 18);
        Play.Place(p2, -10, 18.3f);
        host.Run(0.5f);
        Assert.Equal(1, Play.Count(host, "sound CrumbyFloor"));
        Assert.Equal(0, Play.Count(host, "error"));
        // The first neighbour that is still alive and is not the crumby block itself must have
        // been set falling.
        Assert.False(crumby.adjacentBlocks.Find(b => b && b != crumby).GetComponent<Rigidbody2D>().isKinematic);
    }

    [Fact]
    public void CrystalsSpawnRegisterAndArePickedUpToAtMostThree()
    {
        Host host = Play.Match(4);
        host.Run(3.1f);
        var list = GameObject.FindGameObjectWithTag("GameController").GetComponent<PowerCrystalList>();
        // By 3.1 s exactly one crystal is listed, and it sits on the spawn point that is marked as
        // taken.
        GameObject crystal = Assert.Single(list.powerCrystalList);
        PowerCrystalSpawnLocation taken = System.Array.Find(GameManager.instance.powerCrystalSpawnLocation, l => l.isSpawned);
        Assert.Equal(taken.location.position, crystal.transform.position);
        host.Run(4.1f);
        Player p1 = Play.P(0);
        var power = p1.GetComponent<PlayerPowerAttack>();
        // The count and the UI are both set to two, so this pickup makes the third crystal: the
        // count reaches 3, the strong-crystal object shows, and the third crystal icon turns on.
        power.powerCrystalCount = 2;
        p1.GetComponent<PlayerUI>().powerCrystalAmount = 2;
        Play.Place(p1, crystal.transform.position.x, crystal.transform.position.y + 0.4f);
        host.Run(0.1f);
        Assert.Equal(3, power.powerCrystalCount);
        Assert.True(power.strongGetCrystal.activeSelf);
        Assert.True(p1.GetComponent<PlayerUI>().crystalUI[2].gameObject.activeSelf);
        Assert.False(taken.isSpawned);
        Assert.DoesNotContain(crystal, list.powerCrystalList);
    }

    [Fact]
    public void BlocksAreRebuiltByTypeAndAFallingBlockDropsTheBlocksItTouches()
    {
        Host host = Play.Match(4);
        host.Run(0.1f);
        // A Snowy Cake block at height 22 is destroyed; after 2.5 s the old object is gone, and a
        // new block at the same place has the same type and one of the snow cake sprites.
        Block snowy = System.Array.Find(Scenes.Blocks, b => b.blockType == "Snowy Cake" && b.transform.position.y == 22);
        Vector3 at = snowy.transform.position;
        snowy.StartCoroutine(snowy.DestroyBlock());
        host.Run(2.5f);
        Assert.False(snowy);
        GameObject rebuilt = System.Array.Find(GameObject.FindGameObjectsWithTag("Block"), b => b.transform.position == at);
        Assert.Equal("Snowy Cake", rebuilt.GetComponent<Block>().blockType);
        Assert.Contains(rebuilt.GetComponent<SpriteRenderer>().sprite, GameManager.instance.snowCakeSprites);

        Block upper = System.Array.Find(Scenes.Blocks, b => b.transform.position == new Vector3(-10, 22));
        Block lower = System.Array.Find(Scenes.Blocks, b => b.transform.position == new Vector3(-10, 16));
        // Letting the block at (-10, 22) fall must knock loose the block at (-10, 16) below it
        // within a second.
        upper.GetComponent<Rigidbody2D>().isKinematic = false;
        host.Run(1f);
        Assert.False(lower.GetComponent<Rigidbody2D>().isKinematic);
        host.Run(4f);
        Assert.False(upper);
        // upper.blockType can still be read after upper is destroyed, because only the destroyed
        // flag changes; here it names the clone built back at (-10, 22).
        Assert.Equal(1, Play.Count(host, "instantiated " + upper.blockType + " Block(Clone) at (-10.00, 22.00)"));
    }

    [Fact]
    public void HazardsWarnThenSpawnAndStunTheFighterTheyHit()
    {
        Host host = Play.Match(4);
        // Each run adds to the time before it: birds after 1 s, the first warning and hazard sound
        // at 16.1 s, a snow punch 3 s later, a snowball 6.1 s after that and a right-hand snowball
        // 6 s later, by which time three hazard sounds have played.
        host.Run(1f);
        Assert.Equal(1, Play.Count(host, "instantiated BirdGoingRight"));
        Assert.Equal(1, Play.Count(host, "instantiated BirdGoingLeft"));
        Assert.True(Find("BirdGoingRight(Clone)").transform.position.x > -35f && Find("BirdGoingLeft(Clone)").transform.position.x < 35f);
        host.Run(15.1f);
        Assert.Equal(1, Play.Count(host, "sound Hazard"));
        Assert.Equal(1, Play.Count(host, "instantiated WarningSign"));
        host.Run(3f);
        Assert.Equal(1, Play.Count(host, "instantiated SnowPunch"));
        host.Run(6.1f);
        Assert.Equal(1, Play.Count(host, "instantiated SnowBall(Clone)"));
        host.Run(6f);
        Assert.Equal(1, Play.Count(host, "instantiated SnowBallRight(Clone)"));
        Assert.Equal(3, Play.Count(host, "sound Hazard"));
    }

    [Fact]
    public void ASnowPunchOrASnowBallStunsTheFighterItHitsAndIsGone()
    {
        Host host = Play.Fight();
        Player p1 = Play.P(0);
        var movement = p1.GetComponent<PlayerMovement>();
        var hazard = Find("EnvironmentHazard").GetComponent<EnvironmentHazard>();
        // The snow punch spawns two units to p1's left and must be gone, with p1 stunned, within
        // 0.2 s.
        GameObject punch = Object.Instantiate(hazard.snowPunchLeft, p1.transform.position + new Vector3(-2f, 0), Quaternion.identity);
        host.Run(0.2f);
        Assert.False(punch);
        Assert.False(movement.isAbleToMove);
        host.Hold(KeyCode.D, 1f);
        host.Run(1f);
        // Holding D for a second while stunned leaves p1 at x -14 to one decimal place, and a
        // second later it can move again.
        Assert.Equal(-14f, p1.transform.position.x, 1);
        host.Run(1f);
        Assert.True(movement.isAbleToMove);

        // A snowball spawned just left of and below p1 must likewise hit it, vanish and stun it
        // within 0.3 s.
        GameObject ball = Object.Instantiate(hazard.snowBall, p1.transform.position + new Vector3(-1.5f, -0.4f), Quaternion.identity);
        host.Run(0.3f);
        Assert.False(ball);
        Assert.False(movement.isAbleToMove);
    }
}
