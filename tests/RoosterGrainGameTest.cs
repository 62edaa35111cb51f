/*
 * On each of two levels it drops grain on a miss first: the puddle, which must leave water
 * sparkles, then the wall. Each miss must give a bad sound, a new grain and the same level object.
 * A drop on the rooster must then give a good sound.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RoosterGrainGameTest
{
    /// <summary>
    /// The x of the first collider with that tag.
    /// </summary>
    static float X(string tag) => Play.All<Collider2D>().First(c => c.tag == tag).transform.position.x;

    static void Drop(Play play, float x)
    {
        // Aims at (x, 0), waits 2 s, clicks there and waits 1.5 s for the fall.
        var at = x.ToString(System.Globalization.CultureInfo.InvariantCulture) + " 0";
        play.Do("point " + at).Wait(2).Do("click " + at).Wait(1.5f);
    }

    [Fact]
    public void APuddleOrTheWallLosesTheGrainAndTheRoosterEatsItEachLevel()
    {
        var play = new Play("RoosterGrainGame");
        foreach (var (miss, sparkles) in new[] { ("puddle", "sparkles_water"), ("destroyer_wall", null) })
        {
            var level = Play.One<RoosterLevel>();
            play.Since();
            Drop(play, X(miss));
            Assert.Contains("sound: bad", play.Since());
            if (sparkles != null) Assert.Contains(Play.All<Transform>(), t => t.name == sparkles + "(Clone)");
            Assert.Contains("Spawning grain!", play.Wait(1.5f).Since());
            Assert.Same(level, Play.One<RoosterLevel>());
            Drop(play, X("rooster"));
            Assert.Contains("sound: good", play.Wait(3).Since());
        }
        play.Ended();
    }
}
