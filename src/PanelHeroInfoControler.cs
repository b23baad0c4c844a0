using UnityEngine;

/// <summary>
/// 英雄详情面板：显示一个已拥有英雄的名字、等级和星级
/// </summary>
public class PanelHeroInfoControler : BaseWin
{
    public UILabel heroName;
    public UILabel heroLevel;
    public Transform stars;

    public HeroData mHeroData;

    public void InitUI(HeroData _heroData)
    {
        mHeroData = _heroData;

        heroName.text = _heroData.Name;
        heroLevel.text = Util.GetLevel(Util.GetCurrMaxID(false, _heroData.Id)).ToString();
        stars.SetChildActiveForStar(Util.GetWeaponHeroLevelID(Util.GetCurMaxStarID(false, _heroData.Id)));
    }
}
