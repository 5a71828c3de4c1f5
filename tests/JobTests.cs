/*
 * Drives the game through one player task per test by handing text steps such as click, tap, tilt,
 * gyro and wait to Play. It then checks the active scene, component fields, PlayerPrefs and the
 * captured console through the helpers it inherits. Every test begins in MainMenu with its own
 * save folder, and its steps run in order, each acting on whatever scene and objects the earlier
 * steps left behind. WinTheFight and WalkTo are shared steps for the exploration tests.
 */
using System.IO;
using TouchScript.Behaviors.Cursors;
using TouchScript.Examples.Checkers;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job, driven through the start's own scenes with the player's input.
/// </summary>
public class JobTests : Session
{
    [Fact]
    public void NewGameStartsLevelOneWithTheStartingStats()
    {
        // With no save, LoadGame brings the menu back, and its music controller with it.
        Play("click LevelTransition.PlayGame", "click LevelTransition.LoadGame", "wait 0.1");
        Assert.Equal("MainMenu", Scene);
        Play("click LevelTransition.PlayGame");
        Assert.True(Find<LevelTransition>().PlayPanel.activeSelf);
        // Count scans the whole captured console, so this total covers every click since the test
        // began, not only the last one.
        Assert.Equal(2, Count("[sound] btnClick"));

        Play("click LevelTransition.NewGame", "wait 0.1");

        Assert.Equal("Level1", Scene);
        // The tuple compares four starting stats at once: 65 of 65 health and a damage roll of 6
        // to 8.
        Assert.Equal((65, 65, 6, 8), (Player.currentHealth, Player.maxHealth, Player.minDamage, Player.maxDamage));
        Assert.Equal("65/65", Manager.playerHealth.text);
    }

    [Fact]
    public void MenuPagesOpenAndGoBackWithTheClickWhileTheMenuMusicPlaysOn()
    {
        // The music object is looked up once, before any page opens, so the loop checks that this
        // same object survives every scene change.
        var music = GameObject.FindGameObjectWithTag("BGMenu");

        foreach (var page in new[] { "Info", "Settings", "Credits", "Achievements" })
        {
            Play("click MenuButtonController." + page, "wait 0.1");
            Assert.Equal(page, Scene);
            // A Unity object's bool conversion is false once the object is destroyed, so a lost
            // music object fails this assert rather than throwing.
            Assert.True(music && music.GetComponent<AudioSource>().isPlaying);
            Play("click MenuButtonController.back", "wait 0.1");
            Assert.Equal("MainMenu", Scene);
        }

        // Four pages, each with one forward and one back click, give 8 btnClick sounds.
        Assert.Equal(8, Count("[sound] btnClick"));
        // After the round trips there must be exactly one music object and one audio manager, and
        // MenuLoop printed only once, so revisiting the menu adds no copies.
        Assert.Single(GameObject.FindGameObjectsWithTag("BGMenu"));
        Assert.Single(GameObject.FindGameObjectsWithTag("audioManager"));
        Assert.Equal(1, Count("[sound] MenuLoop"));
    }

