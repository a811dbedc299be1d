/*
 * Builds the two scenes in code. Register maps each scene name to a builder, which the scene
 * manager runs when that scene loads. MainMenu wires the Play and Quit buttons to an AppManager.
 * Game creates the ground, the player and camera, two sellers, the UI windows, four inactive
 * building prefabs and the build buttons, and hands references between components with Set. Set
 * writes fields by name through reflection, so the names must match the scripts' fields exactly.
 */
using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// What Unity's scene files hold: each scene's objects, with their serialized fields.
public static class Scenes
{
    public static void Register()
    {
        SceneManager.builders["Main menu"] = MainMenu;
        SceneManager.builders["Game"] = Game;
    }

    static void MainMenu()
    {
        GameObject menu = new("Menu");
        AppManager appManager = menu.AddComponent<AppManager>();
        // ChangeScene only asks for the Game scene; it is built at the start of the next frame.
        Child("Play", menu).AddComponent<Button>().onClick = () => appManager.ChangeScene("Game");
        Child("Quit", menu).AddComponent<Button>().onClick = appManager.Quit;
    }

    static void Game()
    {
        // The tests find the MaterialsController through this tag.
        GameObject gameController = new("GameController") { tag = "GameController" };
        // The ground box is 100 by 1 by 100 and centred at y -0.5, so its top is at y 0, where the
        // player's feet rest. Past 50 units from the origin on x or z there is nothing to stand
        // on.
        Child("Ground", null, -0.5f).AddComponent<BoxCollider>().size = new(100, 1, 100);
        GameObject player = new("Player");
        player.AddComponent<CharacterController>();
        player.AddComponent<GravityForCharController>();
        Set(player.AddComponent<PlayerMovement>(), "normalSpeed", 5f, "sprintSpeed", 10f, "jumpPower", 10f);
        // The camera sits 1.6 above the player's feet as a child, so it turns with the player and
        // casts rays from that height.
        GameObject cameraObject = Child("Camera", player, 1.6f);
        Camera cam = cameraObject.AddComponent<Camera>();
        // The player turns about y and the camera tilts about x. The axes field is an enum, which
        // Set parses from the given name.
        MouseLook[] mouseLooks = { Set(player.AddComponent<MouseLook>(), "axes", "mouseX"), Set(cameraObject.AddComponent<MouseLook>(), "axes", "mouseY") };
        Set(cameraObject.AddComponent<InteractionMaster>(), "maxInteractReachDistance", 5f, "cam", cam);
        // The sellers stand at x -3 and x 3 on the player's left and right. At y 1 with a 1 by 2
        // by 1 box, each spans y 0 to 2, which covers a camera ray from height 1.6.
        Set(Seller<SellFlour>("FlourSeller", -3), "flourSellPrice", 10, "numberToSell", 5);
        Set(Seller<SellBread>("BreadSeller", 3), "breadSellPrice", 60, "numberToSell", 5);

        // Both windows start active, so the materials window is shown when the game begins.
        GameObject canvas = new("Canvas"), materialsWindow = Child("MaterialsWindow", canvas), buildingWindow = Child("BuildingWindow", canvas);
        MaterialsController materialsController = Set(gameController.AddComponent<MaterialsController>(), "money", 100);
        foreach (string material in new[] { "wheat", "flour", "water", "bread", "money" })
            Set(materialsController, material + "Number", Text(char.ToUpper(material[0]) + material.Substring(1) + "Number", materialsWindow));
        gameController.AddComponent<AppManager>();
        UIManager uiManager = gameController.AddComponent<UIManager>();
        BuildingManager buildingManager = gameController.AddComponent<BuildingManager>();
        Set(uiManager, "materialsWindow", materialsWindow, "buildingWindow", buildingWindow, "mouseLookInstances", mouseLooks, "buildingManager", buildingManager);

        // The prefabs stay inactive, so the engine never wakes or updates them; only their clones
        // take part in the game.
        GameObject wheatFarm = Prefab("WheatFarm"), flourMill = Prefab("FlourMill"), well = Prefab("Well"), baker = Prefab("Baker");
        Set(wheatFarm.AddComponent<WheatProducer>(), "secondsPerProductionCycle", 1f, "productsPerProductionCycle", 1);
        Set(flourMill.AddComponent<FlourProducer>(), "secondsPerProductionCycle", 2f, "productsPerProductionCycle", 1, "ingredientsPerProductionCycle", new[] { 2 });
        Set(Child("Sails", flourMill).AddComponent<TurnWindmill>(), "speed", 2f);
        Set(well.AddComponent<WaterProducer>(), "secondsPerProductionCycle", 1f, "productsPerProductionCycle", 1);
        Set(baker.AddComponent<BreadProducer>(), "secondsPerProductionCycle", 3f, "productsPerProductionCycle", 1, "ingredientsPerProductionCycle", new[] { 2, 1 });
        Set(buildingManager, "buildingCursorPrefab", Prefab("BuildingCursor"), "wheatFarm", wheatFarm, "flourMill", flourMill, "well", well, "baker", baker,
            "cam", cam, "uiManager", uiManager, "materialsController", materialsController);
        foreach (string building in new[] { "WheatFarm", "FlourMill", "Well", "Baker" })
        {
            GameObject button = Child(building, buildingWindow);
            button.AddComponent<Button>().onClick = () => buildingManager.Build(building);
            // For "WheatFarm" this sets the field wheatFarmPrice to a text named WheatFarmPrice
            // under the button. The foreach variable is fresh on each pass, so each click lambda
            // builds its own building.
            Set(buildingManager, char.ToLower(building[0]) + building.Substring(1) + "Price", Text(building + "Price", button));
        }
    }

    static GameObject Child(string name, GameObject parent, float y = 0)
    {
        GameObject child = new(name);
        // A null parent makes a root object, and y is then a world height.
        child.transform.parent = parent?.transform;
        child.transform.localPosition = new(0, y, 0);
        return child;
    }

    static TMP_Text Text(string name, GameObject parent) => Child(name, parent).AddComponent<TMP_Text>();

    static T Seller<T>(string tag, float x) where T : MonoBehaviour, new()
    {
        // The tag equals the name.
        GameObject seller = new(tag) { tag = tag };
        seller.transform.position = new(x, 1, 0);
        seller.AddComponent<BoxCollider>().size = new(1, 2, 1);
        seller.AddComponent<ParticleSystem>();
        // The sign text is a child of the seller.
        return Set(seller.AddComponent<T>(), "conversionText", Text("Sign", seller));
    }

    // A prefab is an inactive object.
    static GameObject Prefab(string name)
    {
        GameObject prefab = new(name);
        prefab.SetActive(false);
        return prefab;
    }

    // Sets serialized fields by name, as Unity's scene loading does.
    static T Set<T>(T component, params object[] fields) where T : Component
    {
        // The arguments alternate between a field name and its value; an odd count runs past the
        // end of the array.
        for (int i = 0; i < fields.Length; i += 2)
        {
            FieldInfo field = component.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // Enum fields take the name of a member, such as "mouseX". Any other value must
            // already have the field's type, so a float field needs 5f and not 5, or SetValue
            // throws.
            field.SetValue(component, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, (string)fields[i + 1]) : fields[i + 1]);
        }
        return component;
    }
}
