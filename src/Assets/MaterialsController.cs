/*
 * Holds the shared stock counts, which producers, sellers and BuildingManager change directly, and
 * copies them to the UI labels every frame.
 */
using UnityEngine;
using TMPro;

public class MaterialsController : MonoBehaviour
{
    public int wheat;
    public int flour;
    public int water;
    public int bread;
    public int money;

    [SerializeField] private TMP_Text wheatNumber;
    [SerializeField] private TMP_Text flourNumber;
    [SerializeField] private TMP_Text moneyNumber;
    [SerializeField] private TMP_Text waterNumber;
    [SerializeField] private TMP_Text breadNumber;

    // Update is called once per frame
    void Update()
    {
        wheatNumber.text = wheat.ToString();
        flourNumber.text = flour.ToString();
        waterNumber.text = water.ToString();
        breadNumber.text = bread.ToString();
        // Money is shown with a pound sign; the other counts are bare numbers.
        moneyNumber.text = "£" + money.ToString();
        // In the editor only, pressing M adds 1,000,000 money.
        if (Input.GetKeyDown(KeyCode.M) && Application.isEditor) money += 1000000;
    }
}
