/*
 * Lets the player buy buildings and place them at the point under the screen centre. Build enters
 * build mode and starts the waitForClick coroutine. Each frame that coroutine moves a cursor
 * object, and on a primary click with enough money it spawns the chosen prefab and deducts its
 * cost. It keeps running, so several buildings can be placed, until ExitBuildMode clears
 * inBuildMode and destroys the cursor. Costs live in buildingCosts, keyed by the same strings the
 * placement switch matches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.InputSystem;
using TMPro;

public class BuildingManager : MonoBehaviour
{
    [SerializeField] private GameObject buildingCursorPrefab;
    [SerializeField] private GameObject wheatFarm;
    [SerializeField] private GameObject flourMill;
    [SerializeField] private GameObject baker;
    [SerializeField] private GameObject well;
    [SerializeField] private Camera cam;
    [SerializeField] private UIManager uiManager;
    [SerializeField] private MaterialsController materialsController;
    [SerializeField] private TMP_Text wheatFarmPrice;
    [SerializeField] private TMP_Text flourMillPrice;
    [SerializeField] private TMP_Text bakerPrice;
    [SerializeField] private TMP_Text wellPrice;

    public Dictionary<string, int> buildingCosts;
    private Controls controls;
    private InputAction click;
    private GameObject buildingCursor;
    public bool inBuildMode;


    private void Awake()
    {
        // Created in Awake because Unity runs Awake before OnEnable, which reads controls to
        // enable the click action.
        controls = new Controls();
        // Keys must match the buildingType strings passed to Build and the cases in waitForClick;
        // a missing key throws when a placement click is checked.
        buildingCosts = new Dictionary<string, int>{ { "WheatFarm", 20}, {"FlourMill", 50}, {"Well", 300}, {"Baker", 500} };
        wheatFarmPrice.text = "£" + buildingCosts["WheatFarm"].ToString();
        flourMillPrice.text = "£" + buildingCosts["FlourMill"].ToString();
        bakerPrice.text = "£" + buildingCosts["Baker"].ToString();
        wellPrice.text = "£" + buildingCosts["Well"].ToString();
    }

    private void OnEnable()
    {
        click = controls.Player.PrimaryClick;
        click.Enable();
    }

    private void OnDisable()
    {
        click.Disable();
    }
    public void Build(string buildingType)
    {
        // Calls are ignored while already placing, so only one cursor and one coroutine exist at a
        // time.
        if (!inBuildMode)
        {
            uiManager.ToggleBuildingUI();
            // Integer division gives the centre pixel; for example, a 1920x1080 camera gives (960,
            // 540).
            Vector3 screenCentre = new Vector3(cam.pixelWidth / 2, cam.pixelHeight / 2, 0);
            if (Physics.Raycast(cam.ScreenPointToRay(screenCentre), out RaycastHit hit))
            {
                inBuildMode = true;
                buildingCursor = Instantiate(buildingCursorPrefab, hit.point, Quaternion.identity);
                StartCoroutine(waitForClick(buildingCursor, buildingType));
            }
        }
    }
    private IEnumerator waitForClick(GameObject buildingCursor, string buildingType)
    {
        while (inBuildMode)
        {
            Vector3 screenCentre = new Vector3(cam.pixelWidth / 2, cam.pixelHeight / 2, 0);
            if (Physics.Raycast(cam.ScreenPointToRay(screenCentre), out RaycastHit hit))
            {
                buildingCursor.transform.position = hit.point;
            }
            // Money is checked only on the click frame, and build mode stays on after a purchase,
            // so buildings can be placed one after another.
            if (click.WasPerformedThisFrame() && materialsController.money >= buildingCosts[buildingType])
            {
                switch (buildingType)
                {
                    case "WheatFarm":
                        Instantiate(wheatFarm, buildingCursor.transform.position, Quaternion.identity);
                        break;
                    case "FlourMill":
                        Instantiate(flourMill, buildingCursor.transform.position, Quaternion.identity);
                        break;
                    case "Well":
                        Instantiate(well, buildingCursor.transform.position, Quaternion.identity);
                        break;
                    case "Baker":
                        Instantiate(baker, buildingCursor.transform.position, Quaternion.identity);
                        break;
                }
                materialsController.money -= buildingCosts[buildingType];
            }
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Clearing the flag lets the coroutine leave its loop at the next check after its end-of-frame
    /// wait.
    /// </summary>
    public void ExitBuildMode()
    {
        inBuildMode = false;
        Destroy(buildingCursor);
    }
}
