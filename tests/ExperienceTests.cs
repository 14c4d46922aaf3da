/*
 * Checks PlayerEXP.AddExp against a cubic cost per level, on empty PlayerPrefs.
 */
using UnityEngine;
using Xunit;

public class ExperienceTests
{
    [Fact]
    public void AddExpGivesTheLevelAndPercentOfTheCubicFormula()
    {
        PlayerPrefs.DeleteAll();
        PlayerEXP exp = new GameObject("PlayerEXP").AddComponent<PlayerEXP>();
        exp.expFormula_a = 1;
        exp.expFormula_d = 10;
        // Level 1 costs 1 + 10, level 2 costs 8 + 10, level 3 costs 27 + 10.
        exp.AddExp(40);
        Assert.Equal(2, exp.PlayerLevel);
        // 40 pays 11 and 18, leaving 11 of level 3's 37, and 1100 / 37 gives 29 percent.
        Assert.Equal(11 * 100 / 37, exp.PlayerLevelPresent);
        exp.AddExp(26);
        Assert.Equal(3, exp.PlayerLevel);
        EngineHost.Unload();
    }
}
