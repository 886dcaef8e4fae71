/*
 * Tests that drive whole matches through the Play helpers and a Host that moves time forward, and
 * check what the computer-controlled fighters do: choosing targets, walking and jumping, punching,
 * using power-ups and finding crystals. Each test starts a fresh match with Play.Match, runs it
 * for set amounts of seconds with host.Run, and in between moves fighters with Play.Place, freezes
 * them by making their bodies Static, or switches them off. Results are read from the fighters' AI
 * components or counted in the host's log lines through Play.Count.
 */
using UnityEngine;
using Xunit;

public class AITests
{
    /// <summary>
    /// Reads the CharacterAI kept on the aiGO object of the fighter at this index; the loops below
    /// use the indexes 0 to 3.
    /// </summary>
    static CharacterAI Brain(int index) => Play.P(index).aiGO.GetComponent<CharacterAI>();

    [Fact]
    public void ComputerPlayerKeepsToItsSafePointThenPicksActiveRivalsAndTheLastOne()
    {
        Host host = Play.Match(0);
        host.Run(1f);
        // One second into the match every bot is still aimed at its own safe point.
        for (int i = 0; i < 4; i++) Assert.Equal(Brain(i).safePoint, Brain(i).target);

        host.Run(7f);
        // Restarting RecentlySpawn after eight seconds sends bot 0 back to its safe point within
        // 0.1 s.
        Brain(0).StartCoroutine(Brain(0).RecentlySpawn());
        host.Run(0.1f);
        Assert.Equal(Brain(0).safePoint, Brain(0).target);
        host.Run(7f);
        var picked = new System.Collections.Generic.HashSet<Transform>();
        for (int frame = 0; frame < 240; frame++)
        {
            host.Run(1f / 60f);
            for (int i = 0; i < 4; i++)
            {
                // A bot never takes its own fighter as a target; the non-safe targets seen over
                // 240 frames (four seconds at 60 fps) must add up to at least three different
                // fighters.
                Assert.NotEqual(Play.P(i).transform, Brain(i).target);
                if (Brain(i).target != Brain(i).safePoint) picked.Add(Brain(i).target);
            }
        }
        Assert.True(picked.Count >= 3);

        // The fighters are frozen in a row at height 18, with fighter 0 at x 40, far from the
        // other three at -10, 0 and 10, and none of those may target it for the next six seconds.
        float[] xs = { 40, -10, 0, 10 };
        for (int i = 0; i < 4; i++)
        {
            Play.P(i).GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
            Play.Place(Play.P(i), xs[i], 18);
        }
        host.Run(2.1f);
        for (int frame = 0; frame < 360; frame++)
        {
            host.Run(1f / 60f);
            for (int i = 1; i < 4; i++) Assert.NotEqual(Play.P(0).transform, Brain(i).target);
        }
        for (int i = 0; i < 4; i++) Play.P(i).GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        Play.Place(Play.P(0), -14, 18);

        // Once fighters 2 and 3 are switched off, fighter 1 must be the only non-safe target that
        // bot 0 picks in six seconds; Assert.Single also returns that one entry.
        Play.P(2).gameObject.SetActive(false);
        Play.P(3).gameObject.SetActive(false);
        host.Run(4.1f);
        picked.Clear();
        for (int frame = 0; frame < 360; frame++)
        {
            host.Run(1f / 60f);
            if (Brain(0).target != Brain(0).safePoint) picked.Add(Brain(0).target);
        }
        Assert.Equal(Play.P(1).transform, Assert.Single(picked));

        // With no active rival left and fighter 0 frozen, forty seconds must pass without any host
        // line that contains "error".
        Play.P(1).gameObject.SetActive(false);
        Play.P(0).GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        host.Run(40f);
        Assert.DoesNotContain(host.Lines, l => l.Contains("error"));
    }

