/*
 * Builds one zone of the level map a single time. It names and positions the zone by id, places
 * one pooled marker per level at its street coordinates, links each marker to the one before with
 * an arrow, and adds a background map. isInit makes later Init calls return at once, and
 * ScrollToThis springs the enclosing panel so the zone's x comes into view.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ZoneItem : MonoBehaviour
{
    public int ZoneID;//从1开始
    public bool isInit;

    void Awake()
    {
        this.isInit = false;
    }

    public void Init(int _ZoneID, List<LevelData> _levels, Level_Type levelType)
    {
        if (this.isInit)
        {
            return;
        }
        this.ZoneID = _ZoneID;
        this.name = this.ZoneID.ToString();
        this.transform.DestroyAllChild();
        // Zones sit 666 units apart, with id 1 at x = 0 and zone 3 at 1332.
        this.transform.localPosition = new Vector3(666 * (this.ZoneID - 1), 0, 0);
        Vector3 beforeV = Vector3.zero;

        foreach (LevelData data in _levels)
        {
            string effectPath = PoolManager.Map_TargetEffectFilePath + "_" + data.QuestObjectiveType;
            Transform tempTran = PoolManager.Instance.BorrowResource(effectPath).transform;
            tempTran.name = data.Id.ToString();
            this.transform.AttachChild(tempTran);
            tempTran.localPosition = new Vector3(data.StreetLocX, data.StreetLocY);
            tempTran.GetComponent<StreetItem>().Init(data.Id);
            // beforeV starts at zero, so the first level in the list gets no arrow.
            if (!beforeV.Equals(Vector3.zero))
            {
                Transform jiantou = PoolManager.Instance.BorrowResource(PoolManager.JianTouFilePath).transform;
                tempTran.AttachChild(jiantou);
                // The arrow sits halfway back toward the previous marker: previous (100, 0) and
                // current (0, 0) give offset (50, 0), atan2 gives 0 degrees, and subtracting 180
                // rotates it to -180 about z.
                var tempV = (beforeV - new Vector3(data.StreetLocX, data.StreetLocY)) / 2;
                jiantou.localPosition = tempV;
                var angle = Mathf.Atan2(tempV.y, tempV.x) * Mathf.Rad2Deg - 180;
                jiantou.transform.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
            }
            beforeV = new Vector3(data.StreetLocX, data.StreetLocY);
        }
        // Backgrounds alternate by the parity of the zone id, map1 for odd ids and map0 for even
        // ones, with mapHard variants used for hard levels.
        string mapName = "Prefab/Scene/Map/map" + _ZoneID % 2;
        if (levelType == Level_Type.Level_hard)
        {
            mapName = "Prefab/Scene/Map/mapHard" + _ZoneID % 2;
        }
        Transform map = PoolManager.Instance.BorrowResource(mapName).transform;
        this.transform.AttachChild(map);
        map.localPosition = Vector3.zero;
        this.isInit = true;
    }

    public void ScrollToThis()
    {
        UIPanel _panel = Util.GetPanel(this.gameObject);
        if (_panel != null)
        {
            // Springs the panel to minus this zone's x at strength 6, so zone 3 at 1332 moves it
            // to -1332.
            SpringPanel.Begin(_panel.cachedGameObject, new Vector3(this.transform.localPosition.x * -1, 0, 0), 6f);
        }
    }
}
