/*
 * Turns flour and water from the shared MaterialsController into bread on a timer. The timer is a
 * countdown stepped on each fixed physics step.
 */
using UnityEngine;

public class BreadProducer : MonoBehaviour
{
    private MaterialsController materialsController;
    private float countDown;
    [SerializeField] private float secondsPerProductionCycle;
    [SerializeField] private int productsPerProductionCycle;
    /// <summary>
    /// Index 0 is the flour needed per cycle and index 1 is the water, so the array needs at least
    /// two entries.
    /// </summary>
    [SerializeField] private int[] ingredientsPerProductionCycle;
    // Start is called before the first frame update
    void Start()
    {
        materialsController = GameObject.FindGameObjectWithTag("GameController").GetComponent<MaterialsController>();
        countDown = secondsPerProductionCycle;
    }

    void FixedUpdate()
    {
        countDown -= Time.fixedDeltaTime;
        // While ingredients are short the countdown keeps falling below zero, so a cycle completes
        // on the first step that stock is enough.
        if (countDown <= 0 && materialsController.flour >= ingredientsPerProductionCycle[0] && materialsController.water >= ingredientsPerProductionCycle[1])
        {
            materialsController.bread += productsPerProductionCycle;
            materialsController.flour -= ingredientsPerProductionCycle[0];
            materialsController.water -= ingredientsPerProductionCycle[1];
            countDown = secondsPerProductionCycle;
        }
    }
}
