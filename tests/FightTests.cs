/*
 * Drives a four-human match through the Host by holding keys and advancing simulated time, then
 * checks fighter positions, flags, ult values and the host's logged lines. Each test starts from
 * Play.Fight, so the countdown and the round-start armour are already over. Play.Place resets both
 * position and velocity. Later steps within a test build on earlier ones, so the waits between
 * them let attacks, knockback and counters settle before the next check.
 */
using UnityEngine;
using Xunit;

public class FightTests
{
    [Fact]
    public void MovementRunsTurnsJumpsTwiceLandsAndDropsThroughBlocksOnly()
    {
        Host host = Play.Fight();
        Player p1 = Play.P(0);
        var movement = p1.GetComponent<PlayerMovement>();
        // x is the starting point. Holding D for half a second must carry the fighter more than 3
        // units right, and holding A afterwards must turn it to face left, which shows as a yaw of
        // 180 degrees.
        float x = p1.transform.position.x;
        host.Hold(KeyCode.D, 0.5f);
        host.Run(0.5f);
        Assert.True(p1.transform.position.x > x + 3);
        host.Hold(KeyCode.A, 0.3f);
        host.Run(0.3f);
        Assert.False(movement.isFacingRight);
        Assert.Equal(180f, p1.transform.eulerAngles.y, 1);
        x = p1.transform.position.x;
        // The same rightward move is driven through the named input axis instead of a key, so both
        // input paths must turn the fighter back and move it.
        host.Axis("Player1Horizontal", 1f, 0.3f);
        host.Run(0.3f);
        Assert.True(movement.isFacingRight && p1.transform.position.x > x + 1);

        // From y 18, three W presses 0.3 seconds apart must end grounded on the surface at y 24
        // with only two JumpFX lines logged, so one of the three presses produces no jump.
        Play.Place(p1, -6, 18);
        host.Run(0.3f);
        host.Hold(KeyCode.W);
        host.Run(0.3f);
        host.Hold(KeyCode.W);
        host.Run(0.3f);
        host.Hold(KeyCode.W);
        host.Run(2f);
        Assert.Equal(24f, p1.transform.position.y, 0);
        Assert.True(movement.isGrounded);
        Assert.Equal(2, Play.Count(host, "instantiated JumpFX"));

        // Holding S on that surface drops the fighter back down to 18.
        host.Hold(KeyCode.S);
        host.Run(1f);
        Assert.Equal(18f, p1.transform.position.y, 0);

        // A second spot at x 8 repeats the jump and the drop. playerLife still reads 5, so none of
        // these moves costs a life.
        Play.Place(p1, 8f, 18);
        host.Run(0.5f);
        host.Hold(KeyCode.W);
        host.Run(1.5f);
        Assert.Equal(24f, p1.transform.position.y, 0);
        host.Hold(KeyCode.S);
        host.Run(1.5f);
        Assert.Equal(18f, p1.transform.position.y, 0);
        Assert.Equal(5, p1.playerLife);

        // At x -16 the surface at height 24 holds the fighter while S is held, unlike the surfaces
        // above x -6 and x 8, so only some platforms can be dropped through.
        Play.Place(p1, -16, 24);
        host.Run(0.5f);
        host.Hold(KeyCode.S);
        host.Run(1f);
        Assert.Equal(24f, p1.transform.position.y, 0);
    }

    /// <summary>
    /// Puts p1 two units left of p2 at the same height, near enough for the attacks below to reach.
    /// The default y 18 is the height the movement test lands on.
    /// </summary>
    static void SideBySide(Player p1, Player p2, float y = 18)
    {
        Play.Place(p1, -6, y);
        Play.Place(p2, -4, y);
    }

    /// <summary>
    /// Builds a fight with the first two fighters side by side and p1 turned right toward p2, then
    /// lets 0.2 seconds pass before any key is held.
    /// </summary>
    static (Host host, Player p1, Player p2) Facing()
    {
        Host host = Play.Fight();
        SideBySide(Play.P(0), Play.P(1));
        Play.Face(Play.P(0), true);
        host.Run(0.2f);
        return (host, Play.P(0), Play.P(1));
    }

