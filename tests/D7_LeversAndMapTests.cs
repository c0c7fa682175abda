/*
 * Checks ScriptsLevier and the Back toggle between maps. The lever's A prompt shows when a
 * player's action collider comes within reach. Only that player's pad (PlayerIndex n - 1) can pull
 * it. Once pulled, the lever tilts to -40 degrees by 1 s and is back at 0 and inactive by 3 s,
 * with TimerLEvier 2. Leaving reach clears the action's ObjectAction and hides the prompt, after
 * which presses do nothing. Back flips a player's mini and big map once per press, on that
 * player's pad only.
 */
using UnityEngine;
using Xunit;
using XInputDotNetPure;
using static DungeonParts;
using static HeroFixture;

public class D7_LeversAndMapTests : StandinTest
{
    /// <summary>
    /// Pad states with only A, or only Back, held.
    /// </summary>
    static readonly GamePadState A = new GamePadState(buttons: new GamePadButtons(a: true));
    static readonly GamePadState Back = new GamePadState(buttons: new GamePadButtons(back: true));

    static ScriptsLevier Lever()
    {
        var go = Trigger("Levier", "Untagged");
        go.SetActive(false);
        var lever = go.AddComponent<ScriptsLevier>();
        lever.A = Make("A", go.transform);
        lever.TimerLEvier = 2;
        go.SetActive(true);
        return lever;
    }

    static float Tilt(ScriptsLevier l) => Mathf.DeltaAngle(0, l.transform.eulerAngles.x);

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void D7_TheLeverInReachShowsItsPromptIsPulledFromThePlayersPadTiltsAndReturns(int n)
    {
        var f = Heroes(2);
        var h = f.Heroes[n - 1];
        var action = MakeAction(h);
        var lever = Lever();
        Steps(2);
        Assert.False(lever.A.activeSelf);
        Enter(lever.gameObject, action.gameObject);
        Assert.True(lever.A.activeSelf);
        // Three holds on the other player's pad do not pull the lever.
        Hold(n == 1 ? PlayerIndex.Two : PlayerIndex.One, A, 3);
        Assert.False(lever.ObjectActif);
        Hold((PlayerIndex)(n - 1), A);
        Assert.True(lever.ObjectActif);
        // Pulling the lever hides its prompt.
        Assert.False(lever.A.activeSelf);
        Host.Run(1);
        Assert.Equal(-40, Tilt(lever), 2);
        Assert.True(lever.ObjectActif);
        Host.Run(2);
        Assert.False(lever.ObjectActif);
        Assert.Equal(0, Tilt(lever), 2);

        Exit(lever.gameObject, action.gameObject);
        Assert.Null(action.ObjectAction);
        Assert.False(lever.A.activeSelf);
        Hold((PlayerIndex)(n - 1), A);
        Assert.False(lever.ObjectActif);
        NoErrors();
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void BackSwitchesBetweenTheMiniMapAndTheBigMapOncePerPressOnThePlayersPad(int n)
    {
        var f = Heroes(2);
        var maps = new[] { Make("MiniMap", null), Make("MaxiMap", null) };
        maps[0].SetActive(true);
        var pad = (PlayerIndex)(n - 1);
        MakeAction(f.Heroes[n - 1], maps[0], maps[1]);
        // The other hero gets its own pair of maps, so only the pressing player's pair is expected
        // to flip.
        MakeAction(f.Heroes[2 - n], Make("Other mini", null), Make("Other maxi", null));
        Steps(1);
        void Shown(bool big) { Assert.Equal(!big, maps[0].activeSelf); Assert.Equal(big, maps[1].activeSelf); }
        Hold(pad == PlayerIndex.One ? PlayerIndex.Two : PlayerIndex.One, Back, 2);
        Shown(false);
        // Holding Back for 10 frames flips once, not ten times. Each later single hold after a
        // plain step flips again.
        Hold(pad, Back, 10);
        Shown(true);
        Steps(1);
        Hold(pad, Back, 1);
        Shown(false);
        Steps(1);
        Hold(pad, Back, 1);
        Shown(true);
        NoErrors();
    }
}
