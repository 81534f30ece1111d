/*
 * Drives a Text that shows a price and tints it red when the player cannot afford it. SetValue
 * stores the currency type and amount and renders it; SetText shows arbitrary text and stops price
 * updates. While a price is set, money and diamond update events re-render it so the colour
 * follows the balance, and ListenEventOnlyActive is overridden to true. Init caches the Text and
 * its starting colour on first use, so either setter works whenever it is called first.
 */
using UnityEngine;
using UnityEngine.UI;

public class PriceTextCtr : GameBehaviour
{
    [Inject] private StateModel stateModel { get; set; }
    private bool isInit;
    private Color color;
    private Text text;
    private BuyType type;
    private double value;
    private bool setColor;
    private bool hasValue;

    protected override bool ListenEventOnlyActive => true;

    protected override void Awake()
    {
        base.Awake();
    }

    void Init()
    {
        if (isInit) return;
        isInit = true;
        text = GetComponent<Text>();
        // The starting colour is kept so an affordable price can return to it after a red tint.
        color = text.color;
    }

    public void SetValue(BuyType type, double value, bool setColor = true)
    {
        Init();
        this.type = type;
        this.value = value;
        this.setColor = setColor;
        hasValue = true;
        UpdateView();
    }


    public void SetText(string text)
    {
        Init();
        this.text.color = color;
        this.text.text = text;
        // Clearing hasValue makes later currency events leave this text alone.
        hasValue = false;
    }


    [ListenEventType(GameStateEvent.OnMoneyUpdate)]
    [ListenEventType(GameStateEvent.OnDiamondUpdate)]
    void UpdateView()
    {
        if (!hasValue) return;
        string valueText = string.Empty;
        switch (type)
        {
            case BuyType.Glod:
                valueText = value.NumberToString();
                if (setColor)
                {
                    // Gold compares as BigInteger after converting the double price; Dimond
                    // compares the double directly.
                    if (stateModel.CurrentMoney.Value >= new System.Numerics.BigInteger(value))
                    {
                        text.color = color;
                    }
                    else
                    {
                        text.color = Color.red;
                    }
                }

                break;
            case BuyType.Dimond:
                valueText = value.ToString();
                if (setColor)
                {
                    if (stateModel.Diamond.Value >= value)
                    {
                        text.color = color;
                    }
                    else
                    {
                        text.color = Color.red;
                    }
                }

                break;
            default:
                valueText = value.ToString();
                break;
        }

        // With setColor off the saved colour is restored, undoing any earlier red.
        if (!setColor) text.color = color;
        text.text = valueText;
    }
}
