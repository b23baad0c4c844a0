/*
 * Holds the player's identity in a lazily created singleton backed by GameRunningData. The
 * constructor loads four values through the setters, which write each one back. RegistSuccess
 * overwrites them from a registration JSON and reports the name and id to CollectInfoManager.
 * IsRegisted depends only on UID being non-empty.
 */
using UnityEngine;
using LitJson;
using System;

/// <summary>
/// 玩家账户
/// </summary>
public class UserAccount
{
    static UserAccount instace = null;
    string uid;
    string uname;
    string uIconID;
    string idcode;

    private UserAccount()
    {
        // Assigning through the setters saves each loaded value again under the same key.
        UID = GameRunningData.LoadData(Pref_Key.USER_ID.ToString(), string.Empty);
        UName = GameRunningData.LoadData(Pref_Key.USER_Name.ToString(), string.Empty);
        UIconID = GameRunningData.LoadData(Pref_Key.USER_IconID.ToString(), string.Empty);
        IDCode = GameRunningData.LoadData(Pref_Key.USER_IDCode.ToString(), string.Empty);
    }

    public static UserAccount Instance
    {
        get
        {
            if (instace == null)
            {
                instace = new UserAccount();
            }
            return instace;
        }
        private set { }
    }

    /// <summary>
    /// 玩家唯一标识
    /// </summary>
    public string UID {
        get {
            // UID and UName fall back to storage when empty, while UIconID and IDCode return the
            // field as it is.
            if (string.IsNullOrEmpty(uid)) {
                uid = GameRunningData.LoadData(Pref_Key.USER_ID.ToString(), string.Empty);
            }
            return uid; }
        private set { uid = value ;
            GameRunningData.SaveData(Pref_Key.USER_ID.ToString(), uid);
        }
    }
    /// <summary>
    /// 玩家昵称
    /// </summary>
    public string UName {
        get
        {
            if (string.IsNullOrEmpty(uname))
            {
                uname = GameRunningData.LoadData(Pref_Key.USER_Name.ToString(), string.Empty);
            }
            return uname;
        }
        private set { uname = value;
            GameRunningData.SaveData(Pref_Key.USER_Name.ToString(), uname);
        }
    }
    /// <summary>
    /// 玩家头像ID
    /// </summary>
    public string UIconID {
        get { return uIconID; }
        private set { uIconID = value;
            GameRunningData.SaveData(Pref_Key.USER_IconID.ToString(), uIconID);
        }
    }
    /// <summary>
    /// 玩家标识码，用于第二次以及以后的登录时
    /// </summary>
    public string IDCode{
        get { return idcode; }
        private set { idcode = value;
            GameRunningData.SaveData(Pref_Key.USER_IDCode.ToString(), idcode);
        }
    }

    /// <summary>
    /// 注册成功后，初始化数据
    /// </summary>
    /// <param name="_json"></param>
    public void RegistSuccess(JsonData _json) {
        // The keys u_id, u_name, u_icon and key fill UID, UName, UIconID and IDCode, and each
        // setter saves at once.
        UID = _json["u_id"].ToString();
        UName = _json["u_name"].ToString();
        UIconID = _json["u_icon"].ToString();
        IDCode = _json["key"].ToString();
        // The array passes the name first, then the id.
        CollectInfoManager.RegistSuccess(new string[] { UName, UID });
    }

    /// <summary>
    /// 玩家账户已经注册过
    /// </summary>
    /// <value><c>true</c> if this instance is registed; otherwise, <c>false</c>.</value>
    public bool IsRegisted
    {
        // Goes through the UID getter, so a value that is saved but not yet cached still counts.
        get { return !UID.Equals(string.Empty); }
    }

    public override string ToString()
    {
        return string.Format("[UserAccount: UID={0}, UName={1}, UIconID={2}, IDCode={3}, IsRegisted={4}]", UID, UName, UIconID, IDCode, IsRegisted);
    }
}
