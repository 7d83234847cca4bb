/*
 * Each test plays the game as a new player by feeding typed lines to Game.Do and reading back what
 * they print to the console. Play captures that output, Line picks one object's line from the last
 * screen in it, and At reads the coordinates from such a line. The game, the save and the prefs
 * are static and shared, so the constructor has to clear the saved prefs file before it starts the
 * game, and Dispose has to drop the server before the next test starts. Helpers like toShop and
 * Fly replay the same menu clicks to reach the shop or a level.
 */
using UnityEngine;
using Xunit;

// Each test is a new player on a new save, playing the start's scenes by typed lines.
public class Jobs : IDisposable
{
    public Jobs()
    {
        // The prefs file is removed before the start, so the start sees no save and shows the name
        // panel, as the second test checks.
        File.Delete("PlayerPrefs.json");
        Game.Start();
    }

    public void Dispose()
    {
        // The server is disposed and the field cleared, so the next test's start does not find
        // this test's server.
        Game.server.Dispose();
        Game.server = null;
    }

    // What the player's lines printed.
    static string Play(params string[] lines)
    {
        // Output is captured across all lines at once, so the text can hold several screens; Line
        // searches only from the last "== " header onward.
        var stdout = Console.Out;
        var w = new StringWriter();
        Console.SetOut(w);
        foreach (var l in lines) Game.Do(l);
        // The real console is put back so xUnit and later tests print normally.
        Console.SetOut(stdout);
        return w.ToString();
    }

    // The object's line on the last screen, or null when it is not shown.
    static string Line(string printed, string name) =>
        printed[printed.LastIndexOf("== ")..].Split('\n').FirstOrDefault(l => l.Split(' ')[0] == name);

    /// <summary>
    /// Naming the player, confirming and tapping to play ends on the "== shop" screen, as the name
    /// test asserts.
    /// </summary>
    static readonly string[] toShop = { "type Name Annie", "click Confirm", "click TapToPlay" };

    /// <summary>
    /// From the shop it opens the level map and plays the current level, then sends the given lines
    /// while flying.
    /// </summary>
    static string Fly(params string[] lines) => Play(toShop.Concat(new[] { "click Levels", "click Play" }).Concat(lines).ToArray());

    static float[] At(string line)
    {
        // For "Marker at (-3.00, 0.00, 0.00)", i lands on "-3.00", the slice ends before ")", and
        // splitting on ", " gives [-3, 0, 0].
        int i = line.IndexOf(" at (") + 5;
        return line[i..line.IndexOf(')', i)].Split(", ").Select(float.Parse).ToArray();
    }

    [Fact]
    public void SaveKeepsTheBetterTimeAndTheFirstUnplayedLevelIsCurrent()
    {
        // Times are per level index, and a time on level 1 leaves currentLevel at 0 because level
        // 0 is still unplayed.
        SaveManager.UnlockLevel(1, 5);
        Assert.Equal(0, SaveManager.currentLevel);
        SaveManager.UnlockLevel(0, 7);
        // A slower 9 after 7 is dropped, and a faster 6 replaces it, so a lower time counts as
        // better.
        SaveManager.UnlockLevel(0, 9);
        Assert.Equal(7, Helper.getData.levels[0]);
        SaveManager.UnlockLevel(0, 6);
        Assert.Equal(6, Helper.getData.levels[0]);
        // Levels 0 and 1 both have times now, so the first unplayed index is 2.
        Assert.Equal(2, SaveManager.currentLevel);
    }