    [Fact]
    public void ComputerPlayerWalksTowardItsTargetAndJumpsUpToIt()
    {
        Host host = Play.Match(3);
        host.Run(8f);
        Player bot = Play.P(3);
        // The three other fighters stand to the left, at x -18, -14 and -10, and the bot stands at
        // 14, so after 1.5 s it must be facing left and have walked past x 12.
        foreach (int i in new[] { 0, 1, 2 }) Play.Place(Play.P(i), -18 + 4 * i, 18);
        Play.Place(bot, 14, 18);
        host.Run(1.5f);
        Assert.False(bot.GetComponent<PlayerMovement>().isFacingRight);
        Assert.True(bot.transform.position.x < 12f);

        Play.P(1).gameObject.SetActive(false);
        Play.P(2).gameObject.SetActive(false);
        bool forwardJumped = false;
        for (int frame = 0; frame < 360; frame++)
        {
            host.Run(1f / 60f);
            // The flag is combined with OR on every frame, so a forward jump at any point in the
            // six seconds is enough.
            forwardJumped |= bot.aiGO.GetComponentInChildren<JumpAI>().isForwardJumping;
        }
        Assert.True(forwardJumped);
        var jumper = bot.aiGO.GetComponentInChildren<JumpAI>();
        var movement = bot.GetComponent<PlayerMovement>();
        // Stopping the jump routines and clearing every jump flag makes the next check start from
        // a known state, whatever the last loop left running.
        jumper.StopAllCoroutines();
        jumper.isJumpAIActive = jumper.isForwardJumpAIActive = jumper.isForwardJumping = movement.jumpAI = false;
        Play.Place(bot, 0, 31);
        host.Run(0.3f);
        // The bot is lifted to y 100 and a left forward jump is started, and 1.6 s later
        // movement.jumpAI must be clear again.
        Play.Place(bot, 0, 100);
        jumper.StartCoroutine(jumper.ForwardJumpLeft());
        host.Run(1.6f);
        Assert.False(movement.jumpAI);
        // Fighter 0 is frozen twelve units above the bot, so the count of JumpFX lines must grow
        // within a second as the bot jumps up toward it.
        Play.Place(Play.P(0), 2, 30);
        Play.P(0).GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        Play.Place(bot, 2, 18);
        int jumps = Play.Count(host, "instantiated JumpFX");
        host.Run(1f);
        Assert.True(Play.Count(host, "instantiated JumpFX") > jumps);
    }

    [Fact]
    public void ComputerPlayerPowerPunchesAFighterInRange()
    {
        Host host = Play.Match(3);
        host.Run(7.2f);
        Player bot = Play.P(3), target = Play.P(0);
        // The bot stands two units to the left of its target and faces it, so within 0.2 s a hit
        // sound is expected and the target is knocked back or pushed past x -3.
        Play.Place(bot, -6, 30);
        Play.Place(target, -4, 30);
        Play.Face(bot, true);
        host.Run(0.2f);
        Assert.True(Play.Count(host, "sound Hit") > 0);
        Assert.True(target.GetComponent<KnockBack>().isKnockBack || target.transform.position.x > -3f);
    }

    [Fact]
    public void ComputerPlayerUsesAPickedUpPowerUpAndSetsTraps()
    {
        Host host = Play.Match(3);
        host.Run(8f);
        Player bot = Play.P(3);
        Play.Place(bot, 10, 18);
        host.Run(3.2f);
        // Some block must be trapped and tinted yellow after the bot spends 3.2 s standing at x
        // 10.
        Assert.Contains(GameObject.FindGameObjectsWithTag("Block"), b => b.GetComponent<Block>().isTrapActivated && b.GetComponent<SpriteRenderer>().color == Color.yellow);

        // Power-up 2 is spawned right on the bot, which picks it up as KnockArmour, uses it within
        // 1.2 s and is left with no active power-up.
        Object.Instantiate(GameManager.instance.powerUps[2], bot.transform.position, Quaternion.identity);
        host.Run(0.1f);
        Assert.Equal("KnockArmour", bot.powerUpName);
        host.Run(1.2f);
        Assert.True(bot.isKnockArmourActive);
        Assert.Null(bot.GetComponent<UsePowerUp>().active);

        Block[] blocks = System.Array.ConvertAll(GameObject.FindGameObjectsWithTag("Block"), b => b.GetComponent<Block>());
        // With every block flagged as holding a power-up, the bot keeps the CrumbyFloor it picks
        // up; once the flags are cleared, it must put it on some block within a second.
        foreach (Block block in blocks) block.isPowerUpOn = true;
        Object.Instantiate(GameManager.instance.powerUps[0], bot.transform.position, Quaternion.identity);
        host.Run(1.5f);
        Assert.Equal("CrumbyFloor", bot.powerUpName);
        foreach (Block block in blocks) block.isPowerUpOn = false;
        host.Run(1f);
        Assert.Contains(blocks, b => b.isPowerUpOn);
    }

    [Fact]
    public void FindPowerCrystalReturnsACrystalInTheSceneOrNullWhenThereWasNone()
    {
        Host host = Play.Match(3);
        host.Run(0.5f);
        var finder = Play.P(3).aiGO.GetComponentInChildren<FindPowerCrystalAI>();
        // No crystal exists 0.5 s into the match, so the finder gives null; three seconds later it
        // must give a transform tagged PowerCrystal.
        Assert.Null(finder.GetCrystalPosition());
        host.Run(3f);
        Transform crystal = finder.GetCrystalPosition();
        Assert.Equal("PowerCrystal", crystal.tag);
    }
}
