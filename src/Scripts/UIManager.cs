/*
 * Wires three actions from a Controls instance to toggle a materials window and a building window,
 * and to handle exit. Opening the building window frees the cursor, disables every MouseLook and
 * leaves build mode. Closing it locks the cursor and re-enables them. Exit first leaves build mode
 * if active, otherwise closes the building window, otherwise loads the main menu through
 * AppManager.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
    // We are using the NEW INPUT SYSTEM!!!!!!!
    private Controls controls;

    [SerializeField] private GameObject materialsWindow;
    [SerializeField] private GameObject buildingWindow;
    [SerializeField] private MouseLook[] mouseLookInstances;
    [SerializeField] private BuildingManager buildingManager;
    /// <summary>
    /// Fetched from this same GameObject in Awake; Exit uses it to change scene.
    /// </summary>
    private AppManager appManager;

    private void enableMouse()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;

        foreach(MouseLook mouseLookInstance in mouseLookInstances)
        {
            mouseLookInstance.enabled = false;
        }
    }

    private void disableMouse()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;

        foreach(MouseLook mouseLookInstance in mouseLookInstances)
        {
            mouseLookInstance.enabled = true;
        }
    }

    private void ToggleMaterialsUI() {
        materialsWindow.SetActive(!materialsWindow.activeSelf);
    }
    
    public void ToggleBuildingUI() {
        buildingWindow.SetActive(!buildingWindow.activeSelf);

        // activeSelf already holds the new state, so true means the window was just opened.
        if(buildingWindow.activeSelf) {
            enableMouse();
            buildingManager.ExitBuildMode();
        }
        else {
            disableMouse();
        }
    }

    private void Exit() {
        // If we are in build mode, we should exit without shutting any windows
        if(buildingManager.inBuildMode) {
            buildingManager.ExitBuildMode();
        }
        else {
            // Only with build mode off and the building window already closed does Exit leave the
            // scene.
            if(buildingWindow.activeSelf) {
                disableMouse();
                buildingWindow.SetActive(false);
            }
            else {
                enableMouse();
                appManager.ChangeScene("Main menu");
            }
        }
    }

    private void Awake() {
        // Must exist before OnEnable, which subscribes handlers to its actions.
        controls = new Controls();
        appManager = GetComponent<AppManager>();
    }

    private void OnEnable() {
        // RESOURCE CONTROL!!
        controls.Player.OpenMaterialsWindow.performed += context => ToggleMaterialsUI();
        controls.Player.OpenMaterialsWindow.Enable();

        // BUILDING CONTROL!!
        controls.Player.OpenBuildingWindow.performed += context => ToggleBuildingUI();
        controls.Player.OpenBuildingWindow.Enable();

        // EXIT CONTROL!!
        controls.Player.Exit.performed += context => Exit();
        controls.Player.Exit.Enable();
    }

    private void OnDisable() {
        controls.Player.OpenMaterialsWindow.Disable();
        controls.Player.OpenBuildingWindow.Disable();
        controls.Player.Exit.Disable();
    }

    private void Start() {
        // Sets the starting state whatever the scene had: materials shown, building hidden.
        materialsWindow.SetActive(true);
        buildingWindow.SetActive(false);
    }
}
