/*
 * Trades a fixed batch of bread for a fixed amount of money when Sell is called, and plays a
 * particle effect when the sale goes through.
 */
using UnityEngine;
using TMPro;

public class SellBread : MonoBehaviour
{
    public int breadSellPrice; 
    public int numberToSell;
    [SerializeField] private TMP_Text conversionText;
    private MaterialsController materialsController;
    public void Sell() 
    {
        // If fewer than numberToSell loaves are held, nothing happens, so a sale is all or
        // nothing.
        if (materialsController.bread >= numberToSell)
        {
            GetComponentInChildren<ParticleSystem>().Play();
            materialsController.bread -= numberToSell;
            materialsController.money += breadSellPrice;
        }
    }

    private void Start()
    {
        materialsController = GameObject.FindGameObjectWithTag("GameController").GetComponent<MaterialsController>();
        conversionText.text = numberToSell.ToString() + " bread -> £" + breadSellPrice.ToString();
    }
}
