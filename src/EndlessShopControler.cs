/*
 * Fills the endless shop grid with the entries for today's rotation and keeps the endless gold
 * label current. RefreshUIGrid runs on every enable. It picks a shop type from the stored login
 * day, falls back to the base type when that day has no entries, and rebuilds the grid from pooled
 * item prefabs. The gold label also updates on each gold-and-gem refresh broadcast while enabled.
 */
using UnityEngine;
using Broadcast;
using System.Collections.Generic;

public class EndlessShopControler : BaseWin
{
	public Transform boxTrans;
    public UILabel mEndlessGold;
    public int startShopType;
	int mcol = 2;
    Vector2 mItemDeltaPos_Fragment = new Vector2(278, -160);
	
    string ItemPrefab = "Prefab/UI/BuyBox_Weapon";
	
	public override void OnEnable()
    {
        base.OnEnable();
		BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), RefreshGoldAndGem);
		RefreshUIGrid();
        SpringPanel.Begin(boxTrans.parent.gameObject, new Vector3(0, -57, 0), 8);
	}
	public override void OnDisable()
    {
        base.OnDisable();
		BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), RefreshGoldAndGem);
	}

    private void RefreshGoldAndGem()
    {
        mEndlessGold.text = GameRunningData.LoadData(Pref_Key.EndlessGold.ToString(), 0).ToString();
    }

	public void RefreshUIGrid()
	{
        RefreshGoldAndGem();
        int weekday = GameRunningData.LoadData(Pref_Key.LoginDay.ToString(), 1);
        // Folds the login day into 1..7: day 9 gives (8 % 7) + 1 = 2 and day 7 stays 7; a stored 0
        // yields 0, which selects startShopType itself.
        weekday = (weekday-1)%7+1;
        int type = startShopType + weekday;
        List<ShopData> shopDatas = new List<ShopData>();
        foreach(ShopData item in DataManager.ShopDatas.Objects)
        {
            if(item.Type==type)
            {
                shopDatas.Add(item);
            }
        }
        // When today's type has no entries, the base type startShopType is shown instead.
        if(shopDatas.Count==0)
        {
           type = startShopType;
            foreach(ShopData item in DataManager.ShopDatas.Objects)
            {
                if(item.Type==type)
                {
                    shopDatas.Add(item);
                }
            }
        }
        SpringPanel.Begin(boxTrans.parent.gameObject, new Vector3(0, -15, 0), 8);

        boxTrans.DestroyAllChild();
        int index = 0;
        foreach(ShopData shopItemData in shopDatas)
        {
            Transform t = PoolManager.Instance.BorrowResource(ItemPrefab).transform;
            boxTrans.AttachChild(t);
            // Two columns: index 3 lands at (278 * 1, -160 * 1) = (278, -160).
            t.localPosition = new Vector3(mItemDeltaPos_Fragment.x * (index % mcol), mItemDeltaPos_Fragment.y * (index / mcol), 0);
            index++;
            t.GetComponent<ShopBoxItem>().InitData(shopItemData, null, null);
        }
	}
}