    [Fact]
    public void SettingsStoreAndApplyTheVolumesAndSwitchVibration()
    {
        // Levels reads the three exposed mixer parameters back so each slider's value can be
        // compared with what reached the mixer.
        Play("click MenuButtonController.Settings", "wait 0.1", "slide MasterVolume -10", "slide MusicVolume -20", "slide SfxVolume -30", "wait 0.1");
        var settings = Find<VolumeSliderController>();
        (float, float, float) Levels(AudioMixer mixer)
        {
            mixer.GetFloat("masterVolume", out var master);
            mixer.GetFloat("musicVolume", out var music);
            mixer.GetFloat("sfxVolume", out var sfx);
            return (master, music, sfx);
        }
        // Each slider value lands unchanged on its mixer parameter: -10, -20 and -30.
        Assert.Equal((-10f, -20f, -30f), Levels(settings.audioMixer));
        Assert.Equal(-20, PlayerPrefs.GetFloat("musicVolume"));
        // Session starts without gyroscope support, so the gyroscope text is red here.
        Assert.Equal(new Color32(255, 0, 0, 255), (Color32)Find<GyroscopeChecker>().gyroText.color);

        var text = Find<VibrationCheck>().vibText;
        // Vibration starts off and red; the first toggle stores 1, turns the text green and
        // vibrates once, and the second turns it red again.
        Assert.Equal(new Color32(255, 0, 0, 255), (Color32)text.color);
        Play("click VibrationCheck.ToggleVibration", "wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("Vibration"));
        Assert.Equal(new Color32(0, 255, 0, 255), (Color32)text.color);
        Assert.Equal(1, Count("[vibrate]"));
        Play("click VibrationCheck.ToggleVibration", "wait 0.1");
        Assert.Equal(new Color32(255, 0, 0, 255), (Color32)text.color);

        // Reset puts every slider and mixer level back to 1; only the music slider is checked
        // directly.
        Play("click VolumeSliderController.resetDefault", "wait 0.1");
        Assert.Equal(1, settings.musicSlider.value);
        Assert.Equal((1f, 1f, 1f), Levels(settings.audioMixer));
        Assert.Equal(1, PlayerPrefs.GetInt("Vibration"));

        // A start on a device with a gyroscope, as --gyro makes it, reapplies the stored volumes and shows the gyroscope green.
        Play("slide SfxVolume -30", "wait 0.1");
        SystemInfo.supportsGyroscope = true;
        Scenes.Install();
        // Master and music keep the reset value 1, while sfx keeps the -30 slid after the reset,
        // so the restart reads the stored values.
        Assert.Equal((1f, 1f, -30f), Levels(Find<MusicController>().audioMixer));
        Play("click MenuButtonController.Settings", "wait 0.1");
        Assert.Equal(-30, Find<VolumeSliderController>().sfxSlider.value);
        Assert.Equal(new Color32(0, 255, 0, 255), (Color32)Find<GyroscopeChecker>().gyroText.color);
    }

    /// <summary>
    /// Each row gives the tab, the skill and the expected sum of all five player cooldowns after
    /// one use, for example 3 for ShieldBash and 0 for BasicAttack.
    /// </summary>
    [Theory]
    [InlineData("Attack", "BasicAttack", 0)]
    [InlineData("Attack", "ShieldBash", 3)]
    [InlineData("Defence", "Taunt", 5)]
    [InlineData("Defence", "Riposte", 3)]
    [InlineData("Skills", "Heal", 5)]
    [InlineData("Skills", "Buff", 5)]
    public void EachSkillTakesATurnAndTheOgreAnswers(string tab, string skill, int cooldowns)
    {
        NewGame("Level3");
        // At 500 health no single hit ends the fight, so the ogre always gets its reply.
        Ogre.maxHealth = Ogre.currentHealth = 500;

        Play("click GameManager." + tab);
        // The nested conditional picks the tab object that matches the clicked tab name.
        Assert.True((tab == "Attack" ? Manager.attackTab : tab == "Defence" ? Manager.defenseTab : Manager.skillsTab).activeSelf);
        Play("tap " + skill);
        Assert.False(Manager.combatTab.activeSelf);
        Assert.True(Manager.enemyTab.activeSelf);
        // Seven seconds covers the player's move, the ogre's answer and the return of the combat
        // tab.
        Play("wait 7");

        Assert.Equal(2, Player.turns);
        Assert.True(Manager.combatTab.activeSelf);
        Assert.False(Manager.attackTab.activeSelf || Manager.defenseTab.activeSelf || Manager.skillsTab.activeSelf);
        // Summing every cooldown checks that only the used skill set one, without naming its
        // field.
        Assert.Equal(cooldowns, Player.stunCD + Player.tauntCD + Player.riposteCD + Player.healCD + Player.buffCD);
        // A riposte that lands leaves the ogre no turn.
        Assert.Equal(skill != "Riposte", Output.ToString().Contains("[sound] ogreSmash"));
    }

    [Fact]
    public void SkillsOnCooldownSayHowLongAndLookDimmed()
    {
        NewGame("Level3");
        // ShieldBash is used, and after the round it is tried again while still cooling down.
        Play("click GameManager.Attack", "tap ShieldBash", "wait 7", "click GameManager.Attack", "tap ShieldBash");

        Assert.True(Manager.cdText.enabled);
        Assert.Equal("Shield Bash is still on cooldown. Turns remaining: 3", Manager.cdText.text);
        // The stun button is tinted with alpha 90 to look dimmed.
        Assert.Equal(new Color32(255, 185, 0, 90), (Color32)Find<ButtonCooldownScript>().stunButton.image.color);
        // The cooldown message hides itself after about two seconds.
        Play("wait 2.1");
        Assert.False(Manager.cdText.enabled);
    }

    [Fact]
    public void TheUltimateOpensAtTurnTenAndAnswersATapOrAShake()
    {
        NewGame("Level3");
        Ogre.maxHealth = Ogre.currentHealth = 500;
        // Turn 9 is one short of 10, hence "Turns remaining: 1" below.
        Player.turns = 9;
        Play("click GameManager.Skills", "tap Ultimate");
        Assert.Equal("Can only be played from turn 10. Turns remaining: 1", Manager.cdText.text);
        // A refused ultimate sets no cooldown.
        Assert.Equal(0, Player.ultiCD);

        Player.turns = 10;
        Play("click GameManager.Skills", "tap Ultimate");
        Assert.Equal(11, Player.ultiCD);
        Assert.Contains("ACHIEVEMENT_ID_ULTIMATE", Social.unlocked);

        Play("wait 7");
        // The cooldown is cleared so that the shake below can fire the ultimate again.
        Player.ultiCD = 0;
        // A resting tilt followed by a sharp x of 3 within half a second counts as a shake, which
        // fires the ultimate and sets its cooldown back to 11.
        Play("tilt 0 0 -1", "wait 0.5", "tilt 3 0 -1");
        Assert.Equal(11, Player.ultiCD);
        Assert.True(Manager.enemyTab.activeSelf);
    }

    [Fact]
    public void LongPressOnAFighterShowsItsStatsUntilRelease()
    {
        NewGame();
        // A press is held until the matching release, and the stats panel stays open for that
        // time.
        Play("press PlayerPortrait");
        Assert.True(Find<StatsScript>().playerStats.activeSelf);
        Assert.Equal("Player Stats:\nDamage: 6 - 8\nDefense: 2\nHealing: 13 - 15", Find<TextScript>().playerStatsText.text);

        Play("release PlayerPortrait", "press OgrePortrait");
        Assert.False(Find<StatsScript>().playerStats.activeSelf);
        Assert.True(Find<StatsScript>().enemyStats.activeSelf);
        Assert.Equal("Enemy Stats:\nDamage: 4 - 7\nDefense: 0\nHealing: 6 - 9", Find<TextScript>().enemyStatsText.text);
    }

    [Fact]
    public void AWinOpensTheWinPanelWithRewardsAndALossTheLosePanel()
    {
        NewGame();
        // The ogre is left one health and stunned, so one basic attack kills it and it never hits
        // back.
        Player.currentHealth = 50;
        Ogre.currentHealth = 1;
        Ogre.stunnedTurns = 1;
        Play("click GameManager.Attack", "tap BasicAttack", "wait 2.1");

        Assert.True(Manager.winPanel.activeSelf && Manager.nextLevelButtons.activeSelf);
        Assert.Equal(1, Count("[ad] interstitial shown"));
        // Rewards are stored as worked here: health 50 plus 10 gives 60, damage 6–8 becomes 8–10,
        // and defence 2 becomes 3.
        Assert.Equal((60, 8, 10, 3), (PlayerPrefs.GetInt("CurrentHealth"), PlayerPrefs.GetInt("MinDamage"), PlayerPrefs.GetInt("MaxDamage"), PlayerPrefs.GetInt("DefenseValue")));
        Assert.Contains("ACHIEVEMENT_ID_LEVEL_1", Social.unlocked);
        Play("click LevelTransition.NextLevel", "wait 0.1");
        Assert.Equal("Level2", Scene);
        // The next level reads the stored rewards back onto the player.
        Assert.Equal((60, 8, 10, 3), (Player.currentHealth, Player.minDamage, Player.maxDamage, Player.defValue));

        Player.currentHealth = 1;
        // With one player health and a fixed ogre roll of 50, the ogre's reply is always lethal.
        Ogre.minDamage = Ogre.maxDamage = 50;
        Play("click GameManager.Attack", "tap BasicAttack", "wait 4.1");
        Assert.True(Manager.losePanel.activeSelf);
        Assert.False(Manager.combatTab.activeSelf);
    }

    [Fact]
    public void PauseStopsTimeWithTheBannerAndResumeOrMenuLeaveIt()
    {
        NewGame();
        Play("click GameManager.btnPause");
        // Pausing sets timeScale to 0 and shows the banner.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Manager.pausePanel.activeSelf);
        Assert.Equal(1, Count("[ad] banner shown"));

        Play("click GameManager.Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Manager.pausePanel.activeSelf);
        // The last console line must be the hide, so the banner is not left showing after resume.
        Assert.EndsWith("[ad] banner hidden", Output.ToString().Trim());

        Play("click GameManager.btnPause", "click GameManager.Menu", "wait 0.1");
        Assert.Equal("MainMenu", Scene);
        // Leaving for the menu from the pause restores timeScale to 1.
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void AGameSavedInAFightLoadsFromTheMenu()
    {
        NewGame("Level2");
        Play("click GameManager.Attack", "tap BasicAttack", "wait 4.1", "click GameManager.btnPause", "click PlayerScript.Save");
        // 132 bytes is 33 ints of 4 bytes each.
        Assert.Equal(132, new FileInfo(Path.Combine(Application.persistentDataPath, "GameData.gd")).Length);
        // The values are captured after the save, so loading must give back these exact numbers.
        var saved = (Player.currentHealth, Ogre.currentHealth, Player.turns);

        Play("click GameManager.Menu", "wait 0.1", "click LevelTransition.PlayGame", "click LevelTransition.LoadGame", "wait 0.1");

        Assert.Equal("Level2", Scene);
        Assert.Equal(saved, (Player.currentHealth, Ogre.currentHealth, Player.turns));
        // The ogre on Level2 has 55 maximum health.
        Assert.Equal(saved.Item2 + "/55", Manager.enemyHealth.text);
    }

    [Fact]
    public void ExplorationIsWalkedByTiltFoughtAndLeftByGyroscopeOrShake()
    {
        // Seeding Random fixes the rolls, so the chest rewards and the fight repeat on every run.
        UnityEngine.Random.InitState(2);
        NewGame("Exploration");
        var camera = Find<CameraController>().transform;
        Assert.False(Manager.combatTab.activeSelf);
        Play("tap Chest", "tap Chest", "wait 2");
        // Two taps open the chest, and its reward is stored at once: 70 of 70 health, damage 7–9
        // and defence 3.
        Assert.Equal((70, 70, 7, 9, 3), (PlayerPrefs.GetInt("MaxHealth"), PlayerPrefs.GetInt("CurrentHealth"), PlayerPrefs.GetInt("MinDamage"), PlayerPrefs.GetInt("MaxDamage"), PlayerPrefs.GetInt("DefenseValue")));
        Assert.Null(GameObject.Find("Chest"));

        Play("tilt 0.5 0 -1", "wait 1");
        // After one second of tilt the player is between -6 and -3, with the camera trailing up to
        // one unit behind.
        Assert.InRange(Player.transform.position.x, -6f, -3f);
        Assert.InRange(camera.position.x - Player.transform.position.x, -1f, 0f);
        Play("wait 1");
        // The walk stops at x -2.1, where the fight begins.
        Assert.Equal(-2.1f, Player.transform.position.x);
        Assert.True(Manager.combatTab.activeSelf && Player.isCombat);

        WinTheFight();
        Assert.False(Player.isCombat || Manager.combatTab.activeSelf || Manager.winPanel.activeSelf);
        // A rest then a fresh tilt restarts the walk, so the speed over the last 0.2 seconds can
        // be compared with the distance covered in the first second.
        Play("tilt 0 0 -1", "wait 0.1", "tilt 0.5 0 -1", "wait 0.5");
        var start = Player.transform.position.x;
        Play("wait 1");
        var walked = Player.transform.position.x;
        Play("wait 0.6");
        var running = Player.transform.position.x;
        Play("wait 0.2");
        // The speed after 1.6 seconds of tilt must exceed 1.5 times the first second's distance,
        // showing that a held tilt turns walking into running.
        Assert.True((Player.transform.position.x - running) / 0.2f > 1.5f * (walked - start));

        WalkTo(13);
        Play("gyro 0 0.5 0 0.87", "wait 0.1");
        // Without gyroscope support the gyro pose is ignored and the exploration goes on.
        Assert.Equal("Exploration", Scene);

        SystemInfo.supportsGyroscope = true;
        // Reinstalling with gyroscope support replays the same route, where the same pose now
        // leads to Boss.
        Scenes.Install();
        NewGame("Exploration");
        Play("tilt 0.5 0 -1", "wait 2");
        WinTheFight();
        WalkTo(13);
        Play("gyro 0 0.5 0 0.87", "wait 0.1");
        Assert.Equal("Boss", Scene);
    }

    [Fact]
    public void AShakeLeavesTheExplorationWithoutAGyroscope()
    {
        NewGame("Exploration");
        Play("tilt 0.5 0 -1", "wait 2");
        WinTheFight();
        WalkTo(12);
        Play("wait 1", "tilt 3 0 -1", "wait 0.1");
        Assert.Equal("Boss", Scene);
    }

    /// <summary>
    /// Leaves the ogre one health and stunned, then lands a basic attack, so the fight ends on the
    /// player's turn without an ogre reply.
    /// </summary>
    void WinTheFight()
    {
        Ogre.currentHealth = 1;
        Ogre.stunnedTurns = 1;
        Play("click GameManager.Attack", "tap BasicAttack", "wait 2.1");
    }

    void WalkTo(float x)
    {
        // Each step tilts for 0.2 seconds and then rests; the cap of 100 steps stops the loop if x
        // is never reached.
        for (var i = 0; i < 100 && Player.transform.position.x < x; i++) Play("tilt 0.5 0 -1", "wait 0.2", "tilt 0 0 -1", "wait 0.05");
    }

    [Fact]
    public void AchievementsAreUnlockedInPlayAndShownOnTheirPage()
    {
        NewGame();
        Play("click GameManager.btnPause", "click PlayerScript.Save", "click GameManager.Menu", "wait 0.1");
        Play("click MenuButtonController.Achievements", "wait 0.1", "click AchievementManager.UnlockFirstAchievement", "click AchievementManager.ShowAchievements");

        // The save earned SAVE_GAME, the page's own button added the second id, and both appear in
        // the printed list.
        Assert.Contains("[achievements] ACHIEVEMENT_ID_SAVE_GAME, ACHIEVEMENT_ID_PLACEHOLDER", Output.ToString());
    }

    [Fact]
    public void TheExamplesMenuShowsItsCanvasListAndSplashInTime()
    {
        Play("load Examples", "wait 0.1");
        // At 0.1 seconds the canvas is off, the list is absent and the splash is showing.
        Assert.False(Find<Canvas>().enabled);
        Assert.Null(GameObject.Find("ExamplesList"));
        Assert.NotNull(GameObject.Find("Splash"));

        Play("wait 0.5", "click ExamplesList.ShowHide");
        Assert.True(Find<Canvas>().enabled);
        var list = GameObject.Find("ExamplesList");
        Assert.NotNull(list);
        // The first entry sits at the list's origin.
        Assert.Equal(Vector3.zero, list.transform.GetChild(0).localPosition);
        Play("wait 0.5");
        // The splash is gone by about 1.1 seconds.
        Assert.Null(GameObject.Find("Splash"));
        Play("click ExamplesList.ShowHide");
        Assert.False(list.activeSelf);
    }

    [Fact]
    public void TheBoardTurnsCirclesMergeAndCubePointersKeepToTheirLayer()
    {
        Play("load Checkers", "wait 0.1", "turn Board 90");
        // A 90 degree turn about z gives a quaternion z of sin 45°, which is 0.7071.
        Assert.Equal(0.7071f, Find<Board>().transform.localRotation.z, 3);

        Play("load Colors", "wait 0.1");
        var container = GameObject.Find("Container").transform;
        var one = container.GetChild(0).GetComponent<Renderer>().sharedMaterial.color;
        var two = container.GetChild(1).GetComponent<Renderer>().sharedMaterial.color;
        Play("drag Circle(Clone)#1 Circle(Clone)#2");
        // The merged circle is added as the last child, at index 8.
        Assert.Equal(9, container.childCount);
        var merged = container.GetChild(8);
        Assert.Equal(14.142f, merged.localScale.x, 3);
        // The merged colour is the even mix of the two source circles' colours.
        Assert.Equal(Color.Lerp(one, two, 0.5f), merged.GetComponent<Renderer>().sharedMaterial.color);

        Play("load Cube", "wait 0.1", "pointer standard", "pointer redirect");
        // Each input reaches the camera on its own layer and refuses the other, and only the
        // standard input shows a cursor.
        Assert.Contains("[pointer] from Standard Input: Scene Camera takes it, Camera refuses it, Cursor shown", Output.ToString());
        Assert.Contains("[pointer] from Redirect Input: Scene Camera refuses it, Camera takes it, Cursor hidden", Output.ToString());
        Assert.False(Find<PointerCursor>().Shown);
    }
}
