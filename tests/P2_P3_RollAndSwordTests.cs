/*
 * Checks the B roll and the right-trigger sword swing for both heroes, including invulnerability,
 * the delays before either can be used again, and a roll cancelling a swing. Hold presses a state
 * and the tests read the result straight away. Swing records the steps at which the sword hit box
 * is active.
 */
using System.Collections.Generic;
using UnityEngine;
using XInputDotNetPure;
using Xunit;
using static HeroFixture;

public class P2_P3_RollAndSwordTests : StandinTest
{
    static readonly GamePadButtons B = new GamePadButtons(b: true);

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void BRollsInTheLastWalkingDirectionInvulnerableAndAgainAfterTheDelay(int n)
    {
        var f = Build(2);
        var h = f.Heroes[n - 1];
        var pad = (PlayerIndex)(n - 1);
        Pad(pad, new GamePadState(leftX: 1));
        Steps(80);
        Pad(pad, new GamePadState());
        // The stick is released five steps before B, so the roll must come from the last walking
        // direction.
        Steps(5);
        Hold(pad, new GamePadState(buttons: B));
        Steps(1);
        Assert.True(h.Animator.GetBool("Roulade"));
        // Rolling sets velocity (3, 0, 0), and a hit of 10 leaves HP at 100.
        Assert.Equal(new Vector3(3, 0, 0), h.Body.velocity);
        h.Decrease(10);
        Assert.Equal(100, h.HP);
        if (n == 1) Assert.Single(Clones("RollSound"));

        // After 37 more steps the roll is over, the hero slows, and the same hit now costs 10.
        Steps(37);
        Assert.False(h.Animator.GetBool("Roulade"));
        Assert.True(h.Body.velocity.x < 3);
        h.Decrease(10);
        Assert.Equal(90, h.HP);

        // B right after a roll does nothing; 40 steps later it rolls again.
        Hold(pad, new GamePadState(buttons: B));
        Steps(1);
        Assert.False(h.Animator.GetBool("Roulade"));
        Steps(40);
        Hold(pad, new GamePadState(buttons: B));
        Assert.True(h.Animator.GetBool("Roulade"));
        NoErrors();
    }

    [Fact]
    public void PlayerOneDoesNotRollWhileTheMenuDebounceRuns()
    {
        var f = Build();
        Steps(80);
        // A running menu timer blocks player one's roll.
        f.MenuIG.timer = 1;
        Hold(PlayerIndex.One, new GamePadState(buttons: B));
        Assert.False(f.P1.Animator.GetBool("Roulade"));
        NoErrors();
    }

    /// <summary>Presses the right trigger and gives the steps at which the hit box opened and closed again.</summary>
    static (int open, int close) Swing(Hero h, PlayerIndex pad, bool rollAt5 = false)
    {
        Hold(pad, new GamePadState(rightTrigger: 1));
        Assert.True(h.Animator.GetBool("Attack"));
        int open = -1, close = -1;
        // Stops at the first step after opening where the box is inactive, or after 30 steps; a
        // box that never opens leaves (-1, -1).
        for (int i = 1; i <= 30 && close < 0; i++)
        {
            // With rollAt5 the fifth step is a B press instead.
            if (rollAt5 && i == 5) Hold(pad, new GamePadState(buttons: B)); else Steps(1);
            if (h.SwordHitBox.activeSelf && open < 0) open = i;
            if (!h.SwordHitBox.activeSelf && open > 0) close = i;
        }
        return (open, close);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void RightTriggerSwingsTheSwordWithTheHitBoxLiveFrom0_275s(int n)
    {
        var f = Build(2);
        var h = f.Heroes[n - 1];
        var pad = (PlayerIndex)(n - 1);
        Steps(30);
        Assert.True(n == 1 ? PlayerManager.Player1.SwordInHand : PlayerManager.Player2.SwordInHand);
        // 0.28 s is the first step in the window; the swing ends at 0.375 s.
        Assert.Equal((14, 19), Swing(h, pad));
        Assert.False(h.Animator.GetBool("Attack"));
        if (n == 1) Assert.Single(Clones("Swoosh"));
        // A second swing right after the first is refused; six steps later it starts.
        Hold(pad, new GamePadState(rightTrigger: 1));
        Assert.False(h.Animator.GetBool("Attack"));
        Steps(6);
        Hold(pad, new GamePadState(rightTrigger: 1));
        Assert.True(h.Animator.GetBool("Attack"));
        NoErrors();
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void ARollCancelsTheSwingBeforeItsHitBoxOpens(int n)
    {
        var f = Build(2);
        var h = f.Heroes[n - 1];
        Steps(80);
        // A roll at step 5, before the box would open at step 14, keeps it shut and clears the
        // attack.
        Assert.Equal((-1, -1), Swing(h, (PlayerIndex)(n - 1), rollAt5: true));
        Assert.False(h.Animator.GetBool("Attack"));
        NoErrors();
    }
}
