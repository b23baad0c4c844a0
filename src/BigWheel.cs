/*
 * Runs a twelve-slot prize wheel. It lays the slots out in a circle, sends a spin request, turns
 * the wheel toward the angle of the server's result, and then shows the prize. StartScroll checks
 * the locally saved spin and lottery counts and sets requestFlag; the success callback sets
 * scrollFlag, picks a target angle and spends one of each count. Update turns TurnRoot until it
 * reaches the target and then calls StopScroll, which schedules ShowResault. BigWheelUIControler
 * reads requestFlag and scrollFlag to refuse closing during a spin.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class BigWheel : MonoBehaviour
{

    public List<SlotData> m_SlotData;
    public int item_Space;
    public int itemCount_Space;
    public Transform Slot_Root;

    public Transform TurnRoot;
    public int scrollSpeedScale = 15;

    public bool scrollFlag = false;
    public bool requestFlag = false;
    /// <summary>
    /// Target z angle in degrees, set by pkLotterySuccess to at least three full turns below zero.
    /// </summary>
    private float scrollDistance;
    /// <summary>
    /// Current animated angle, which starts at TurnRoot's z and moves down toward scrollDistance.
    /// </summary>
    private float scrollDistanceTemp;
    /// <summary>
    /// Slot index from the server, or -1 while no result is known; StopScroll shows a prize only
    /// for 0 to m_SlotData.Count - 1.
    /// </summary>
    private int Result;

    public Transform timesUI;
    public UILabel lotterysUI;
    /// <summary>
    /// Copy of Result that the delayed ShowResault call reads.
    /// </summary>
    private int lastResult = -1;

    public AudioSource audioSource;

    public void InitUI(List<SlotData> slots)
    {
        m_SlotData = slots;

        RefreshTimesAndLottery();
        scrollFlag = false;
        Slot_Root.DestroyAllChild();
        for (int i = 0; i < m_SlotData.Count; i++)
        {
            SlotData itemData = m_SlotData[i];
            Transform trans_Item = PoolManager.Instance.BorrowResource(PoolManager.BigWheelItemFilePath).transform;
            Slot_Root.AttachChild(trans_Item, false);
            // Slot i sits at i*30 + 15 degrees, measured clockwise from the top because x uses
            // sine and y uses cosine. Slot 0 is at 15 degrees and slot 3 at 105, so twelve slots
            // fill the circle.
            trans_Item.localPosition = new Vector3(item_Space * Mathf.Sin(Mathf.PI / 180 * (i * 30 + 15)),
                                                   item_Space * Mathf.Cos(Mathf.PI / 180 * (i * 30 + 15)), 0);
            trans_Item.localScale = Vector3.one;
            trans_Item.GetComponent<ItemUIShow>().Init(itemData);

            // Entity items get no count label.
            if (itemData.Type != (int)Item_Type.Entity)
            {
                Transform trans_Count = PoolManager.Instance.BorrowResource(PoolManager.BigWheelItemCountFilePath).transform;
                Slot_Root.AttachChild(trans_Count, true);
                trans_Count.localPosition = new Vector3(itemCount_Space * Mathf.Sin(Mathf.PI / 180 * (i * 30 + 15)),
                                                        itemCount_Space * Mathf.Cos(Mathf.PI / 180 * (i * 30 + 15)), 0);
                trans_Count.localScale = Vector3.one;
                // Slots 3 to 8 span 105 to 255 degrees, the lower half of the wheel, and their
                // labels get an extra 180-degree turn. Slot 3 gets 180 - 90 - 15 = 75 degrees,
                // while slot 0 gets -15.
                if (i >= 3 && i <= 8)
                {
                    trans_Count.localEulerAngles = new Vector3(0, 0, 180 - i * 30 - 15);
                }
                else
                {
                    trans_Count.localEulerAngles = new Vector3(0, 0, -i * 30 - 15);
                }

                trans_Count.FindChild("Count").GetComponent<UILabel>().text = "x" + itemData.Amount.ToString();
            }
        }
    }

    void OnEnable()
    {
        // Both flags are reset on enable, so state left from an earlier showing does not block
        // StartScroll.
        scrollFlag = false;
        requestFlag = false;
    }

    private void RefreshTimesAndLottery()
    {
        // When nothing is stored, the spin count defaults to 0 and the lottery count to 1. The
        // spin count is passed to SetChildActive as a child name.
        int leftTimes = GameRunningData.LoadData(Pref_Key.BigWheelTimes.ToString(), 0);
        timesUI.SetChildActive(leftTimes.ToString());
        int Lotterys = GameRunningData.LoadData(Pref_Key.BigWheelLottery.ToString(), 1);
        lotterysUI.text = "x" + Lotterys.ToString();
    }

    void Update()
    {
        if (scrollFlag)
        {
            // While 360 degrees or more remain, the angle drops by scrollSpeedScale degrees per
            // second, and by a third of that during the last turn. From a start of 0 to a target
            // of -1140, the first 780 degrees go at full speed and the last 360 at one third.
            if (scrollDistanceTemp - scrollDistance < 360)
                scrollDistanceTemp -= scrollSpeedScale * Time.deltaTime / 3;
            else
                scrollDistanceTemp -= scrollSpeedScale * Time.deltaTime;

            // Any overshoot in the last frame is clamped to the target before stopping, so the
            // wheel rests exactly on scrollDistance.
            if (scrollDistanceTemp < scrollDistance)
            {
                scrollDistanceTemp = scrollDistance;
                scrollFlag = false;
                StopScroll();
            }
            SlotUIGridPos(TurnRoot, scrollDistanceTemp);
        }
    }

    private void SlotUIGridPos(Transform transform, float Increment)
    {
        Vector3 rotation = transform.localEulerAngles;
        // The C# remainder keeps the sign, so -1140 becomes -60 degrees.
        rotation.z = Increment % 360;
        transform.localEulerAngles = rotation;
    }

    public void StartScroll()
    {
        //转盘已经在转了
        if (scrollFlag) return;
        //网络正在请求转盘结果
        if (requestFlag) return;
        //统计点击
        CollectInfoManager.OrdinaryEvent("ClickBigWheel", false);
        int leftTimes = GameRunningData.LoadData(Pref_Key.BigWheelTimes.ToString(), 0);
        int Lotterys = GameRunningData.LoadData(Pref_Key.BigWheelLottery.ToString(), 1);
        // Spins are checked before lottery tickets, so a player with neither sees only the
        // no-spins tip.
        if (leftTimes <= 0)
        {
            SimpleDialog dialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog;
            dialog.ShowTips(GlobalText.BigWheelNoTimes);
            return;
        }
        if (Lotterys <= 0)
        {
            //弹出领取彩票窗口
            DialogUIControl dialog = HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin as DialogUIControl;
            dialog.ShowGetLottery();
            return;
        }
        // Reset so that a failed parse in the success callback leaves no earlier prize behind.
        Result = -1;
        requestFlag = true;
        // requestFlag stays set until one of the two callbacks clears it.
        ServerLogic.Instance.PKLottery(UserAccount.Instance.UID, TICKET_TYPE.Cu, 1,
                                        pkLotterySuccess, pkLotteryFail);
    }

    public void StopScroll()
    {
        // Uses the same 0.5 volume threshold as pkLotterySuccess, which plays the sound only at
        // that volume or above.
        if (GameRunningData.Instance.soundVolume >= (0.5f))
            audioSource.Stop();
        if (Result < 0 || Result >= m_SlotData.Count) return;
        AudioManager.PlaySound(AudioManager.StarFilePath, 0.1f, 1f);
        lastResult = Result;
        // Invoke finds the method by name, so renaming ShowResault breaks this call. The prize
        // appears one second after the wheel stops.
        Invoke("ShowResault", 1);
    }

    public void ShowResault()
    {
        SlotData slotData = m_SlotData[lastResult];
        DialogUIControl dialog = HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin as DialogUIControl;
        dialog.ShowWheelGet(slotData);
    }

    private void pkLotterySuccess(string _param)
    {
        requestFlag = false;
        scrollFlag = true;
        // Clears ServerLogic's cached mail reply.
        ServerLogic.Instance.serviceMailData = string.Empty;
        if (GameRunningData.Instance.soundVolume < (0.5f))
            audioSource.Stop();
        else audioSource.Play();

        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_SERVICE_DATA.ToString());
        // If parsing fails, Result stays -1: the spin still runs but StopScroll shows no prize,
        // and both counts are spent anyway.
        try
        {
            string[] _arr = _param.Split('|');
            JsonData _json = JsonMapper.ToObject(_arr[1]);
            Result = int.Parse(_json["result"].ToString());
            scrollDistanceTemp = TurnRoot.localEulerAngles.z;
            // The target is three full turns (1080 degrees) plus Result * 30, with up to 12
            // degrees of jitter either way. For Result 2 it lies between -1152 and -1128.
            scrollDistance = UnityEngine.Random.Range(-(Result * 30 + 12 + 1080), -(Result * 30 - 12 + 1080));
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.Message);
        }
        MedalControler.RefreshCountDailyTask((int)DESTINY.BIG_WHEEL, 1);

        int leftTimes = GameRunningData.LoadData(Pref_Key.BigWheelTimes.ToString(), 0);
        int Lotterys = GameRunningData.LoadData(Pref_Key.BigWheelLottery.ToString(), 1);
        // Both counts drop by one locally once the server has accepted the spin.
        GameRunningData.SaveData(Pref_Key.BigWheelTimes.ToString(), leftTimes - 1);
        GameRunningData.SaveData(Pref_Key.BigWheelLottery.ToString(), Lotterys - 1);

        RefreshTimesAndLottery();
        //统计抽大转盘成功
        CollectInfoManager.OrdinaryEvent("FinishBigWheel", false);
    }

    private void pkLotteryFail(string _param)
    {
        requestFlag = false;
        scrollFlag = false;
        // With Result at -1, StopScroll only stops the sound.
        Result = -1;
        StopScroll();
        int errCode = JsonUtil.GetErrorCode(_param);
        // GetErrorCode returns 0 when there is no error code, so only -100 gets the BigWheelMax
        // tip and every other failure gets the network tip.
        if (errCode == -100)
        {
            SimpleDialog dialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog;
            dialog.ShowTips(GlobalText.BigWheelMax);
        }
        else
        {
            SimpleDialog dialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog;
            dialog.ShowTips(GlobalText.NetworkConnectionFailed);
        }
        //统计抽大转盘失败
        CollectInfoManager.OrdinaryEvent("FaileBigWheel", false);
    }

    public void GetLottery()
    {
        // Grants one lottery item through Util.GetItem, then redraws the counts.
        Util.GetItem(Item_Type.Lottery, 0, 1, true);
        RefreshTimesAndLottery();
    }

    public void GetTime()
    {
        int leftTimes = GameRunningData.LoadData(Pref_Key.BigWheelTimes.ToString(), 0);
        // Adds one saved spin.
        GameRunningData.SaveData(Pref_Key.BigWheelTimes.ToString(), leftTimes + 1);
        RefreshTimesAndLottery();
    }
}
