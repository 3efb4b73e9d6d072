/*
 * The jewel balance shown on the currency layer.
 */
using UnityEngine;
using UnityEngine.UI;

public class JewelCurrencyText : MonoSingleton<JewelCurrencyText>
{
    [SerializeField]
    private Text textJewel;

    public void SetJewelText(int jewel)
    {
        this.textJewel.text = jewel.ToString();
    }
}
