/*
 * Shows a toggle on level id 10 while hero 4 is not owned and the stored ShiYongWFZ count, default
 * 3, is above zero; the toggle starts selected, and each change, or hiding it, writes its state to
 * ShiYongWFZF.
 */
using UnityEngine;

public class ShiYongWFZ : MonoBehaviour
{
    public UILabel countLeft;
    public bool selectFlag;
    public GameObject selectGameObject;
	
    public void InitData(LevelData levelData)
    {
        int value = GameRunningData.LoadData(Pref_Key.ShiYongWFZ.ToString(), 3);
        if(!Util.IsHaveHero(4) && levelData.Id==10 && value>0)
        {
            gameObject.SetActive(true);
            countLeft.text = value.ToString();
            selectFlag = true;
            UpdateButton();
        }
        else
        {
            gameObject.SetActive(false);
            GameRunningData.SaveData(Pref_Key.ShiYongWFZF.ToString(), false);
        }
    }

    private void UpdateButton()
    {
        selectGameObject.SetActive(selectFlag);
        GameRunningData.SaveData(Pref_Key.ShiYongWFZF.ToString(), selectFlag);
    }

    private void OnClick()
    {
        selectFlag = !selectFlag;
        UpdateButton();
    }
}
