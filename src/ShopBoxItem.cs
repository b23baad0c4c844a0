using System;
using UnityEngine;

/// <summary>
/// 无尽商店里的一格商品
/// </summary>
public class ShopBoxItem : MonoBehaviour
{
    public ShopData shopData;

    public void InitData(ShopData _shopData, Action _buyCallback, Action _closeCallback)
    {
        shopData = _shopData;
    }
}