    [Fact]
    public void FirstStartMakesANewSaveThatLaterStartsKeep()
    {
        Assert.NotNull(Line(Play("screen"), "NamePanel"));
        Assert.Equal(new float[3], Helper.getData.levels);
        // The new save starts with 600 coins, and drone 0 and colour 0 are current.
        var s = Play(toShop.Concat(new[] { "screen" }).ToArray());
        Assert.Equal("Coins \"600\"", Line(s, "Coins"));
        Assert.Equal("Drone0Info \"CURRENT\"", Line(s, "Drone0Info"));
        Assert.Equal("Color0Info \"CURRENT\"", Line(s, "Color0Info"));
        // This buys colour 1, so after the restart the coins are 500 and colour 1 is owned.
        Play("click Color1");

        // Starting again without deleting the file keeps the name, so no name panel shows.
        Game.Start();
        s = Play("screen");
        Assert.Null(Line(s, "NamePanel"));
        s = Play("click TapToPlay", "screen");
        Assert.Equal("Coins \"500\"", Line(s, "Coins"));
        Assert.Equal("Color1Info \"UNLOCKED\"", Line(s, "Color1Info"));
    }

    [Fact]
    public void NameIsRefusedAtThreeCharactersThenEscapedAndKeptToSix()
    {
        // A three-letter name is refused, and clicking the panel does not close it.
        var s = Play("type Name Bob", "click Confirm", "click NamePanel", "screen");
        Assert.Equal("== MainMenu", Line(s, "=="));
        Assert.NotNull(Line(s, "NamePanel"));
        // "A b&cdef" is escaped to "A+b%26cdef" and then cut to its first six characters, which
        // gives "A+b%26".
        s = Play("type Name A b&cdef", "click Confirm", "screen");
        Assert.Equal("A+b%26", PlayerPrefs.GetString("name"));
        Assert.NotNull(Line(s, "TapToPlay"));
        Assert.Null(Line(s, "NamePanel"));
        Assert.Equal("== shop", Line(Play("click TapToPlay", "screen"), "=="));
    }

    [Fact]
    public void ShopShowsItemsCoinsTheCurrentModelAndTurns()
    {
        var s = Play(toShop.Concat(new[] { "screen" }).ToArray());
        Assert.Equal("Drone1Info \"BUY\"", Line(s, "Drone1Info"));
        Assert.Equal("Drone1Cost \"300\"", Line(s, "Drone1Cost"));
        // Drone 0 shows both materials white, and the other models stay hidden.
        Assert.Equal("Model0 RGBA(1, 1, 1, 1) RGBA(1, 1, 1, 1)", Line(s, "Model0"));
        Assert.Null(Line(s, "Model1"));
        Assert.StartsWith("Camera turned", Line(s, "Camera"));
        // One second of waiting changes the camera line, so the shop camera keeps turning.
        Assert.NotEqual(Line(s, "Camera"), Line(Play("wait 1", "screen"), "Camera"));
    }

    [Fact]
    public void BuyingTakesTheCostAndSavesTheUnlockUnlessCoinsAreShort()
    {
        // Drone 1 costs 300, which takes the 600 coins down to 300.
        var s = Play(toShop.Concat(new[] { "click Drone1", "screen" }).ToArray());
        Assert.Equal("Coins \"300\"", Line(s, "Coins"));
        Assert.Equal("Drone1Info \"UNLOCKED\"", Line(s, "Drone1Info"));
        Assert.True(Helper.getData.drones[1]);
        // With 300 coins, drone 2 stays unbought and its unlock is not saved.
        s = Play("click Drone2", "screen");
        Assert.Equal("Coins \"300\"", Line(s, "Coins"));
        Assert.Equal("Drone2Info \"BUY\"", Line(s, "Drone2Info"));
        Assert.False(Helper.getData.drones[2]);
    }

