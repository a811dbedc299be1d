/*
 * Trades a fixed batch of flour for money when Sell is called, and plays a particle effect found
 * on this object or a child.
 */
using UnityEngine;
using TMPro;

public class SellFlour : MonoBehaviour
{
    public int flourSellPrice;
    public int numberToSell;
    [SerializeField] private TMP_Text conversionText;
    private MaterialsController materialsController;
    public void Sell()
    {
        if (materialsController.flour >= numberToSell)
        {
            GetComponentInChildren<ParticleSystem>().Play();
            materialsController.flour -= numberToSell;
            materialsController.money += flourSellPrice;
        }
    }

    private void Start()
    {
        materialsController = GameObject.FindGameObjectWithTag("GameController").GetComponent<MaterialsController>();
        // With numberToSell 10 and flourSellPrice 5, the label reads "10 flour -> £5".
        conversionText.text = numberToSell.ToString() + " flour -> £" + flourSellPrice.ToString();
    }
}
