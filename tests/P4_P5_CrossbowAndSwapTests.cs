/*
 * Checks the crossbow: swapping to it with the left shoulder, firing bolts on the AttackBow
 * animation event, the refilling cooldown, aiming at a locked target, and the burst and cone
 * upgrades with their effects. Crossbow leaves hero n holding the crossbow, and Upgrade sets the
 * static upgrade flags of that hero's controller. Clones("Bolt" + n) counts the bolts fired by
 * hero n.
 */
using System.Linq;
using UnityEngine;
using XInputDotNetPure;
using Xunit;
using static HeroFixture;

public class P4_P5_CrossbowAndSwapTests : StandinTest
{
    static readonly GamePadState LB = new GamePadState(buttons: new GamePadButtons(leftShoulder: true));
    static readonly GamePadState Trigger = new GamePadState(rightTrigger: 1);

    /// <summary>
    /// Waits 30 steps, presses the left shoulder to take the crossbow, then waits 30 more before
    /// returning.
    /// </summary>
    static Hero Crossbow(HeroFixture f, int n)
    {
        var h = f.Heroes[n - 1];
        Steps(30);
        Hold((PlayerIndex)(n - 1), LB);
        Steps(30);
        return h;
    }

    static void Upgrade(int n, bool three, bool cone)
    {
        // ShouldUpdateFX is raised along with the flags; the test steps once after this before
        // checking which effect shows.
        if (n == 1) { ControllerJ1.is3Carreaux = three; ControllerJ1.isCone = cone; ControllerJ1.ShouldUpdateFX = true; }
        else { ControllerJ2.is3Carreaux = three; ControllerJ2.isCone = cone; ControllerJ2.ShouldUpdateFX = true; }
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void TriggerAndTheAttackBowEventFireABoltThatFliesAndExpires(int n)
    {
        var f = Build(2);
        var h = Crossbow(f, n);
        Assert.Equal(1f, h.Cooldown.fillAmount);
        // The trigger starts the attack and empties the cooldown. The bolt appears only when the
        // AttackBow event is sent to the skeleton, and it appears at the crossbow's position.
        Hold((PlayerIndex)(n - 1), Trigger);
        Assert.True(h.Animator.GetBool("Attack"));
        Assert.Equal(0f, h.Cooldown.fillAmount);
        h.Skeleton.SendMessage("AttackBow");
        var bolt = Assert.Single(Clones("Bolt" + n));
        Vector3 from = h.Crossbow.transform.position;
        Assert.Equal(from, bolt.transform.position);
        Steps(10);
        // The cooldown refills 0.04 per step: 0.4 after 10 steps, full after 25.
        Assert.Equal(0.4f, h.Cooldown.fillAmount, 3);
        Steps(40);
        // After 50 steps the bolt is 1 unit along the hero's forward; 201 steps later it is gone.
        Assert.True(Vector3.Distance(from + h.Root.transform.forward, bolt.transform.position) < 0.03f);
        Assert.False(h.Animator.GetBool("Attack"));
        Steps(201);
        Assert.Empty(Clones("Bolt" + n));
        NoErrors();
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void ALockTakenWithTheRightStickAimsTheBoltAtTheTarget(int n)
    {
        var f = Build(2);
        var h = Crossbow(f, n);
        var pad = (PlayerIndex)(n - 1);
        var enemy = new GameObject("Enemy");
        enemy.transform.position = h.Position + new Vector3(6, 0, 3);
        // The lock collider has tag LockTarget and is parented to the enemy, which sits 6 along X
        // and 3 along Z from the hero.
        var lockOn = HeroFixture.Trigger("Lock", "LockTarget", enemy.transform).GetComponent<Collider>();
        // Entering the lock zone with the right stick idle takes no target; after the stick is
        // pushed left for two steps, the same entry locks the enemy.
        h.AimLock.SendMessage("OnTriggerEnter", lockOn);
        Assert.Null(h.TargetSkeleton);
        Pad(pad, new GamePadState(rightX: -1));
        Steps(2);
        h.AimLock.SendMessage("OnTriggerEnter", lockOn);
        Assert.Same(enemy, h.TargetSkeleton);
        Pad(pad, new GamePadState());
        Hold(pad, Trigger);
        h.Skeleton.SendMessage("AttackBow");
        // The fired bolt points at the enemy within half a degree; leaving the zone clears the
        // lock.
        Assert.True(Vector3.Angle(Clones("Bolt" + n)[0].transform.forward, enemy.transform.position - h.Position) < 0.5f);
        h.AimLock.SendMessage("OnTriggerExit", lockOn);
        Assert.Null(h.TargetSkeleton);
        NoErrors();
    }

    // Upgrades: three bolts 0.2 s apart, a cone of three at -30, 0 and 30 degrees, or both (nine);
    // the crossbow effect shown is slot 1, 0 or 2.
    [Theory]
    [InlineData(1, true, false, 1)]
    [InlineData(2, false, true, 0)]
    [InlineData(2, true, true, 2)]
    public void UpgradesFireABurstOrAConeAndShowTheirEffect(int n, bool three, bool cone, int fx)
    {
        var f = Build(2);
        var h = Crossbow(f, n);
        Upgrade(n, three, cone);
        Steps(1);
        // Exactly one of the three effect slots is active, the one given by fx.
        Assert.Equal(new[] { fx }, Enumerable.Range(0, 3).Where(i => h.CrossbowFX[i].activeSelf));
        h.Skeleton.SendMessage("AttackBow");
        Assert.Equal(cone ? 3 : 1, Clones("Bolt" + n).Length);
        if (cone)
            Assert.Equal(new[] { -30f, 0f, 30f }, Clones("Bolt" + n).Select(b => Mathf.Round(Mathf.Atan2(b.transform.forward.x, b.transform.forward.z) * 180 / Mathf.PI)).OrderBy(a => a));
        // Nine steps later only the first volley exists; 40 more bring the burst's other two
        // volleys, so three bolts in a cone give nine.
        Steps(9);
        Assert.Equal(cone ? 3 : 1, Clones("Bolt" + n).Length);
        Steps(40);
        Assert.Equal((three ? 3 : 1) * (cone ? 3 : 1), Clones("Bolt" + n).Length);
        NoErrors();
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void LeftShoulderSwitchesSwordAndCrossbowIconsAndHands(int n)
    {
        var f = Build(2);
        var h = f.Heroes[n - 1];
        var pad = (PlayerIndex)(n - 1);
        // The crossbow counts as held only when the bow flag is set and the sword flag is cleared.
        bool Bow() => n == 1 ? PlayerManager.Player1.BowInHand && !PlayerManager.Player1.SwordInHand : PlayerManager.Player2.BowInHand && !PlayerManager.Player2.SwordInHand;
        void Shows(bool bow)
        {
            Assert.Equal(bow, Bow());
            Assert.Equal(bow, h.Crossbow.activeSelf);
            Assert.Equal(!bow, h.Swords[0].activeSelf);
            Assert.Equal(bow, h.Animator.GetBool("Crossbow"));
            // The held weapon's icon is scaled 0.8 and the other 0.4.
            Assert.Equal(new Vector3(bow ? 0.4f : 0.8f, bow ? 0.4f : 0.8f, 1), h.SlotCac.transform.localScale);
            Assert.Equal(new Vector3(bow ? 0.8f : 0.4f, bow ? 0.8f : 0.4f, 1), h.SlotDistance.transform.localScale);
        }
        Steps(2);
        Shows(false);
        Hold(pad, LB);
        Shows(true);
        Assert.Same(f.Black, h.SlotCac.sprite);
        Assert.Same(f.Blue, h.SlotDistance.sprite);
        // A second press right after the first does not swap back.
        Hold(pad, LB);
        Shows(true);
        Steps(10);
        h.Animator.SetBool("Attack", true);
        // With Attack set, the press is ignored; once it is cleared, the next press returns to the
        // sword, whose slot then shows the Blue sprite.
        Hold(pad, LB);
        Shows(true);
        h.Animator.SetBool("Attack", false);
        Hold(pad, LB);
        Shows(false);
        Assert.Same(f.Blue, h.SlotCac.sprite);
        NoErrors();
    }

    [Fact]
    public void WithTheMouseSpaceSwitchesPlayerOnesWeapon()
    {
        var f = Build();
        IsMouseActive.MouseActive = true;
        Steps(2);
        // With the mouse active, one step holding Space swaps player one to the crossbow.
        Host.SetKey(KeyCode.Space, true);
        Steps(1);
        Host.SetKey(KeyCode.Space, false);
        Assert.True(PlayerManager.Player1.BowInHand);
        Assert.True(f.P1.Crossbow.activeSelf);
        Assert.True(f.P1.Animator.GetBool("Crossbow"));
        Assert.Same(f.Blue, f.P1.SlotDistance.sprite);
        NoErrors();
    }
}
