/*
 * Scene tests for the spawner cover tiles, nails and obstacles over time, the heading's turn and
 * its clamp, and the coin slots and spider level chosen from distance bands. Several tests
 * override spawner timing fields first so that results land at fixed times.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TrackTests : SceneTest
{
    /// <summary>
    /// The first Track-tagged object found is dropped, and only the rest are counted.
    /// </summary>
    static GameObject[] Tiles() => GameObject.FindGameObjectsWithTag("Track").Skip(1).ToArray();

    /// <summary>
    /// Inactive children are searched too, so activeSelf can be read on a hidden variant.
    /// </summary>
    static bool Active(GameObject tile, string child) =>
        tile.transform.GetComponentsInChildren(typeof(Transform), true).First(c => c.name == child).gameObject.activeSelf;

    [Fact]
    public void Spawner_drops_tiles_in_turns_with_nails_and_obstacles_only_past_20_units()
    {
        s.spawner.change_tunnel_piece = 1f;
        s.spawner.obstacle_delay = 0.5f;
        // With a tile every second, 2.5 seconds give two tiles and two nails, but no obstacle yet.
        Run(2.5f);
        Assert.Equal(2, Tiles().Length);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Nail").Length);
        Assert.Empty(GameObject.FindGameObjectsWithTag("deathtrigger"));
        Assert.True(s.spawner.transform.position.z > s.player.transform.position.z && s.player.transform.position.z > 20f);

        Run(2f);
        Assert.Single(GameObject.FindGameObjectsWithTag("deathtrigger"));
        Assert.Equal(new[] { true, false, true, false }, Tiles().Select(t => Active(t, "Tile2")));
        Assert.All(Tiles(), t => Assert.NotEqual(Active(t, "Tile1"), Active(t, "Tile2")));

        s.player.transform.position = new Vector3(0, 0, -40f);
        Run(Step);
        Assert.Equal(s.game.game_speed - 2f, s.spawner.speed);
    }

    [Fact]
    public void Heading_turns_the_way_the_player_does_within_max_path_curve_and_tiles_follow_it()
    {
        // A single change with both turn-speed bounds at -10 fixes the turn speed, and the
        // 1000-second delay then blocks further changes.
        s.spawner.change_delay = Step;
        s.spawner.min_turn_speed = s.spawner.max_turn_speed = -10f;
        Run(Step);
        s.spawner.change_delay = 1000f;
        Run(Step);

        float start = s.spawner.current_Rotation.y;
        s.spawner.direction_taken = "right";
        Run(1f);
        Assert.Equal(start + 10f, s.spawner.current_Rotation.y, 3);

        s.spawner.direction_taken = "left";
        Run(6f);
        Assert.Equal(-s.spawner.max_path_curve, s.spawner.current_Rotation.y);
        // eulerAngles reads 0 to 360, so the clamped negative heading shows as 360 minus
        // max_path_curve.
        Assert.Equal(360f - s.spawner.max_path_curve, Tiles().Last().transform.eulerAngles.y, 2);
    }

    [Theory]
    [InlineData(100f, 0, 3)]
    [InlineData(160f, 2, 4)]
    [InlineData(210f, 0, 3)]
    [InlineData(800f, 7, 13)]
    public void Coin_bands_widen_the_coin_slots_and_lift_the_spider_to_their_minimum(float distance, int level, int last_coin)
    {
        Run(Step);
        s.game.distance = distance;
        GameObject tile = Object.Instantiate(s.tile, new Vector3(), Quaternion.identity);
        for (int i = 0; i < 40; i++)
        {
            s.spawner.gameObject.SendMessage("spawn_coin", tile);
        }
        // At distance 160 this gives level 2, 200 particles and slots up to 4. Distances 100 and
        // 210 stay at level 0 with slots up to 3.
        Assert.Equal(new[] { 0, level, 0 }, s.user.spiders_level);
        Assert.Equal(100 * level, s.player.lvl_up_effect.particleCount);
        // Only active slots count, and each slot number is parsed after the first four characters
        // of its name.
        int[] coins = tile.transform.GetComponentsInChildren(typeof(Transform), false)
            .Where(c => c.tag == "coin").Select(c => int.Parse(c.name.Substring(4))).ToArray();
        Assert.Equal(last_coin, coins.Max());
    }
}
