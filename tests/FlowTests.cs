/*
 * Walks through the menu, the selection screen and a match via the Host, checking the loaded
 * scene, the visible banners and what PlayerPrefs holds. Every test builds a fresh Host from the
 * Menu scene. Play.Match skips selection by storing the human count and loading Game directly.
 */
using UnityEngine;
using Xunit;

public class FlowTests
{
    [Fact]
    public void MenuButtonsLoadTheirScenesResetTheTimeScaleAndExitQuits()
    {
        // timeScale is set to 0.2 both before and after the Host is built, so reading 1 after 0.1
        // seconds shows that running the menu resets it.
        Time.timeScale = 0.2f;
        var host = new Host("Menu");
        Time.timeScale = 0.2f;
        host.Run(0.1f);
        Assert.Equal(1f, Time.timeScale);

        // Play, Tutorial and Exit each get a new Host because a click leaves the menu. Exit is
        // given a full second before Quit is checked.
        host.Click("Play");
        host.Run(0.1f);
        Assert.Equal("Selection", Engine.SceneName);

        host = new Host("Menu");
        host.Click("Tutorial");
        host.Run(0.1f);
        Assert.Equal("Tutorial", Engine.SceneName);

        host = new Host("Menu");
        host.Click("Exit");
        host.Run(1f);
        Assert.True(host.Quit);
    }

    [Fact]
    public void SelectionJoinsSlotsStoresTheCountAndStartsTheMatch()
    {
        var host = new Host("Menu");
        host.Click("Play");
        host.Run(0.5f);
        // A joins one slot and the Add button joins another, giving two players. Slot 2 shows
        // Active and Idle, slot 3 stays Inactive, NumOfPlayers is stored as 2, and no timer runs
        // yet.
        host.Hold(KeyCode.A);
        host.Run(0.5f);
        Input.PressButton("Add");
        host.Run(0.5f);
        Assert.True(Play.Banner("P2 Active").activeSelf && Play.Banner("P2 Idle").activeSelf);
        Assert.False(Play.Banner("P2 Inactive").activeSelf);
        Assert.True(Play.Banner("P3 Inactive").activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("NumOfPlayers"));
        Assert.False(Play.Banner("Timer").activeSelf);

        // R readies only the joined slots. Once both are ready the timer appears, and within 3
        // seconds the Game scene loads.
        host.Hold(KeyCode.R);
        host.Run(0.5f);
        Assert.True(Play.Banner("P1 Ready").activeSelf && Play.Banner("P2 Ready").activeSelf);
        Assert.False(Play.Banner("P3 Ready").activeSelf);
        Assert.True(Play.Banner("Timer").activeSelf);
        host.Run(3f);
        Assert.Equal("Game", Engine.SceneName);
    }

    [Fact]
    public void FourJoinsStartTheTimerAndBackReturnsToTheMenu()
    {
        var host = new Host("Menu");
        host.Click("Play");
        host.Run(0.5f);
        // Four A presses fill all four slots, which starts the timer and readies slot 4 without R.
        // Q then returns to the Menu.
        for (int i = 0; i < 4; i++)
        {
            host.Hold(KeyCode.A);
            host.Run(0.2f);
        }
        Assert.True(Play.Banner("Timer").activeSelf && Play.Banner("P4 Ready").activeSelf);

        host.Hold(KeyCode.Q);
        host.Run(0.1f);
        Assert.Equal("Menu", Engine.SceneName);
    }

    [Fact]
    public void MatchSetupTurnsOffTheReplacedComputerPlayersNamesPadsAndStartsMusic()
    {
        // With 2 humans, fighters 0 and 1 have their computer-control object off while 2 and 3
        // keep it on. Every fighter's movement and counter read the pad named Player1 to Player4
        // by slot, and background music is logged once.
        Host host = Play.Match(2);
        host.Run(0.1f);
        Assert.False(Play.P(0).aiGO.activeSelf);
        Assert.False(Play.P(1).aiGO.activeSelf);
        Assert.True(Play.P(2).aiGO.activeSelf);
        Assert.True(Play.P(3).aiGO.activeSelf);
        for (int i = 0; i < 4; i++)
        {
            Assert.Equal("Player" + (i + 1), Play.P(i).GetComponent<PlayerMovement>().gamePadName);
            Assert.Equal("Player" + (i + 1), Play.P(i).GetComponent<CounterAttack>().gamePadName);
        }
        Assert.Equal(1, Play.Count(host, "sound BackGround"));
    }

    [Fact]
    public void RoundCountsDownPlaysUntilOneFighterIsLeftAndFocusesTheWinner()
    {
        Host host = Play.Match(4);
        // Fighter 0, placed at x -10, is put back at x -14 during the countdown. It is hidden at
        // 3, shown but frozen at 1, and free to move a second after Go.
        Play.Place(Play.P(0), -10, 18);
        host.Run(0.5f);
        Assert.True(Play.Banner("CountDown3").activeSelf);
        Assert.False(Play.P(0).GetComponent<SpriteRenderer>().enabled);
        host.Run(2f);
        Assert.True(Play.Banner("CountDown1").activeSelf);
        Assert.True(Play.P(0).GetComponent<SpriteRenderer>().enabled);
        Assert.False(Play.P(0).GetComponent<PlayerMovement>().isAbleToMove);
        Assert.Equal(-14f, Play.P(0).transform.position.x, 2);
        host.Run(1f);
        Assert.True(Play.Banner("Go").activeSelf);
        host.Run(1f);
        Assert.True(Play.P(0).GetComponent<PlayerMovement>().isAbleToMove);

        // Giving three fighters one life and calling TakeDamage leaves fighter 0 alone, which ends
        // the round. Then come the finish banner and one GameOver line, then the winner banner
        // with the winner made static and the camera on its x, and the Menu after 6 more seconds.
        for (int i = 1; i < 4; i++)
        {
            Play.P(i).playerLife = 1;
            Play.P(i).TakeDamage();
        }
        host.Run(0.5f);
        Assert.True(Play.Banner("RoundFinish").activeSelf);
        Assert.Equal(1, Play.Count(host, "sound GameOver"));
        host.Run(3f);
        Assert.True(Play.Banner("RoundWinner").activeSelf);
        Assert.Equal(RigidbodyType2D.Static, Play.P(0).GetComponent<Rigidbody2D>().bodyType);
        Vector3 camera = GameObject.FindGameObjectWithTag("MainCamera").transform.position;
        Assert.Equal(Play.P(0).transform.position.x, camera.x, 2);
        host.Run(6f);
        Assert.Equal("Menu", Engine.SceneName);
    }
}
