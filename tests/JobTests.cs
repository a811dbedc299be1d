/*
 * Plays the game through Program.Run as a player would, one test per feature, and checks the
 * resulting materials, positions, angles and texts. The constructor clears held keys, unlocks the
 * cursor, clears the editor flag and loads the Game scene. It then runs one frame so every test
 * starts from a freshly built scene. Play runs a list of commands separated by a comma and a
 * space, and fails on any command Run rejects. The lookup helpers see only active objects.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;

// The engine state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job, played with the host's commands in the scenes that example/ builds.
public class JobTests
{
    public JobTests()
    {
        // Devices is static, so keys left held by one test would otherwise press into the next.
        Devices.held.Clear();
        Cursor.lockState = CursorLockMode.None;
        Application.isEditor = false;
        Scenes.Register();
        SceneManager.LoadScene("Game");
        // This frame destroys the old scene's roots and builds the new scene.
        Engine.Frame();
    }

    static void Play(string commands)
    {
        foreach (string command in commands.Split(", ")) Assert.Null(Program.Run(command));
    }

    /// <summary>
    /// This is looked up again on each use, because every scene load replaces the objects.
    /// </summary>
    static MaterialsController Materials => GameObject.FindGameObjectWithTag("GameController").GetComponent<MaterialsController>();

    static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

    static Vector3 Position(string name) => Find(name).transform.position;

    static Vector3 Angles(string name) => Find(name).transform.localEulerAngles;

    /// <summary>
    /// GetComponentInChildren checks the object itself first and then its children, so for a seller
    /// it finds the sign's text.
    /// </summary>
    static string Text(string name) => Find(name).transform.GetComponentInChildren<TMP_Text>().text;

    // Places the building where the camera, tilted 20° down, meets the ground.
    static void Place(string building) =>
        Play($"mouse 0 -4, press b, release b, click {building}, press leftButton, release leftButton, press escape, release escape");

    [Fact]
    public void WheatFarmProducesWheat()
    {
        Place("WheatFarm");
        Play("wait 100");
        // At 0.02 s a frame, 100 frames are 2 s, which is two one-second cycles of one wheat each.
        Assert.Equal(2, Materials.wheat);
    }

    [Fact]
    public void WellProducesWater()
    {
        // The well costs £300 and the game starts with £100.
        Materials.money = 300;
        Place("Well");
        Play("wait 100");
        Assert.Equal(2, Materials.water);
    }

    [Fact]
    public void FlourMillWaitsForEnoughWheat()
    {
        // The mill needs two wheat for each flour, so with one wheat, 150 frames (3 s) make
        // nothing.
        Place("FlourMill");
        Materials.wheat = 1;
        Play("wait 150");
        Assert.Equal((0, 1), (Materials.flour, Materials.wheat));
        Materials.wheat = 2;
        // Once two wheat are there, a single frame yields the flour.
        Play("wait 1");
        Assert.Equal((1, 0), (Materials.flour, Materials.wheat));
    }

    [Fact]
    public void BakerWaitsForFlourAndWater()
    {
        // The baker costs £500.
        Materials.money = 500;
        Place("Baker");
        Materials.flour = 2;
        Play("wait 200");
        Assert.Equal(0, Materials.bread);
        Materials.water = 1;
        Play("wait 1");
        // One bread uses two flour and one water.
        Assert.Equal((1, 0, 0), (Materials.bread, Materials.flour, Materials.water));
    }

    [Fact]
    public void MaterialsWindowShowsMaterialsAndMAddsMoneyOnlyInTheEditor()
    {
        Materials.bread = 3;
        Play("press m, release m");
        // Money is shown with a pound sign.
        Assert.Equal(["0", "0", "0", "3", "£100"], new[] { "WheatNumber", "FlourNumber", "WaterNumber", "BreadNumber", "MoneyNumber" }.Select(Text));
        Application.isEditor = true;
        Play("press m, release m");
        // In the editor, M raises the money from 100 to 1000100.
        Assert.Equal("£1000100", Text("MoneyNumber"));
    }

    [Fact]
    public void FlourSellerSellsABatchOnlyWithEnoughFlour()
    {
        Materials.flour = 4;
        // Mouse x -18 turns the player -90° at five degrees a unit, so the view points along -x at
        // the FlourSeller's box 2.5 units away. With 4 flour, a batch of 5 cannot be sold.
        Play("mouse -18 0, press leftButton, release leftButton");
        Assert.Equal((4, 100), (Materials.flour, Materials.money));
        Materials.flour = 6;
        Play("press leftButton, release leftButton");
        // 6 - 5 leaves 1 flour, and 100 + 10 makes £110.
        Assert.Equal((1, 110, true), (Materials.flour, Materials.money, Find("FlourSeller").GetComponent<ParticleSystem>().isPlaying));
        Assert.Equal("5 flour -> £10", Text("FlourSeller"));
    }

    [Fact]
    public void BreadSellerSellsABatchOnlyWithEnoughBread()
    {
        Materials.bread = 4;
        // +18 turns the player 90° toward the BreadSeller at x 3.
        Play("mouse 18 0, press leftButton, release leftButton");
        Assert.Equal((4, 100), (Materials.bread, Materials.money));
        Materials.bread = 5;
        Play("press leftButton, release leftButton");
        // 5 - 5 leaves 0 bread, and 100 + 60 makes £160.
        Assert.Equal((0, 160), (Materials.bread, Materials.money));
        Assert.Equal("5 bread -> £60", Text("BreadSeller"));
    }

    [Fact]
    public void BuildModePlacesBuildingsWhereTheViewPointsWhileMoneyLasts()
    {
        Play("mouse 0 -4, press b, release b");
        Assert.Equal(["£20", "£50", "£300", "£500"], new[] { "WheatFarmPrice", "FlourMillPrice", "WellPrice", "BakerPrice" }.Select(Text));
        Play("click WheatFarm, press leftButton, release leftButton, mouse 0 -2");
        // Tilted 20°, a ray from height 1.6 meets the ground at z = 1.6 / tan 20° ≈ 4.40. Two more
        // units tilt the camera to 30°, so the cursor moves to 1.6 / tan 30° ≈ 2.77. The farm cost
        // £20, leaving £80.
        Assert.Equal((4.40, 2.77, 80), (Math.Round(Position("WheatFarm(Clone)").z, 2), Math.Round(Position("BuildingCursor(Clone)").z, 2), Materials.money));
        Materials.money = 19;
        Play("press leftButton, release leftButton, press escape, release escape");
        // With £19 the £20 farm is not placed, and escape removes the cursor.
        Assert.Equal((1, 19, null), (Engine.objects.Count(o => o.name == "WheatFarm(Clone)"), Materials.money, Find("BuildingCursor(Clone)")));
    }

    [Fact]
    public void TabAndBToggleTheWindowsAndEscBacksOutOneStepAtATime()
    {
        Play("press tab, release tab");
        Assert.Null(Find("MaterialsWindow"));
        Play("press tab, release tab, mouse 0 -4, press b, release b, click WheatFarm, press b, release b, mouse 10 0");
        // With the building window open the mouse does not turn the player and the cursor stays
        // unlocked, and b closes the window again without a cursor.
        Assert.Equal((true, null, CursorLockMode.None, 0f), (Find("MaterialsWindow") != null, Find("BuildingCursor(Clone)"), Cursor.lockState, Angles("Player").y));
        Play("press escape, release escape");
        // Escape first closes the window and locks the cursor.
        Assert.Equal((null, CursorLockMode.Locked), (Find("BuildingWindow"), Cursor.lockState));
        Play("press b, release b, click WheatFarm, press escape, release escape");
        // With a cursor out, escape removes only the cursor and the game stays in its scene.
        Assert.Equal((null, "Game"), (Find("BuildingCursor(Clone)"), SceneManager.GetActiveScene().name));
        Play("press escape, release escape");
        // With nothing left to close, escape returns to the main menu with the cursor unlocked.
        Assert.Equal(("Main menu", CursorLockMode.None), (SceneManager.GetActiveScene().name, Cursor.lockState));
    }

    [Fact]
    public void WasdWalksWhereThePlayerFacesShiftSprintsAndAFallRespawns()
    {
        Play("press w, wait 49, release w, mouse 18 0, press w leftShift, wait 9, release w leftShift");
        // The player walks along z, turns 90°, then sprints briefly along x.
        Assert.Equal((1.99, 4.90), (Math.Round(Position("Player").x, 2), Math.Round(Position("Player").z, 2)));
        Play("press w leftShift, wait 300, release w leftShift");
        // This passes x 50, the edge of the ground.
        Assert.True(Position("Player").x > 50);
        Play("wait 200");
        // After the fall the player is back at the origin.
        Assert.Equal(new Vector3(0, 0, 0), Position("Player"));
    }

    [Fact]
    public void SpaceJumpsAndThePlayerLandsAgain()
    {
        Play("press space, release space, wait 5");
        Assert.True(Position("Player").y > 0.5f);
        Play("wait 100");
        // Landing ends at exactly y 0, because the controller snaps to the ray's hit point on the
        // ground.
        Assert.Equal(0, Position("Player").y);
    }

    [Fact]
    public void MouseTurnsThePlayerAndTiltsTheCameraUpTo90Degrees()
    {
        Play("mouse 10 -4");
        // Ten units turn the player 50° and -4 tilts the camera 20° down, five degrees a unit.
        Assert.Equal((CursorLockMode.Locked, 50f, 20f), (Cursor.lockState, Angles("Player").y, Angles("Camera").x));
        Play("mouse 0 -100");
        // A further 500° of tilt stops at 90.
        Assert.Equal(90, Angles("Camera").x);
    }

    [Fact]
    public void FlourMillSailsTurn()
    {
        Place("FlourMill");
        float before = Angles("Sails").z;
        Play("wait 1");
        // The sails, with speed 2, turn 2° about z in one frame.
        Assert.Equal(before + 2, Angles("Sails").z);
    }

    [Fact]
    public void MainMenuPlayLoadsTheGameAndQuitQuits()
    {
        SceneManager.LoadScene("Main menu");
        // The menu is built during the wait. Run's own frame after the click then loads Game.
        Play("wait 1, click Play");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        SceneManager.LoadScene("Main menu");
        bool quit = false;
        Application.quitting += () => quit = true;
        Play("wait 1, click Quit");
        Assert.True(quit);
    }
}
