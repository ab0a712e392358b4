using UnityEngine;
using Xunit;

// The stand-in engine is one scene shared by every test, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameControlTests
{
    [Fact]
    public void BindingsAreTheDefaultsUntilApplyControlsSavesOthers()
    {
        Engine.Reset();
        GameControl first = new GameObject("Game Control").AddComponent<GameControl>();
        Assert.Equal(new[] { KeyCode.W, KeyCode.S, KeyCode.A, KeyCode.D, KeyCode.I, KeyCode.Space },
            new[] { first.forward, first.backward, first.left, first.right, first.inventory, first.handBrake });

        first.forward = KeyCode.UpArrow;
        first.handBrake = KeyCode.LeftShift;
        GameControl.ApplyControls();
        GameControl next = new GameObject("Game Control").AddComponent<GameControl>();
        Assert.Equal(KeyCode.UpArrow, next.forward);
        Assert.Equal(KeyCode.LeftShift, next.handBrake);
        Assert.Equal(KeyCode.S, next.backward);
    }
}