    [Fact]
    public void AttackKnocksAwayOnTheGroundLaunchesInTheAirTurnsBackOnACounterAndCoolsDown()
    {
        var (host, p1, p2) = Facing();
        // F is the attack. One ground hit knocks p2 back and adds 10 to p1's ult. After a second,
        // p2 must be past x -1, more than 3 units from its start at -4.
        host.Hold(KeyCode.F);
        host.Run(0.1f);
        Assert.True(p2.GetComponent<KnockBack>().isKnockBack);
        Assert.Equal(10f, p1.GetComponent<PlayerUI>().currentUltValue);
        host.Run(1f);
        Assert.True(p2.transform.position.x > -1f);
        // Three F presses so far but only two Hit lines, with the last press coming 0.2 seconds
        // after the one before it, which is where the cooldown shows.
        host.Hold(KeyCode.F);
        host.Run(0.2f);
        host.Hold(KeyCode.F);
        host.Run(0.1f);
        Assert.Equal(2, Play.Count(host, "sound Hit"));

        // At y 34 the hit lands in the air. p2 is flagged as attacked in air with an upward speed
        // over 30, and p1's ult climbs from 10 to 25, a gain of 15 rather than 10.
        SideBySide(p1, p2, 34);
        host.Run(0.1f);
        host.Hold(KeyCode.F);
        host.Run(0.05f);
        Assert.True(p2.GetComponent<PlayerMovement>().isAttackedInAir);
        Assert.True(p2.GetComponent<Rigidbody2D>().velocity.y > 30f);
        Assert.Equal(25f, p1.GetComponent<PlayerUI>().currentUltValue);
        host.Run(1f);
        // A second air hit after a one-second wait checks the launch again once the first has worn
        // off.
        SideBySide(p1, p2, 34);
        host.Run(0.1f);
        host.Hold(KeyCode.F);
        host.Run(0.5f);
        Assert.True(p2.GetComponent<PlayerMovement>().isAttackedInAir);

        // Back on the ground, p2 is given 20 ult and holds L. p1's F then knocks p1 itself back,
        // leaves p2 unmoved and logs exactly one CounteredText.
        host.Run(2f);
        SideBySide(p1, p2);
        host.Run(0.5f);
        p2.GetComponent<PlayerUI>().currentUltValue = 20;
        host.Hold(KeyCode.L);
        host.Run(0.1f);
        host.Hold(KeyCode.F);
        host.Run(0.1f);
        Assert.True(p1.GetComponent<KnockBack>().isKnockBack);
        Assert.False(p2.GetComponent<KnockBack>().isKnockBack);
        Assert.Equal(1, Play.Count(host, "instantiated CounteredText"));
    }

    [Fact]
    public void PowerPunchKnocksBackThenLaunchesByCrystalsAndACounterLaunchesTheAttacker()
    {
        var (host, p1, p2) = Facing();
        // G is the power punch. With no crystals it only knocks p2 back.
        host.Hold(KeyCode.G);
        host.Run(0.1f);
        Assert.True(p2.GetComponent<KnockBack>().isKnockBack);

        var power = p1.GetComponent<PlayerPowerAttack>();
        var ui = p1.GetComponent<PlayerUI>();
        // speeds holds p2's expected launch speed per crystal count, indexed by crystals - 1: one
        // crystal gives 30, two give 35 and three give 45.
        float[] speeds = { 30f, 35f, 45f };
        for (int crystals = 1; crystals <= 3; crystals++)
        {
            host.Run(2f);
            SideBySide(p1, p2);
            host.Run(1.5f);
            // The crystal count is set on both the attack and the UI, and UpdateGetCrystal runs
            // before G is held. After two frames at 60 per second, the launch speed is read, both
            // counts must be 0 and all three crystal indicators hidden.
            power.powerCrystalCount = crystals;
            ui.powerCrystalAmount = crystals;
            power.UpdateGetCrystal();
            host.Hold(KeyCode.G);
            host.Run(2f / 60f);
            Assert.Equal(speeds[crystals - 1], p2.GetComponent<Rigidbody2D>().velocity.y, 0);
            Assert.Equal(0, power.powerCrystalCount);
            Assert.Equal(0, ui.powerCrystalAmount);
            Assert.False(power.weakGetCrystal.activeSelf || power.mediumGetCrystal.activeSelf || power.strongGetCrystal.activeSelf);
        }
        host.Run(1.1f);
        SideBySide(p1, p2);
        host.Run(0.3f);
        // Here only the attack's count is set to 2, with no UpdateGetCrystal call, and p2 must
        // still be flagged for the medium power attack.
        power.powerCrystalCount = 2;
        host.Hold(KeyCode.G);
        host.Run(0.5f);
        Assert.True(p2.GetComponent<PlayerMovement>().isMediumPowerAttackActivated);

        host.Run(3f);
        SideBySide(p1, p2);
        host.Run(1.5f);
        // Against an active counter the roles swap: p1 is launched at 40 and flagged for the
        // strong attack, and its two crystals are still spent.
        p2.GetComponent<PlayerUI>().currentUltValue = 20;
        host.Hold(KeyCode.L);
        host.Run(0.1f);
        power.powerCrystalCount = 2;
        host.Hold(KeyCode.G);
        host.Run(2f / 60f);
        Assert.Equal(40f, p1.GetComponent<Rigidbody2D>().velocity.y, 0);
        Assert.True(p1.GetComponent<PlayerMovement>().isStrongPowerAttackActivated);
        Assert.Equal(0, power.powerCrystalCount);
    }