    [Fact]
    public void ChoosingAnOwnedItemMakesItCurrentAndShowsIt()
    {
        // The first click on each item buys it, and the second makes it current.
        var s = Play(toShop.Concat(new[] { "click Drone1", "click Color1", "click Drone1", "click Color1", "screen" }).ToArray());
        Assert.Equal("Drone1Info \"CURRENT\"", Line(s, "Drone1Info"));
        Assert.Equal("Drone0Info \"UNLOCKED\"", Line(s, "Drone0Info"));
        Assert.Equal("Color1Info \"CURRENT\"", Line(s, "Color1Info"));
        Assert.Null(Line(s, "Model0"));
        // Colour 1 is red on the model's second material, while the first stays white.
        Assert.Equal("Model1 RGBA(1, 1, 1, 1) RGBA(1, 0, 0, 1)", Line(s, "Model1"));
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("currentDrone"), PlayerPrefs.GetInt("currentColor")));
    }

    [Fact]
    public void MapColoursLevelsSelectsPlayableOnesAndPlays()
    {
        // With a time only on level 0, its map entry is green, level 2 is white as the current
        // one, and level 3 is red.
        SaveManager.UnlockLevel(0, 3.5f);
        // Clicking the red level 3 keeps level 2 selected.
        var s = Play(toShop.Concat(new[] { "click Levels", "click Level3", "wait 1", "screen" }).ToArray());
        Assert.EndsWith("RGBA(0, 1, 0, 1) RGBA(1, 1, 1, 1)", Line(s, "Level1"));
        Assert.EndsWith("RGBA(1, 1, 1, 1) RGBA(1, 1, 1, 1)", Line(s, "Level2"));
        Assert.EndsWith("RGBA(1, 0, 0, 1) RGBA(1, 1, 1, 1)", Line(s, "Level3"));
        Assert.Equal("LevelNumber \"2\"", Line(s, "LevelNumber"));
        s = Play("click Level1", "wait 1", "screen");
        Assert.Equal("LevelNumber \"1\"", Line(s, "LevelNumber"));
        Assert.Equal("Record \"3.500\"", Line(s, "Record"));
        // Choosing level 1 shows its 3.5 record and moves the marker to x -3.
        Assert.Equal("Marker at (-3.00, 0.00, 0.00)", Line(s, "Marker"));
        Assert.NotNull(Line(Play("click Play", "screen"), "Level1"));
    }

    [Fact]
    public void TheChosenDroneFliesAndTheCameraFollows()
    {
        // Level 0 has a time, so Fly plays level 2 with drone 2 in colour 3, which is blue on its
        // second material.
        PlayerPrefs.SetInt("currentDrone", 2);
        PlayerPrefs.SetInt("currentColor", 3);
        SaveManager.UnlockLevel(0, 9);
        var s = Fly("key Horizontal -1", "wait 1", "screen");
        Assert.NotNull(Line(s, "Level2"));
        Assert.EndsWith("RGBA(0, 0, 1, 1)", Line(s, "Drone2"));
        // The clock counts down from 30, so one second in shows 29.
        Assert.Equal("Time \"29\"", Line(s, "Time"));
        float[] d = At(Line(s, "Drone2")), c = At(Line(s, "Camera"));
        Assert.InRange(d[0], -3, -2);
        Assert.InRange(c[0] - d[0], -1, 1);
        d = At(Line(Play("key Horizontal 0", "key Vertical -1", "wait 2", "screen"), "Drone2"));
        Assert.InRange(d[2], 2.4f, 2.6f);
        // The joystick and the Up button are held for one second, and the drone ends above height
        // 6 with z past 4.
        s = Play("key Vertical 0", "press Joystick 250 250", "press Up", "wait 1", "release Up", "release Joystick", "screen");
        d = At(Line(s, "Drone2"));
        Assert.True(d[1] > 6 && d[2] > 4);
        // A downward swipe (screen y from 300 to 100) lowers the drone below 4, and an upward one
        // brings it back to between 6 and 8.
        d = At(Line(Play("swipe 400 300 400 100", "wait 2", "screen"), "Drone2"));
        Assert.True(d[1] < 4);
        d = At(Line(Play("swipe 400 100 400 300", "wait 4", "screen"), "Drone2"));
        Assert.InRange(d[1], 6, 8);
    }

    [Fact]
    public void JoystickInputIsClampedToLengthOne()
    {
        // A press far from the joystick still moves the drone only between 2 and 3 in one second,
        // the same range as full key input.
        float x = At(Line(Fly("press Joystick 650 150", "wait 1", "screen"), "Drone0"))[0];
        Assert.InRange(x, 2, 3);
    }

    [Fact]
    public void SwipeShorterThanMinMoveIsIgnored()
    {
        // A 50-pixel swipe leaves the height at its starting 2.
        Assert.Equal(2, At(Line(Fly("swipe 400 300 400 350", "wait 1", "screen"), "Drone0"))[1]);
    }

    [Fact]
    public void FlyingThroughARingPlaysItsPickupAndAddsItsBonus()
    {
        var s = Fly("key Vertical 1", "wait 2.5", "screen");
        Assert.Contains("Ring plays pickup", s);
        // The ring adds 10 coins to 600 and is removed from the scene.
        Assert.Equal("Coins \"610\"", Line(s, "Coins"));
        Assert.Null(Line(s, "Ring"));
    }

    [Fact]
    public void TheFinishWinsTheLevel()
    {
        var s = Fly("key Vertical 1", "wait 5", "screen");
        // The +110 reward takes the coins from 600 to 710, the flight hud is hidden, and level 1
        // becomes current.
        Assert.Equal("WinCoins \"+110\"", Line(s, "WinCoins"));
        Assert.Equal("Coins \"710\"", Line(s, "Coins"));
        Assert.Null(Line(s, "Time"));
        Assert.Null(Line(s, "Joystick"));
        Assert.InRange(Helper.getData.levels[0], 3, 5);
        Assert.Equal(1, SaveManager.currentLevel);
        Assert.DoesNotContain("an ad", s);
    }

    [Fact]
    public void WinsArePostedAndTheBoardShowsNewestFirst()
    {
        // Annie posts a time, then a new save as Bobby wins the same level; the board lists Bobby
        // first.
        Fly("key Vertical 1", "wait 5");
        File.Delete("PlayerPrefs.json");
        Game.Start();
        var s = Play("type Name Bobby", "click Confirm", "click TapToPlay", "click Levels", "click Play", "key Vertical 1", "wait 5", "screen");
        Assert.Equal("Names \"Bobby/Annie/\"", Line(s, "Names"));
        Assert.Equal("Times \"4/4/\"", Line(s, "Times"));
    }

    [Fact]
    public void AnObstacleLosesWithTheRingCoinsOnly()
    {
        // Steering right into an obstacle misses the ring, so the loss pays nothing and the
        // current level stays 0.
        var s = Fly("key Vertical 1", "key Horizontal 1", "wait 2", "screen");
        Assert.Equal("LoseCoins \"+0\"", Line(s, "LoseCoins"));
        Assert.Equal("Coins \"600\"", Line(s, "Coins"));
        Assert.Null(Line(s, "Time"));
        Assert.Equal(0, SaveManager.currentLevel);
    }

    [Fact]
    public void RunningOutOfTimeLosesAndShowsAnAdAfterThirtySeconds()
    {
        // No lose panel at 29 seconds; after 30.1 it shows, along with an ad.
        var s = Fly("wait 29", "screen");
        Assert.Null(Line(s, "LosePanel"));
        s = Play("wait 1.1", "screen");
        Assert.NotNull(Line(s, "LosePanel"));
        Assert.Contains("[an ad is shown]", s);
    }

    [Fact]
    public void EndPanelsAndMenusLoadTheirScenesButNoLevelAfterTheLast()
    {
        // With levels 0 and 1 timed, Fly plays the last level, and Next after winning it keeps the
        // win panel.
        SaveManager.UnlockLevel(0, 9);
        SaveManager.UnlockLevel(1, 9);
        var s = Fly("key Vertical 1", "wait 5", "click Next", "screen");
        Assert.NotNull(Line(s, "WinPanel"));
        // Vertical is still held from Fly, so after Retry and Horizontal 0 the drone flies
        // straight; winning level 1 and clicking Next loads level 2.
        s = Play("click Map", "click Shop", "click Menu", "click TapToPlay", "click Levels", "click Level1", "wait 1", "click Play",
            "key Horizontal 1", "wait 2", "click Retry", "key Horizontal 0", "screen");
        Assert.Equal("Time \"30\"", Line(s, "Time"));
        Assert.NotNull(Line(s, "Level1"));
        s = Play("wait 5", "click Next", "screen");
        Assert.NotNull(Line(s, "Level2"));
    }
}
