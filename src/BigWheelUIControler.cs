/*
 * Hosts the prize wheel. Once base user-data initialisation or registration succeeds, it loads the
 * wheel's slot list, from ServerLogic's cache or by request, and hands it to the BigWheel. Closing
 * is refused while the wheel is spinning or waiting for a spin reply.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BigWheelUIControler : ServerBaseWin
{

    public BigWheel mainSlot;

    public override bool InitUserData()
    {
        //开始统计抽大转盘
        CollectInfoManager.OrdinaryEvent("OpenBigWheel", false);
        if (base.InitUserData())
        {
            RefreshData();
            return true;
        }
        return false;
    }

    public override void OnEnable()
    {
        base.OnEnable();
        GameUIControler.SetTitle(string.Empty);
    }

    public override void OnDisable()
    {
        base.OnDisable();
    }

    public override void RegistSuccess()
    {
        base.RegistSuccess();
        RefreshData();
    }

    private void RefreshData()
    {
        // A cached reply is reused without a request.
        if (string.IsNullOrEmpty(ServerLogic.Instance.serviceBigWheelData))
        {
            ServerLogic.Instance.GetPKInfo(initPKinfoSuccess, initPKinfoFail, false);
        }
        else
        {
            initPKinfoSuccess(ServerLogic.Instance.serviceBigWheelData);
        }
    }

    private void initPKinfoSuccess(string _pkJson)
    {
        List<SlotData> slots = JsonUtil.GetSlotData(_pkJson);
        // The wheel layout needs exactly 12 slots of 30 degrees each; only such a reply is cached.
        if (null != slots && 12 == slots.Count)
        {
            ServerLogic.Instance.serviceBigWheelData = _pkJson;
            mainSlot.InitUI(slots);
            Util.OpenGuide(105);
        }
        else
        {
            // A reply that does not parse to 12 slots is handled like a network failure and gets
            // the same dialog.
            initPKinfoFail("解析失败");
        }
    }

    private void initPKinfoFail(string _err)
    {
        Debug.LogError(_err);
        DialogUIControl dialog = HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin as DialogUIControl;
        // The dialog's CloseOwn callback does nothing while mainSlot is spinning or waiting for a
        // reply.
        dialog.ShowConnectFail(GlobalText.ConnectFail, CloseOwn);
    }
    public override void CloseOwn()
    {
        if (mainSlot.scrollFlag) return;
        if (mainSlot.requestFlag) return;

        base.CloseOwn();
    }
}
