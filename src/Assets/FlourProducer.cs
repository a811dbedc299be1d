/*
 * Converts wheat from the shared MaterialsController into flour once per cycle. The cycle is timed
 * by a countdown stepped on each fixed physics step.
 */
using UnityEngine;

public class FlourProducer : MonoBehaviour
{
    private MaterialsController materialsController;
    private float countDown;
    [SerializeField] private float secondsPerProductionCycle;
    [SerializeField] private int productsPerProductionCycle;
    [SerializeField] private int[] ingredientsPerProductionCycle;
    // Start is called before the first frame update
    void Start()
    {
        materialsController = GameObject.FindGameObjectWithTag("GameController").GetComponent<MaterialsController>();
        countDown = secondsPerProductionCycle;
    }

    void FixedUpdate()
    {
        // With secondsPerProductionCycle 2 and a fixed step of 0.02 s, a cycle is ready after 100
        // steps.
        countDown -= Time.fixedDeltaTime;
        // Only index 0 of the ingredient array, the wheat needed, is read.
        if (countDown <= 0 && materialsController.wheat >= ingredientsPerProductionCycle[0])
        {
            materialsController.flour += productsPerProductionCycle;
            materialsController.wheat -= ingredientsPerProductionCycle[0];
            countDown = secondsPerProductionCycle;
        }
    }
}
