/*
 * Drives the player through the example scene: skating and steering with the mouse, hits with and
 * without a spare life, coins, the pusher and RotationControl zones, which spider is shown, and
 * reviving.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : SceneTest
{
    /// <summary>
    /// The Animation on the spider that UserData marks as chosen, index 1 in this scene.
    /// </summary>
    Animation Animation() => s.player.spiders[s.user.spider_choosen].GetComponent<Animation>();

    [Fact]
    public void Spider_skates_forward_and_holding_right_turns_rolls_and_leans_it_right_ever_faster()
    {
        Run(1f);
        // The third argument of these Assert.Equal calls is the number of decimal places compared.
        Assert.Equal(10f, s.player.transform.position.z, 1);
        Assert.Equal(0f, s.player.transform.position.x, 3);
        Assert.Equal("idle", Animation().playing);

        ExampleScene.Press(900f);
        Run(0.5f);
        // Degrees turned from the starting heading of 180 in the first half second; the second
        // half second must turn more than this.
        float first_turn = s.player.transform.eulerAngles.y - 180f;
        Run(0.5f);
        Vector3 at = s.player.transform.position;
        Assert.True(s.player.transform.eulerAngles.y - 180f - first_turn > first_turn && first_turn > 0f);
        Assert.True(at.x > 0f && at.y > 0f);
        // The expected roll falls by 5 degrees for each unit moved right, counted from 360, so at
        // x = 2 it is 350.
        Assert.Equal(360f - at.x * 5f, s.player.transform.localEulerAngles.z, 0);
        Assert.Equal("lean_right", Animation().playing);
        Assert.True(s.player.water_effect[1].particleCount > 0 && s.player.water_effect[2].particleCount == 0);
    }

    [Fact]
    public void A_hit_with_a_life_left_costs_it_and_shields_one_second_then_a_hit_kills_and_game_over_follows()
    {
        GameObject rock = Contact("deathtrigger");
        Run(Step);
        // Two touches of the same obstacle with no frame between: per the asserts, the first costs
        // the one life and the second meets the shield without ending the game.
        s.Touch("OnTriggerEnter", rock);
        s.Touch("OnTriggerEnter", rock);
        Assert.Equal(0, s.player.lifes);
        Assert.True(s.player.invinsible);
        Assert.False(s.game.gameOver);

        // 21 frames, just past the one second of shielding.
        Run(1.05f);
        Assert.False(s.player.invinsible);
        s.Touch("OnTriggerEnter", rock);
        Assert.True(s.game.gameOver);
        Assert.Equal(new[] { "invinsibleSound", "gameOverSound" }, Played());
        // The switch to intro music is expected between 0.5 and 0.6 s after the fatal hit, not at
        // once.
        Run(0.5f);
        Assert.Equal("fail", Animation().playing);
        Assert.Equal("gameplay", s.music.curMusic);
        Run(0.1f);
        Assert.Equal("intro", s.music.curMusic);
    }

    [Fact]
    public void Deathtrigger2_kills_through_lives_and_shield()
    {
        Run(Step);
        s.Touch("OnTriggerEnter", Contact("deathtrigger"));
        s.Touch("OnTriggerEnter", Contact("deathtrigger2"));
        Assert.True(s.game.gameOver);
    }

    [Fact]
    public void A_coin_is_collected_with_sound_effect_and_animation_but_not_while_invincible()
    {
        GameObject coin = Contact("coin");
        Run(Step);
        s.Touch("OnTriggerEnter", coin);
        Assert.Equal(1, s.user.coins);
        // Null because the collected coin was the only active one; the tile's own coins are
        // inactive.
        Assert.Null(GameObject.FindGameObjectWithTag("coin"));
        // The CoinEffect made in Build, plus one more from collecting.
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("CoinEffect").Length);
        Assert.Equal("coin", Animation().playing);
        Assert.StartsWith("coin", Played()[0]);

        s.Touch("OnTriggerEnter", Contact("deathtrigger"));
        // While the shield from the hit is up, a coin is neither counted nor removed.
        s.Touch("OnTriggerEnter", Contact("coin"));
        Assert.Equal(1, s.user.coins);
        Assert.NotNull(GameObject.FindGameObjectWithTag("coin"));
    }

    [Fact]
    public void Pusher_pushes_sideways_until_exit_and_RotationControl_sets_the_roll_target_until_exit()
    {
        Run(Step);
        s.Touch("OnTriggerStay", s.pusher);
        Run(0.5f);
        float pushed = s.player.transform.position.x;
        Assert.True(pushed < -1f);
        s.Touch("OnTriggerExit", s.pusher);
        Run(0.5f);
        Assert.Equal(pushed, s.player.transform.position.x, 2);

        s.Touch("OnTriggerStay", s.rotation_zone);
        Assert.Equal(15f, s.player.target_z_rto);
        s.Touch("OnTriggerExit", s.rotation_zone);
        Assert.Equal(0f, s.player.target_z_rto);
    }

    [Fact]
    public void Only_the_chosen_spider_is_active()
    {
        Run(Step);
        Assert.Equal(new[] { false, true, false }, System.Array.ConvertAll(s.player.spiders, g => g.activeSelf));
    }

    [Fact]
    public void Revive_brings_the_dead_spider_to_the_nearest_respawn_facing_180_shielded_and_alive()
    {
        // With the Build respawn at the origin, this makes three; the revive is expected at the
        // one at z 30.
        ExampleScene.Thing("Far respawn", "respawn", null, 0, 0, 500f);
        ExampleScene.Thing("Near respawn", "respawn", null, 1f, 0, 30f);
        Run(2f);
        s.Touch("OnTriggerEnter", Contact("deathtrigger2"));
        // Turning the player to 90 first shows that revive itself sets the heading back to 180.
        s.player.transform.eulerAngles = new Vector3(0, 90f, 0);
        s.player.revive_spider();
        Assert.Equal(new Vector3(1f, 0, 30f), s.player.transform.position);
        Assert.Equal(180f, s.player.transform.eulerAngles.y, 3);
        Assert.True(s.player.invinsible);
        Run(1f);
        Assert.Equal("gameplay", s.music.curMusic);
    }
}
