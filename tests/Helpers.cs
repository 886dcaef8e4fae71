using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game through the host, as the README's start command does.</summary>
static class Play
{
    public static Host Match(int humans)
    {
        var host = new Host("Menu");
        PlayerPrefs.SetInt("NumOfPlayers", humans);
        Engine.LoadScene("Game");
        return host;
    }

    /// <summary>Four humans, past the countdown and the armour that the round start gives.</summary>
    public static Host Fight()
    {
        Host host = Match(4);
        host.Run(7.2f);
        return host;
    }

    public static Player P(int index) => Scenes.Fighters[index];

    public static GameObject Banner(string name) => Scenes.Banners.Find(b => b.name == name);

    public static void Place(Component fighter, float x, float y)
    {
        fighter.transform.position = new Vector3(x, y);
        fighter.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }

    public static void Face(Component fighter, bool right)
    {
        var movement = fighter.GetComponent<PlayerMovement>();
        if (movement.isFacingRight != right) movement.Turn();
    }

    public static int Count(Host host, string text) => host.Lines.FindAll(l => l.Contains(text)).Count;
}