    [Fact]
    public void CounterCostsFiveUltAndLastsTwoSecondsOnlyAboveFive()
    {
        Host host = Play.Fight();
        var ui = Play.P(0).GetComponent<PlayerUI>();
        var counter = Play.P(0).GetComponent<CounterAttack>();
        // With exactly 5 ult, H neither turns the counter on nor takes any ult, so the counter
        // needs more than 5.
        ui.currentUltValue = 5;
        host.Hold(KeyCode.H);
        host.Run(0.1f);
        Assert.False(counter.isCounterOn);
        Assert.Equal(5f, ui.currentUltValue);

        // With 20 ult, the counter turns on and costs 5, leaving 15, and it is off again after 2
        // seconds.
        ui.currentUltValue = 20;
        host.Hold(KeyCode.H);
        host.Run(0.1f);
        Assert.True(counter.isCounterOn);
        Assert.Equal(15f, ui.currentUltValue);
        host.Run(2f);
        Assert.False(counter.isCounterOn);
    }

    [Fact]
    public void UltimateDestroysTheBlocksInRangeButTheOneUnderfootAndSlowsTime()
    {
        Host host = Play.Fight();
        Player p1 = Play.P(0);
        // The fighter stands at x -18 on a block found by a 2-unit downward raycast on the block
        // layer. That block must survive the ultimate.
        Play.Place(p1, -18, 18);
        host.Run(0.5f);
        Block underfoot = Physics2D.Raycast(p1.transform.position, Vector2.down, 2f, 1 << Scenes.BlockLayer).collider.GetComponent<Block>();
        var ui = p1.GetComponent<PlayerUI>();
        // A full ult of 100 allows U. Within 0.05 seconds the camera has left its rest point (0,
        // 20, -10), time runs at 0.15 and the ult is emptied.
        ui.UpdateUltProgress(100f);
        Transform camera = GameObject.FindGameObjectWithTag("MainCamera").transform;
        host.Hold(KeyCode.U);
        host.Run(0.05f);
        Assert.NotEqual(new Vector3(0, 20, -10), camera.position);
        CameraShake.instance.ShakeCamera(0.5f, 0.1f);
        Assert.Equal(0.15f, Time.timeScale, 2);
        Assert.Equal(0f, ui.currentUltValue);
        // Time is still at 0.15 after 1.5 seconds and back to 1 after 2.1, so the slowdown ends
        // between those checks.
        host.Run(1.5f);
        Assert.Equal(0.15f, Time.timeScale, 2);
        host.Run(0.6f);
        Assert.Equal(1f, Time.timeScale);
        // Unity objects test false once destroyed, so these checks read whether each block still
        // exists. Block 1 is gone, block 9 stays and more than five fall in all. Each destroyed
        // block later logs one Block(Clone) line, and the camera returns to rest.
        Assert.True(underfoot);
        Assert.False(Scenes.Blocks[1]);
        Assert.True(Scenes.Blocks[9]);
        int destroyed = System.Array.FindAll(Scenes.Blocks, b => !b).Length;
        Assert.True(destroyed > 5);
        host.Run(2f);
        Assert.Equal(destroyed, Play.Count(host, "Block(Clone)"));
        Assert.Equal(new Vector3(0, 20, -10), camera.position);

        // U right after the first ultimate is refused: the refilled ult stays at 100.
        ui.UpdateUltProgress(100f);
        host.Hold(KeyCode.U);
        host.Run(0.1f);
        Assert.Equal(100f, ui.currentUltValue);
    }

    [Fact]
    public void FallingOrABoundaryCostsOneLifeAndRespawnsWithArmourUntilNoneAreLeft()
    {
        Host host = Play.Fight();
        Player p1 = Play.P(0);
        // A fall far below the stage at (-40, -46) takes a life (5 to 4), hides the fifth health
        // icon, shows the P1 Death and OutLine banners and logs one cheer.
        Play.Place(p1, -40, -46);
        host.Run(0.5f);
        Assert.Equal(4, p1.playerLife);
        Assert.False(p1.GetComponent<PlayerUI>().playerHealth[4].gameObject.activeSelf);
        Assert.True(Play.Banner("P1 Death").activeSelf);
        Assert.True(Play.Banner("OutLine").activeSelf);
        Assert.Equal(1, Play.Count(host, "sound Cheering"));
        // After 2 seconds the fighter is back at (-14, 18) with knock armour on and the death
        // banner gone.
        host.Run(2f);
        Assert.Equal(new Vector3(-14, 18), p1.transform.position);
        Assert.True(p1.isKnockArmourActive);
        Assert.False(Play.Banner("P1 Death").activeSelf);

        // Standing at x 33 on ground height also counts as leaving the stage and costs another
        // life.
        Play.Place(p1, 33, 18);
        host.Run(0.1f);
        Assert.Equal(3, p1.playerLife);

        host.Run(3f);
        // With one life left, a fall deactivates the fighter instead of respawning it.
        p1.playerLife = 1;
        Play.Place(p1, -40, -46);
        host.Run(0.1f);
        Assert.False(p1.gameObject.activeSelf);
    }
}
