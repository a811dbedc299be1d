/*
 * Adds wheat to the shared MaterialsController once per cycle, lowering a countdown by the fixed
 * timestep on every physics step.
 */
using UnityEngine;

public class WheatProducer : MonoBehaviour
{
    private MaterialsController materialsController;
    private float countDown;
    [SerializeField] private float secondsPerProductionCycle;
    [SerializeField] private int productsPerProductionCycle;
    // Start is called before the first frame update
    void Start()
    {
        materialsController = GameObject.FindGameObjectWithTag("GameController").GetComponent<MaterialsController>();
        // Starting at the full period delays the first harvest by one cycle instead of producing
        // at once.
        countDown = secondsPerProductionCycle;
    }

    void FixedUpdate()
    {
        countDown -= Time.fixedDeltaTime;
        if (countDown <= 0)
        {
            materialsController.wheat += productsPerProductionCycle;
            countDown = secondsPerProductionCycle;
        }
    }
}
