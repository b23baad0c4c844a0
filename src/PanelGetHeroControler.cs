/*
 * Shows a hero's name and collected fragments as text and as a slider fraction, e.g. 15 of 50
 * gives 0.3; the float cast keeps that from becoming 0.
 */
using UnityEngine;

/// <summary>
/// 获取英雄面板：显示一个未拥有的英雄和已收集的碎片
/// </summary>
public class PanelGetHeroControler : BaseWin
{
    public UILabel heroName;
    public UILabel fragmentCount;
    public UISlider uislider;

    public void InitUI(HeroData _heroData)
    {
        heroName.text = _heroData.Name;

        int fragment = FragmentUtils.GetHeroFragment(_heroData.Id);
        fragmentCount.text = string.Format(GlobalText.LevelText, fragment, _heroData.FragmentTotal);
        uislider.value = (float)fragment / _heroData.FragmentTotal;
    }
}
