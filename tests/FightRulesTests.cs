/*
 * Unit checks of the fight arithmetic on a single GLPlayer, with no scene or game loop. They cover
 * damage against defense and equipment, life stopping at zero, the loss of control, and how long a
 * kick takes to charge.
 */
using UnityEngine;
using Xunit;

public class FightRulesTests
{
    /// <summary>
    /// Fills in only the hit, defense, speed and special levels and the hat, shorts and gloves ids;
    /// every other constructor argument stays fixed.
    /// </summary>
    private static GLPlayer Fighter(int hit, int defense, int speed, int special, int hat = 0, int shorts = 0, int gloves = 0)
    {
        return new GLPlayer(1, hit, defense, speed, special, Color.white, Color.black, 0, hat, shorts, gloves, 0, "F");
    }

    [Theory]
    [InlineData(5, 16f)]
    [InlineData(1, 8.9f)]
    public void DamageGrowsWithTheHitLevelOverDefense(int hit, float damage)
    {
        // The expected value is taken from 160, so each case starts from that full life. The
        // victim's defense is 2 in both cases.
        GLPlayer victim = Fighter(1, 2, 1, 1);
        victim.applyDamage(hit, 1, 0, 0, false);
        // Worked case: hit 5 against defense 2 takes 16, so life goes from 160 to 144. Hit 1 takes
        // 8.9, leaving 151.1. The comparison is to 3 decimals.
        Assert.Equal(160 - damage, victim.Life, 3);
    }

    [Fact]
    public void EquipmentChangesTheDamageAndLifeStopsAtZero()
    {
        GLPlayer victim = Fighter(1, 2, 1, 1, hat: 1013);
        victim.applyDamage(5, 1, 0, 10, false);
        // Hat 1013 and the fourth argument 10 scale the hit-5 damage of 16 by 1 - 0.05 + 0.1 =
        // 1.05, which is 16.8, so 143.2 life is left.
        Assert.Equal(160 - 16 * (1 - 0.05f + 0.1f), victim.Life, 3);

        // Damage larger than the life left must clamp life at 0 and switch control off.
        victim.Life = 5;
        victim.ControlEnabled = true;
        victim.applyDamage(5, 1, 0, 0, false);
        Assert.Equal(0, victim.Life);
        Assert.False(victim.ControlEnabled);
        // Control is not switched back on here, so the same hit must leave life at 5: a fighter
        // without control takes no damage.
        victim.Life = 5;
        victim.applyDamage(5, 1, 0, 0, false);
        Assert.Equal(5, victim.Life);
    }

    [Fact]
    public void TheKickChargesFasterWithSpeedAndShorts()
    {
        GLPlayer fighter = Fighter(1, 1, 2, 1, shorts: 3010);
        // Speed 2 with shorts 3010 gives a charge time of (5 - 0.9) * 0.9 = 3.69 seconds, checked
        // to 4 decimals.
        Assert.Equal((5 - 0.9f) * 0.9f, fighter.kickChargeTime(), 4);
        // 3.6 falls just short of 3.69 and 3.7 passes it. The ratio at 3.7 must come out as
        // exactly 1, not 3.7 / 3.69.
        fighter.kickDeltaTime = 3.6f;
        Assert.False(fighter.isKickCharged());
        fighter.kickDeltaTime = 3.7f;
        Assert.True(fighter.isKickCharged());
        Assert.Equal(1, fighter.kickChargeRatio());
    }
}
