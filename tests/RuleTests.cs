/*
 * Checks the combat, save and menu rules that the task tests depend on: the ogre's choice of move,
 * damage less defence floored at zero, taunt and riposte sums, and the end-of-combat countdown.
 * The save layout is checked field by field through reflection. SavedFields maps each save index
 * to a field name, Holder picks the player for indices below 21 and the ogre from 21, and Set and
 * Get write and read that field. They store bools as 1 or 0.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on.
/// </summary>
public class RuleTests : Session
{
    /// <summary>
    /// Rows follow the priority order: at 25 rage wins unless it is cooling down, and then healing
    /// follows. 33 is a third of the boss's 100, so it smashes, while 34 and 51 strike. A stun
    /// overrides everything.
    /// </summary>
    [Theory]
    [InlineData(25, 0, 0, 0, "rage")]
    [InlineData(25, 3, 0, 0, "heal")]
    [InlineData(50, 0, 0, 0, "heal")]
    [InlineData(33, 0, 3, 0, "heavy")]
    [InlineData(34, 0, 3, 0, "basic")]
    [InlineData(51, 0, 0, 0, "basic")]
    [InlineData(10, 0, 0, 1, "stunned")]
    public void TheOgreRagesAtAQuarterHealsAtHalfSmashesAtAThirdElseStrikesUnlessStunned(int health, int rageCooldown, int healCooldown, int stunned, string move)
    {
        NewGame("Boss");
        Ogre.currentHealth = health;
        Ogre.enemyEnragedCD = rageCooldown;
        Ogre.enemyHealCD = healCooldown;
        Ogre.stunnedTurns = stunned;

        // StartCombat runs the ogre's turn directly, with no player move before it.
        Ogre.StartCombat();
        Play("wait 2.1");

        var gm = Manager;
        // The move is identified by which text fields show and what they say.
        var shown = gm.enemyHealing.text == "Enraged!" ? "rage"
            : gm.enemyHealing.enabled ? "heal"
            : gm.playerDamage.text == "SMASH!" ? "heavy"
            : gm.playerDamage.text == "Stunned!" ? "stunned"
            : gm.enemyDamage.enabled ? "basic" : "none";
        Assert.Equal(move, shown);
        Play("wait 2");
        Assert.Equal(2, Player.turns);
        // A stunned ogre deals nothing, and its stun drops to 0.
        if (move == "stunned") Assert.Equal((65, 0), (Player.currentHealth, Ogre.stunnedTurns));
    }

    [Fact]
    public void DamageIsTheRollLessDefenceAndFlooredAtZero()
    {
        NewGame("Boss");
        Player.minDamage = Player.maxDamage = 10;
        Ogre.defValue = 3;
        Ogre.stunnedTurns = 1;
        Play("click GameManager.Attack", "tap BasicAttack");
        // The boss ogre starts at 100 health.
        var hit = 100 - Ogre.currentHealth;
        Assert.True(hit == 7 || hit == 17, "a roll of 10, doubled on a critical, less 3");
        Assert.Equal(hit.ToString(), Manager.playerDamage.text);

        Play("wait 4.1");
        Ogre.defValue = 50;
        Ogre.stunnedTurns = 1;
        Play("click GameManager.Attack", "tap BasicAttack");
        // Defence 50 exceeds the roll of 10, so the damage floors at 0 and the health is
        // unchanged.
        Assert.Equal("0", Manager.playerDamage.text);
        Assert.Equal(100 - hit, Ogre.currentHealth);

        Play("wait 4.1");
        Player.defValue = 50;
        Ogre.StartCombat();
        Play("wait 2.1");
        // The same floor protects the player against the ogre's hit.
        Assert.Equal("0", Manager.enemyDamage.text);
        Assert.Equal(65, Player.currentHealth);
    }

    [Fact]
    public void TheTauntCounterAndTheRiposteAddUpAsTheirRulesSay()
    {
        NewGame("Boss");
        Player.defValue = 6;
        Player.minDamage = Player.maxDamage = 10;
        Ogre.minDamage = Ogre.maxDamage = 20;
        Ogre.defValue = 3;
        // Seeding fixes the rolls, so the exact sums below hold.
        UnityEngine.Random.InitState(7);

        Play("click GameManager.Defence", "tap Taunt", "wait 4.1");
        // Taunt reduces the ogre's 20 by half the defence plus 2, which is 5, and then by the
        // defence of 6: 9 damage, leaving 56.
        Assert.Equal(65 - (20 - (6 / 2 + 2) - 6), Player.currentHealth);
        Play("wait 2");
        // The counter is 10 plus a third of the 9 taken, less 3 defence, which is 10, leaving 90.
        Assert.Equal(100 - (10 + 9 / 3 - 3), Ogre.currentHealth);

        Play("click GameManager.Defence", "tap Riposte", "wait 2.1");
        // Riposte doubles 10 to 20, less 3 defence, which is 17 from 90.
        Assert.Equal(90 - (10 * 2 - 3), Ogre.currentHealth);
    }

    [Fact]
    public void EndOfCombatCountsCooldownsDownToZeroAndTakesOffEndedBuffAndRage()
    {
        NewGame("Boss");
        Play("click GameManager.Skills", "tap Buff");
        // Buff raises damage by 2, defence by 2 and healing by 5 and 8: 6–8/2/13–15 become
        // 8–10/4/18–23.
        Assert.Equal((8, 10, 4, 18, 23), (Player.minDamage, Player.maxDamage, Player.defValue, Player.minHeal, Player.maxHeal));
        Play("wait 4.1");
        Assert.Equal(5, Player.buffCD);

        Player.stunCD = 2;
        Player.tauntCD = Player.riposteCD = Player.healCD = Player.ultiCD = 1;
        Ogre.enemyHealCD = 3;
        Ogre.heavyAttackCD = 1;
        Player.EndOfCombat();
        // Two calls count each cooldown down by 2, floored at 0: 2, 1, 1, 1 and 1 all reach 0,
        // buff goes from 5 to 3, the ogre's heal from 3 to 1, and turns from 2 to 4.
        Player.EndOfCombat();
        Assert.Equal((6, 8, 2, 13, 15), (Player.minDamage, Player.maxDamage, Player.defValue, Player.minHeal, Player.maxHeal));
        Assert.False(Player.buffedBool);
        Assert.Equal((0, 0, 0, 0, 3, 0), (Player.stunCD, Player.tauntCD, Player.riposteCD, Player.healCD, Player.buffCD, Player.ultiCD));
        Assert.Equal((1, 0), (Ogre.enemyHealCD, Ogre.heavyAttackCD));
        Assert.Equal(4, Player.turns);

        Ogre.currentHealth = 25;
        // At 25 health the ogre enrages on its turn, and the raised stats are checked after the
        // wait.
        Ogre.StartCombat();
        Play("wait 4.1");
        Assert.Equal((10, 15, 8, 20, 29), (Ogre.minDamage, Ogre.maxDamage, Ogre.defValue, Ogre.minHeal, Ogre.maxHeal));
        // Three more rounds end the rage, restore the base stats and start a rage cooldown of 5.
        for (var i = 0; i < 3; i++) Player.EndOfCombat();
        Assert.False(Ogre.enemyEnragedBool);
        Assert.Equal((7, 11, 3, 12, 16), (Ogre.minDamage, Ogre.maxDamage, Ogre.defValue, Ogre.minHeal, Ogre.maxHeal));
        Assert.Equal(5, Ogre.enemyEnragedCD);
    }

    /// <summary>
    /// The fields that the save file holds, by index: the player's up to 20, the ogre's from 21.
    /// </summary>
    static readonly string[] SavedFields =
    {
        "maxHealth", "currentHealth", "minDamage", "maxDamage", "minHeal", "maxHeal", "defValue", "enemyHP",
        "stunCD", "tauntCD", "riposteCD", "healCD", "buffCD", "ultiCD", "buffed", "turns", "calculatedDamage", "buildIndex",
        "buffedBool", "inCombat", "isCombat",
        "currentHealth", "minDamage", "maxDamage", "defValue", "minHeal", "maxHeal", "stunnedTurns",
        "enemyHealCD", "enemyEnraged", "enemyEnragedCD", "heavyAttackCD", "enemyEnragedBool",
    };

    /// <summary>
    /// Indices 0 to 20 belong to the player and 21 to 32 to the ogre, following SavedFields.
    /// </summary>
    static object Holder(int i)
    {
        return i < 21 ? Player : Ogre;
    }

    static FieldInfo Field(int i)
    {
        return Holder(i).GetType().GetField(SavedFields[i]);
    }

    static void Set(int i, int value)
    {
        // Bool fields are set true only for 1.
        Field(i).SetValue(Holder(i), Field(i).FieldType == typeof(bool) ? value == 1 : value);
    }

    static int Get(int i)
    {
        var value = Field(i).GetValue(Holder(i));
        // Bools read as 1 or 0 and everything else unboxes as int, so every index compares as a
        // plain int.
        return value is bool b ? (b ? 1 : 0) : (int)value;
    }

    [Fact]
    public void TheSaveFileHolds33IntsThatLoadingGameReadsBackAndAShortOrMissingFileLoadsAsZeros()
    {
        var path = Path.Combine(Application.persistentDataPath, "GameData.gd");
        // With no file, loading gives 33 zeros.
        Assert.Equal(new int[33], SaveLoadController.LoadPlayer());
        NewGame("Level2");
        Play("click GameManager.btnPause");
        // Each field its own value, so one written or read at another index shows; 17 keeps the scene's build index.
        var state = Enumerable.Range(0, 33).Select(i => i == 17 ? 2 : Field(i).FieldType == typeof(bool) ? i % 2 : i + 100).ToArray();
        for (var i = 0; i < 33; i++) Set(i, state[i]);
        Play("click PlayerScript.Save");

        var bytes = File.ReadAllBytes(path);
        Assert.Equal(132, bytes.Length);
        // Each value is read as 4 bytes at offset i*4, in the machine's byte order.
        Assert.Equal(state, Enumerable.Range(0, 33).Select(i => BitConverter.ToInt32(bytes, i * 4)));

        // Every field is set to a value that differs from the saved one, so a field that loading
        // skips shows up.
        for (var i = 0; i < 33; i++) Set(i, state[i] == 0 ? 1 : 0);
        // Clearing loadedBI lets the check below show that loading set it to 2.
        Player.loadedBI = 0;
        Player.LoadingGame();
        // Index 16 is written and never read back; 17 comes back as loadedBI.
        var restored = Enumerable.Range(0, 33).Where(i => i != 16 && i != 17).ToList();
        Assert.Equal(restored.Select(i => state[i]), restored.Select(Get));
        Assert.Equal(2, Player.loadedBI);

        // 128 bytes holds only 32 ints, one short, and the whole load falls back to zeros.
        File.WriteAllBytes(path, bytes[..128]);
        Assert.Equal(new int[33], SaveLoadController.LoadPlayer());
    }

    [Fact]
    public void TheMenuPutsTheStartingStatsBackAndRecordsTheGyroscope()
    {
        // Odd stored values are planted to show that the menu overwrites them with the starting
        // stats.
        PlayerPrefs.SetInt("MaxHealth", 99);
        PlayerPrefs.SetInt("MinHeal", 1);
        SystemInfo.supportsGyroscope = true;
        Scenes.Install();

        Assert.Equal((65, 65, 6, 8, 13, 15, 2, 1), (PlayerPrefs.GetInt("CurrentHealth"), PlayerPrefs.GetInt("MaxHealth"), PlayerPrefs.GetInt("MinDamage"), PlayerPrefs.GetInt("MaxDamage"), PlayerPrefs.GetInt("MinHeal"), PlayerPrefs.GetInt("MaxHeal"), PlayerPrefs.GetInt("DefenseValue"), PlayerPrefs.GetInt("Gyroscope")));
    }

    [Fact]
    public void ATauntKillInTheExplorationSavesThePlayersGainsOnceAndTheWalkGoesOn()
    {
        NewGame("Exploration");
        Play("tilt 0.5 0 -1", "wait 2", "tilt 0 0 -1");
        Player.currentHealth = 50;
        Ogre.currentHealth = 1;
        Ogre.minDamage = Ogre.maxDamage = 2;

        // The taunted hit of 2 is taken first and then the counter kills the ogre with its one
        // health.
        Play("click GameManager.Defence", "tap Taunt", "wait 6.1");

        Assert.Equal((60, 8, 10, 3), (PlayerPrefs.GetInt("CurrentHealth"), PlayerPrefs.GetInt("MinDamage"), PlayerPrefs.GetInt("MaxDamage"), PlayerPrefs.GetInt("DefenseValue")));
        // A kill in the exploration stores the gains but opens no win panel, and the walk carries
        // on.
        Assert.False(Manager.winPanel.activeSelf || Player.isCombat);
        Assert.Contains("ACHIEVEMENT_ID_FIRST_BLOOD", Social.unlocked);
    }
}
