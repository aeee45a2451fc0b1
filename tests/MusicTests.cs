/*
 * Checks the MusicManager inside the full example scene: the crossfade between intro and gameplay
 * music, the mapping of sound keys to clips on the effects source, and the two mute switches.
 */
using System.Linq;
using Xunit;

public class MusicTests : SceneTest
{
    [Fact]
    public void Crossfade_goes_to_gameplay_at_start_and_back_to_intro_on_game_over()
    {
        // Six seconds are 120 frames, which the test expects to be long enough for the fade to
        // settle at exactly 0 and 1.
        Run(6f);
        Assert.Equal("gameplay", s.music.curMusic);
        Assert.Equal(0f, s.music.mainAudioSource.volume);
        Assert.Equal(1f, s.music.gameAudioSource.volume);

        s.game.game_over();
        Run(6f);
        Assert.Equal(1f, s.music.mainAudioSource.volume);
        Assert.Equal(0f, s.music.gameAudioSource.volume);
    }

    [Fact]
    public void Play_sound_plays_each_key_on_the_general_source_and_nothing_for_an_unknown_key()
    {
        // One frame first, so each behaviour's Awake and Start have run before play_sound is
        // called.
        Run(Step);
        s.music.play_sound("threadThrow");
        s.music.play_sound("no such sound");
        Assert.Equal(new[] { "threadThrowSound" }, Played());

        for (int i = 0; i < 30; i++)
        {
            s.music.play_sound("coin");
        }
        // Thirty coin plays are expected to reach all three coin clips; Distinct and OrderBy
        // compare only the set of names, with threadThrowSound coming from the first call.
        Assert.Equal(new[] { "coin1Sound", "coin2Sound", "coin3Sound", "threadThrowSound" }, Played().Distinct().OrderBy(n => n));
    }

    [Fact]
    public void Mute_switches_toggle_the_effects_source_or_both_music_sources()
    {
        Run(Step);
        s.music.MuteSoundsSwitch();
        Assert.True(s.music.generalAudioSource.mute);
        Assert.False(s.music.mainAudioSource.mute || s.music.gameAudioSource.mute);

        s.music.MuteMusicSwitch();
        Assert.True(s.music.mainAudioSource.mute && s.music.gameAudioSource.mute);

        s.music.MuteSoundsSwitch();
        s.music.MuteMusicSwitch();
        Assert.False(s.music.generalAudioSource.mute || s.music.mainAudioSource.mute || s.music.gameAudioSource.mute);
    }
}
