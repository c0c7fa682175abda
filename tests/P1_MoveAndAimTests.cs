using UnityEngine;
using XInputDotNetPure;
using Xunit;

public class P1_MoveAndAimTests : StandinTest
{
    [Fact]
    public void Smoke()
    {
        var f = HeroFixture.Build(2);
        Pad(PlayerIndex.One, new GamePadState(leftX: 1));
        Pad(PlayerIndex.Two, new GamePadState(leftY: 1));
        Host.Run(1);
        NoErrors();
        Assert.True(f.P1.Position.x > 0.5f, f.P1.Position.ToString());
        Assert.True(f.P2.Position.z > 0.5f, f.P2.Position.ToString());
    }
}
