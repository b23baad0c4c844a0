/*
 * Shows gold and gem amounts on plain labels. With no argument it shows the player's current
 * totals; with a PriceItem it hides each label whose amount is not above zero, and it handles the
 * money label only when one is assigned.
 */
using UnityEngine;

public class PriceIcon : MonoBehaviour
{
    public UILabel goldLabel;
    public UILabel gemLabel;
    public UILabel moneyLabel;
    public UI2DSprite goldIcon;
    public UI2DSprite gemIcon;

    public void UpdatePrice()
    {
        goldLabel.text = GameRunningData.Instance.GoldSize.ToString();
        gemLabel.text = GameRunningData.Instance.GemSize.ToString();
    }

    public void UpdatePrice(PriceItem _price)
    {
        goldLabel.gameObject.SetActive(_price.GoldSize>0);
        gemLabel.gameObject.SetActive(_price.GemSize > 0);
        goldLabel.text = _price.GoldSize.ToString();
        gemLabel.text = _price.GemSize.ToString();
        if (moneyLabel != null)
        {
            moneyLabel.gameObject.SetActive(_price.Money > 0);
            moneyLabel.text = _price.Money.ToString();
        }
    }

    public void Hide()
    {
        transform.SetChildActive(string.Empty);
    }
}
