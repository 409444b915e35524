/*
 * Makes the attached Button buy the chosen Product through the UnityIAPManager singleton on every
 * click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class BuyScript : MonoBehaviour
{


    public ProductId Product;
    //点击的按钮
    private Button thisButton;

    // Use this for initialization
    private void Start()
    {
        // Needs a Button component on the same GameObject.
        thisButton = GetComponent<Button>();
        thisButton.onClick.AddListener(() =>
        {
                UnityIAPManager.Instance().BuyProducts(Product);
        });
    }

}
