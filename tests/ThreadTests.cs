/*
 * Scene tests for the thread. Each test runs the scene, drives input through ExampleScene presses
 * and releases, then checks the nails' string state, their LineRenderers and the control fields.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ThreadTests : SceneTest
{
    [Fact]
    public void Holding_a_half_throws_to_the_closest_nail_on_that_side_and_crossing_or_letting_go_releases()
    {
        Run(4.2f);
        // The target is picked before any press, so it cannot depend on a throw. Exactly two
        // right-side nails are expected by now.
        NailScript[] rights = GameObject.FindGameObjectsWithTag("Nail").Select(n => n.GetComponent<NailScript>()).Where(n => n.direction == "right").ToArray();
        NailScript closest = rights.OrderBy(n => Vector3.Distance(n.transform.position, s.player.transform.position)).First();
        Assert.Equal(2, rights.Length);

        ExampleScene.Press(900f);
        Run(Step);
        Assert.Equal(-1f, s.control.turn_input);
        Assert.Equal("right", s.player.direction);
        // Only the nail nearest the player gets a string, not every right nail.
        Assert.Equal(new[] { closest }, rights.Where(n => n.string_active));

        // Crossing takes two steps. The first retracts the thread (turn_input 0, direction "none")
        // and the second throws to the left.
        ExampleScene.Press(100f);
        Run(Step);
        Assert.Equal(0f, s.control.turn_input);
        Assert.Equal("none", s.player.direction);
        Run(Step);
        Assert.Equal(1f, s.control.turn_input);
        Assert.Equal("left", s.player.direction);

        ExampleScene.Release();
        Run(Step);
        Assert.False(s.control.assigned);
        Assert.Equal(0f, s.control.turn_input);
        // Each throw is paired with a retract: one for crossing sides and one for letting go.
        Assert.Equal(new[] { "threadThrowSound", "threadRetractSound", "threadThrowSound", "threadRetractSound" }, Played());
    }

    [Fact]
    public void Nail_line_follows_nail_and_stringpoint_and_drops_when_the_player_lets_go()
    {
        Run(1.5f);
        NailScript nail = GameObject.FindGameObjectWithTag("Nail").GetComponent<NailScript>();
        LineRenderer line = nail.GetComponent<LineRenderer>();
        // The press lands on the nail's own side, using the same mapping as above: 900 for right,
        // 100 for left.
        ExampleScene.Press(nail.direction == "right" ? 900f : 100f);
        Run(0.5f);
        Assert.True(line.enabled);
        Assert.Equal(new[] { nail.transform.position, s.stringpoint.transform.position }, line.positions);

        ExampleScene.Release();
        Run(Step);
        Assert.False(line.enabled || nail.string_active);
    }

    [Fact]
    public void Inspector_toggles_fire_assign_start_and_assign_finish_once()
    {
        Run(1.5f);
        NailScript nail = GameObject.FindGameObjectWithTag("Nail").GetComponent<NailScript>();
        s.control.assigned = true;
        nail.assign_test = true;
        Run(Step);
        Assert.True(nail.string_active && nail.GetComponent<LineRenderer>().enabled);
        // The toggle is cleared after one step, so the start fires only once.
        Assert.False(nail.assign_test);

        nail.remove_test = true;
        Run(Step);
        Assert.False(nail.string_active || nail.GetComponent<LineRenderer>().enabled || nail.remove_test);
    }
}
