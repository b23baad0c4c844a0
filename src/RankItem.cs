/*
 * Fills one leaderboard row from a RankBean and opens dialogs for name editing and gift preview.
 * InitData treats an empty name as a placeholder row. Otherwise it shows the name, score and rank,
 * parses the award text into a reward display, and highlights the row whose name equals the
 * current user's. GiftID is set during that parsing and read later by ShowGift.
 */
using System;
using UnityEngine;

public class RankItem : MonoBehaviour
{

    public UILabel _Id;
    public UILabel _Fighting;
    public UILabel _Name;
    public Transform no123;
    public Transform Bg;
    public Transform Gift;
    public Transform RewardRoot;
    public int GiftID = 0;

    public void InitData(RankBean _rankBean)
    {
        string _rank = string.Empty;
        // Placeholder rows show "...", with no rank badge, no reward and background "1".
        if (_rankBean._name.Equals(string.Empty))
        {
            _Name.text = "...";
            _Fighting.text = string.Empty;
            _rank = string.Empty;
            RewardRoot.SetChildActive(string.Empty);
            Bg.SetChildActive("1");
            no123.SetChildActive(string.Empty);
        }
        else
        {
            _Name.text = _rankBean._name;
            _Fighting.text = _rankBean._score.ToString();
            _rank = _rankBean._id.ToString();
            // Ranks up to 3 activate the no123 child named by the rank; other ranks activate the
            // child that has the _Id label's name and write the number into it.
            if (_rankBean._id <= 3)
            {
                no123.SetChildActive(_rankBean._id.ToString());
            }
            else
            {
                no123.SetChildActive(_Id.name);
                _Id.text = _rank;
            }
            if(!string.IsNullOrEmpty(_rankBean._awardContent))
            {
                // The award text must parse to exactly three ':'-separated ints; e.g. "0:0:500"
                // activates reward child "0" and writes 500 into its GoldSize label.
                int[] award = Util.GetIntArrayFromString(_rankBean._awardContent, ':');
                if(award != null && award.Length == 3)
                {
                    Transform trans = RewardRoot.SetChildActive(award[0].ToString());
                    // Kind 16 uses the second number as a gift id and falls back to child "-1"
                    // when it is 0; kind 1 writes the third number into GemSize; any other kind, a
                    // wrong count or empty text also shows child "-1".
                    if(award[0] == 16)
                    {
                        if(award[1] == 0)
                        {
                            RewardRoot.SetChildActive("-1");
                        }
                        else
                        {
                            trans.FindChild("Gift").SetChildActive(award[1].ToString());
                            GiftID = award[1];
                        }
                    }
                    else if(award[0] == 0)
                    {
                        trans.FindChild("GoldSize").GetComponent<UILabel>().text = award[2].ToString();
                    }
                    else if(award[0] == 1)
                    {
                        trans.FindChild("GemSize").GetComponent<UILabel>().text = award[2].ToString();
                    }
                    else
                    {
                        RewardRoot.SetChildActive("-1");
                    }
                }
                else
                {
                    RewardRoot.SetChildActive("-1");
                }
            }
            else
            {
                RewardRoot.SetChildActive("-1");
            }
            // The own-row highlight matches on display name, not UID.
            Bg.SetChildActive(_Name.text.Equals(UserAccount.Instance.UName) ? "2" : "1");            
        }
    }
    public void EditName()
    {
        DialogUIControl dialogControler = HudManager.Instance.OpenHud(HudType.PanelDialog, false, HudType.None, true).BaseWin as DialogUIControl;
        dialogControler.ShowEditName(null);
    }
    public void ShowGift()
    {
        DialogUIControl dialogControler = HudManager.Instance.OpenHud(HudType.PanelDialog, false, HudType.None, true).BaseWin as DialogUIControl;
        dialogControler.ShowEndlessGiftShow(GiftID);
    }
}
