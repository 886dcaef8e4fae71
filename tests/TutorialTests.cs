/*
 * Runs the tutorial, entered from the Menu with zero humans stored, and checks how its fighter and
 * training dummy respawn, how the ult bar fills and where the dummy goes after each fall.
 */
using UnityEngine;
using Xunit;

public class TutorialTests
{
    static Host Tutorial()
    {
        var host = new Host("Menu");
        PlayerPrefs.SetInt("NumOfPlayers", 0);
        host.Click("Tutorial");
        host.Run(0.2f);
        return host;
    }

    [Fact]
    public void FighterRespawnsOnAFallLosingHealthAndTheMenuReturnsAtNone()
    {
        Host host = Tutorial();
        Player fighter = Play.P(0);
        Assert.False(fighter.aiGO.activeSelf);
        Assert.False(Play.P(1).aiGO.activeSelf);
        var ui = fighter.GetComponent<PlayerUI>();
        // A fall at (33, -16) returns the fighter to (0, 2) and costs one health. At one health,
        // the same fall returns to the Menu.
        Play.Place(fighter, 33, -16);
        host.Run(0.1f);
        Assert.Equal(new Vector3(0, 2), fighter.transform.position);
        Assert.Equal(4, ui.health);
        Assert.False(ui.playerHealth[4].gameObject.activeSelf);

        ui.health = 1;
        Play.Place(fighter, 33, -16);
        host.Run(0.1f);
        Assert.Equal("Menu", Engine.SceneName);
    }

    [Fact]
    public void UltFillsOncePastTheEnd()
    {
        Host host = Tutorial();
        var ui = Play.P(0).GetComponent<PlayerUI>();
        // Reaching x 232 fills the ult to 100 and shows its first particle. After ResetUltBar it
        // stays at 0, so it fills only once.
        Play.Place(Play.P(0), 232, 2);
        host.Run(0.1f);
        Assert.Equal(100f, ui.currentUltValue);
        Assert.True(ui.ultParticles[0].activeSelf);
        ui.ResetUltBar();
        host.Run(0.5f);
        Assert.Equal(0f, ui.currentUltValue);
    }

    [Fact]
    public void DummyMovesToItsNextFallPointOnEachFallAndPatrolsButCannotMoveItself()
    {
        Host host = Tutorial();
        Player dummy = Play.P(1);
        var movement = dummy.GetComponent<PlayerMovement>();
        // Setting moveRightAI to 1 does not move the dummy: it stays at x 26 and cannot move
        // itself.
        movement.moveRightAI = 1f;
        host.Run(0.5f);
        Assert.False(movement.isAbleToMove);
        Assert.Equal(26f, dummy.transform.position.x, 2);

        // Each fall moves the dummy on to the next point, 60 then 130 then 200. It patrols right
        // past 64 and past 134 but stays at 200 after the last fall.
        Play.Place(dummy, 33, -5);
        host.Run(0.1f);
        Assert.Equal(60f, dummy.transform.position.x, 0);
        host.Run(2f);
        Assert.True(dummy.transform.position.x > 64f);

        Play.Place(dummy, 99, -5);
        host.Run(0.1f);
        Assert.Equal(130f, dummy.transform.position.x, 0);
        host.Run(2f);
        Assert.True(dummy.transform.position.x > 134f);

        Play.Place(dummy, 159, -5);
        host.Run(0.1f);
        Assert.Equal(200f, dummy.transform.position.x, 0);
        host.Run(1f);
        Assert.Equal(200f, dummy.transform.position.x, 0);

        // In a fresh tutorial, the player reaching x 141 sends the dummy to 60.
        host = Tutorial();
        Play.Place(Play.P(0), 141, 2);
        host.Run(0.1f);
        Assert.Equal(60f, Play.P(1).transform.position.x, 0);
    }
}
