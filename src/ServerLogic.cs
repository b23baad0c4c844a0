/*
 * Builds signed GET request addresses for the account, mail, PK, rank, activity and redeem
 * endpoints. Each address goes to ActivityControl.RequestServer along with the caller's success
 * and failure callbacks. Each request method concatenates IDG, an OPC opcode, its own parameters,
 * Env and sometimes ChannelID, appends HashKey, and takes the MD5 of the whole string. The same
 * values, except HashKey, are written into the query string next to that hash. Addresses start
 * from Url, which joins the base address, ProjVer and DBPath, and one shared instance is created
 * lazily through Instance.
 */
using System;
using UnityEngine;

public class ServerLogic
{
    /// <summary>
    /// Starts the cached service data strings as empty rather than null.
    /// </summary>
    public ServerLogic()
    {
        this.serviceUserData = string.Empty;
        this.serviceMailData = string.Empty;
        this.serviceBigWheelData = string.Empty;
        this.serviceActiveData = string.Empty;
        this.serviceUpdateRankData = string.Empty;
    }

    /// <summary>
    /// Creates the shared instance lazily on first read. The setter lets a caller replace or clear
    /// it; after a null is set, the next read builds a new instance.
    /// </summary>
    public static ServerLogic Instance
    {
        get
        {
            if (ServerLogic.m_pIns == null)
            {
                ServerLogic.m_pIns = new ServerLogic();
            }
            return ServerLogic.m_pIns;
        }
        set
        {
            ServerLogic.m_pIns = value;
        }
    }

    public string Url
    {
        get
        {
            // With the defaults, this is the base address followed by "1.0/test/", and each
            // endpoint file name is appended after the trailing slash.
            return this.url + this.ProjVer + "/" + this.DBPath + "/";
        }
    }

    public string ActivityPath
    {
        get { return "activity_center.php"; } 
    }

    public string OS
    {
        get
        {
            // Sent as the os query field; any mobile type other than IOS reports android.
            if (ALBERIXManager.sharedInstance.MobileType == ALBERIXManager.Mobile_Type.IOS)
            {
                return "apple";
            }
            return "android";
        }
    }

    public string HashKey
    {
        get
        {
            // Mixed into every hash as the last element, but never written into a query string.
            return Constant.SECRET_KEY;
        }
    }

    public string IDG
    {
        get
        {
            return Constant.IDG;
        }
    }

    public DB_ENV Env
    {
        get
        {
            // Env is an enum, so string concatenation writes its name, DEV, into both the hash
            // input and the dev field.
            return DB_ENV.DEV;
        }
    }

    public string ChannelID
    {
        get
        {
            return "Unknown";
        }
    }

    public string DBPath
    {
        get
        {
            return "test";
        }
    }
    // 删除
    public void DeleteMail(string _uid, string _mailID, Action<string> _successCallBack = null, Action<string> _failCallBack = null)
    {
        // The opcode is cast to int, so DELETE_MAIL contributes 202 to both the hash and the
        // query. The hashed values appear in the same order as their query fields.
        string hash = StringExtension.Md5Hash(string.Concat(new object[]
        {
            this.IDG,
            (int)OPC.DELETE_MAIL,
            _uid,
            _mailID,
            this.Env,
            this.HashKey
        }));
        string requestUrl = string.Concat(new object[]
        {
            this.Url,
            this.MailPath,
            "?idg=",
            this.IDG,
            "&opc=",
            (int)OPC.DELETE_MAIL,
            "&u_id=",
            _uid,
            "&mail_id=",
            _mailID,
            "&dev=",
            this.Env,
            "&hash=",
            hash
        });
        ActivityControl.m_pIns.RequestServer(requestUrl, _successCallBack, _failCallBack, true);
    }
    // 接受奖励
    public void AcceptMailAward(string _uid, string _mailID, Action<string> _successCallBack = null, Action<string> _failCallBack = null)
    {
        // Same layout as DeleteMail, but with opcode 201.
        string hash = StringExtension.Md5Hash(string.Concat(new object[]
        {
            this.IDG,
            (int)OPC.ACCEPT_MAILAWARD,
            _uid,
            _mailID,
            this.Env,
            this.HashKey
        }));
        string requestUrl = string.Concat(new object[]
        {
            this.Url,
            this.MailPath,
            "?idg=",
            this.IDG,
            "&opc=",
            (int)OPC.ACCEPT_MAILAWARD,
            "&u_id=",
            _uid,
            "&mail_id=",
            _mailID,
            "&dev=",
            this.Env,
            "&hash=",
            hash
        });
        ActivityControl.m_pIns.RequestServer(requestUrl, _successCallBack, _failCallBack, true);
    }
    // 获取邮箱列表
    public void GetMailLst(string _uid, Action<string> _successCallBack = null, Action<string> _failCallBack = null, bool showmask = true)
    {
        // There is no mail id here, so the hash input is IDG, 200, uid, Env, HashKey. showmask is
        // passed unchanged as RequestServer's last argument.
        string hash = StringExtension.Md5Hash(string.Concat(new object[]
        {
            this.IDG,
            (int)OPC.GET_MAIL,
            _uid,
            this.Env,
            this.HashKey
        }));
        string requestUrl = string.Concat(new object[]
        {
            this.Url,
            this.MailPath,
            "?idg=",
            this.IDG,
            "&opc=",
            (int)OPC.GET_MAIL,
            "&u_id=",
            _uid,
            "&dev=",
            this.Env,
            "&hash=",
            hash
        });
        ActivityControl.m_pIns.RequestServer(requestUrl, _successCallBack, _failCallBack, showmask);
    }

    public void GetRndName(Action<string> _successCallBack = null, Action<string> _failCallBack = null, bool showmask = true)
    {
        // Needs no user id. The channel id sits between Env and HashKey in the hash, matching the
        // ch field that follows dev in the query.
        string hash = StringExtension.Md5Hash(string.Concat(new object[]
        {
            this.IDG,
            (int)OPC.RND_NAME,
            this.Env,
            this.ChannelID,
            this.HashKey
        }));
        string requestUrl = string.Concat(new object[]
        {
            this.Url,
            this.AcountPath,
            "?idg=",
            this.IDG,
            "&opc=",
            (int)OPC.RND_NAME,
            "&dev=",
            this.Env,
            "&ch=",
            this.ChannelID,
            "&hash=",
            hash
        });
        ActivityControl.m_pIns.RequestServer(requestUrl, _successCallBack, _failCallBack, showmask);
    }



    public void Regist(string _uName, string _uIconID, Action<string> _successCallBack = null, Action<string> _failCallBack = null)
    {
        // The hash is taken over the raw name, while the query carries the URL-encoded form. os is
        // sent but left out of the hash.
        string hash = StringExtension.Md5Hash(string.Concat(new object[]
        {
            this.IDG,
            (int)OPC.REGIST,
            _uName,
            _uIconID,
            this.Env,
            this.ChannelID,
            this.HashKey
        }));
        string requestUrl = string.Concat(new object[]
        {
            this.Url,
            this.AcountPath,
            "?idg=",
            this.IDG,
            "&opc=",
            (int)OPC.REGIST,
            "&u_name=",
            StringExtension.UrlEncode(_uName),
            "&u_icon=",
            _uIconID,
            "&dev=",
            this.Env,
            "&ch=",
            this.ChannelID,
            "&os=",
            this.OS,
            "&hash=",
            hash
        });
        ActivityControl.m_pIns.RequestServer(requestUrl, _successCallBack, _failCallBack, true);
    }
    
    // 获取玩家赛季基本信息
    public void GetRankSeasonInfo(string _uid, Action<string> _successCallBack = null, Action<string> _failCallBack = null)
    {
        // Rank requests go to RankPath; os is appended to the query but not to the hash.
        string hash = StringExtension.Md5Hash(string.Concat(new object[]
        {
            this.IDG,
            (int)OPC.GET_RANKINFO,
            _uid,
            this.Env,
            this.HashKey
        }));
        string requestUrl = string.Concat(new object[]
        {
            this.Url,
            this.RankPath,
            "?idg=",
            this.IDG,
            "&opc=",
            (int)OPC.GET_RANKINFO,
            "&u_id=",
            _uid,
            "&dev=",
            this.Env,
            "&os=",
            this.OS,
            "&hash=",
            hash
        });
        ActivityControl.m_pIns.RequestServer(requestUrl, _successCallBack, _failCallBack, true);
    }
    // 赛季轮转获取
    public void GetNextSeasonInfo(string _uid, int _curSeasonID, Action<string> _successCallBack = null, Action<string> _failCallBack = null)
    {
        // The integer season id is written in decimal into both the hash and the season_id field;
        // for example, season 7 adds "7" after the uid.
        string hash = StringExtension.Md5Hash(string.Concat(new object[]
        {
            this.IDG,
            (int)OPC.GET_NEXTRANKINFO,
            _uid,
            _curSeasonID,
            this.Env,
            this.HashKey
        }));
        string requestUrl = string.Concat(new object[]
        {
            this.Url,
            this.RankPath,
            "?idg=",
            this.IDG,
            "&opc=",
            (int)OPC.GET_NEXTRANKINFO,
            "&u_id=",
            _uid,
            "&season_id=",
            _curSeasonID,
            "&dev=",
            this.Env,
            "&os=",
            this.OS,
            "&hash=",
            hash
        });
        ActivityControl.m_pIns.RequestServer(requestUrl, _successCallBack, _failCallBack, true);
    }

    public void GetRankLstInfo(string _uid, Action<string> _successCallBack = null, Action<string> _failCallBack = null)
    {
        // Opcode 450; otherwise the same shape as GetRankSeasonInfo.
        string hash = StringExtension.Md5Hash(string.Concat(new object[]
        {
            this.IDG,
            (int)OPC.RANK_LST,
            _uid,
            this.Env,
            this.HashKey
        }));
        string requestUrl = string.Concat(new object[]
        {
            this.Url,
            this.RankPath,
            "?idg=",
            this.IDG,
            "&opc=",
            (int)OPC.RANK_LST,
            "&u_id=",
            _uid,
            "&dev=",
            this.Env,
            "&os=",
            this.OS,
            "&hash=",
            hash
        });
        ActivityControl.m_pIns.RequestServer(requestUrl, _successCallBack, _failCallBack, true);
    }

    public void UpdateRankInfo(RankBean _rankItem, Action<string> _successCallBack = null, Action<string> _failCallBack = null, bool showLoading = true)
    {
        // heroweapon and os go only into the query, not into the hash. showLoading is passed
        // through as RequestServer's last argument.
        string hash = StringExtension.Md5Hash(string.Concat(new object[]
        {
            this.IDG,
            (int)OPC.UPDATE_RANKINFO,
            _rankItem.UID,
            _rankItem._id,
            _rankItem._id,
            _rankItem._score,
            _rankItem._id,
            this.Env,
            this.HashKey
        }));
        string requestUrl = string.Concat(new object[]
        {
            this.Url,
            this.RankPath,
            "?idg=",
            this.IDG,
            "&opc=",
            (int)OPC.UPDATE_RANKINFO,
            "&u_id=",
            _rankItem.UID,
            "&player_level=",
            _rankItem._id,
            "&role_type=",
            _rankItem._id,
            "&score=",
            _rankItem._score,
            "&equip_info=",
            _rankItem._id,
            "&dev=",
            this.Env,
            "&heroweapon=",
            _rankItem._heroandweapon,
            "&os=",
            this.OS,
            "&hash=",
            hash
        });
        ActivityControl.m_pIns.RequestServer(requestUrl, _successCallBack, _failCallBack, showLoading);
    }

    public void GetDetailInfo(string _uid, int _curSeasonID, Action<string> _successCallBack = null, Action<string> _failCallBack = null)
    {
        // Opcode 454. The season id is hashed and sent in the same position as in
        // GetNextSeasonInfo.
        string hash = StringExtension.Md5Hash(string.Concat(new object[]
        {
            this.IDG,
            (int)OPC.GET_DETAILINFO,
            _uid,
            _curSeasonID,
            this.Env,
            this.HashKey
        }));
        string requestUrl = string.Concat(new object[]
        {
            this.Url,
            this.RankPath,
            "?idg=",
            this.IDG,
            "&opc=",
            (int)OPC.GET_DETAILINFO,
            "&u_id=",
            _uid,
            "&season_id=",
            _curSeasonID,
            "&dev=",
            this.Env,
            "&os=",
            this.OS,
            "&hash=",
            hash
        });
        ActivityControl.m_pIns.RequestServer(requestUrl, _successCallBack, _failCallBack, true);
    }

    public void PKLottery(string _uid, TICKET_TYPE _ticketType, int _seasonID, Action<string> _successCallBack = null, Action<string> _failCallBack = null)
    {
        // TICKET_TYPE is concatenated without a cast, so its member name, not its number, goes
        // into both the hash and pk_id. The final RequestServer argument is always false here.
        string hash = StringExtension.Md5Hash(string.Concat(new object[]
        {
            this.IDG,
            (int)OPC.PK_SLOT,
            _uid,
            _seasonID,
            _ticketType,
            this.Env,
            this.ChannelID,
            this.HashKey
        }));
        string requestUrl = string.Concat(new object[]
        {
            this.Url,
            this.PKPath,
            "?idg=",
            this.IDG,
            "&opc=",
            (int)OPC.PK_SLOT,
            "&u_id=",
            _uid,
            "&season_id=",
            _seasonID,
            "&pk_id=",
            _ticketType,
            "&dev=",
            this.Env,
            "&ch=",
            this.ChannelID,
            "&hash=",
            hash
        });
        ActivityControl.m_pIns.RequestServer(requestUrl, _successCallBack, _failCallBack, false);
    }
  
    public void GetPKInfo(Action<string> _successCallBack = null, Action<string> _failCallBack = null, bool showMask = false)
    {
        // Takes no user data. Env and ChannelID are hashed in the same order as dev and ch appear
        // in the query.
        string hash = StringExtension.Md5Hash(string.Concat(new object[]
        {
            this.IDG,
            (int)OPC.GET_PKINFO,
            this.Env,
            this.ChannelID,
            this.HashKey
        }));
        string requestUrl = string.Concat(new object[]
        {
            this.Url,
            this.PKPath,
            "?idg=",
            this.IDG,
            "&opc=",
            (int)OPC.GET_PKINFO,
            "&dev=",
            this.Env,        
            "&ch=",
            this.ChannelID,
            "&hash=",
            hash
        });
        ActivityControl.m_pIns.RequestServer(requestUrl, _successCallBack, _failCallBack, showMask);        
    }
    // 获取活动列表
    public void GetActivityCenterInfo(Action<string> _successCallBack = null, Action<string> _failCallBack = null, bool showMask = false)
    {
        // Opcode 500 against ActivityPath. The hash covers only IDG, the opcode and Env before
        // HashKey.
        string hash = StringExtension.Md5Hash(string.Concat(new object[]
        {
            this.IDG,
            (int)OPC.GET_ACTIVITYCONFIG,
            this.Env,
            this.HashKey
        }));
        string requestUrl = string.Concat(new object[]
        {
            this.Url,
            this.ActivityPath,
            "?idg=",
            this.IDG,
            "&opc=",
            (int)OPC.GET_ACTIVITYCONFIG,
            "&dev=",
            this.Env,
            "&hash=",
            hash
        });
        ActivityControl.m_pIns.RequestServer(requestUrl, _successCallBack, _failCallBack, showMask);
    }
    // 兑换商品
    public void GetRedeemCode(string cdKey, Action<string> _successCallBack = null, Action<string> _failCallBack = null)
    {        
        // Uses the MD5 of the device identifier when there is one. If the identifier is empty, a
        // new random GUID is made on each call, so repeated calls from such a device send
        // different idp values.
        string deviceId = SystemInfo.deviceUniqueIdentifier.Equals(string.Empty) ? Guid.NewGuid().ToString("N") : StringExtension.Md5Hash(SystemInfo.deviceUniqueIdentifier);

        // Redeem hashing uses no opcode: the input is IDG, device id, code, Env, HashKey, in that
        // order.
        string md5 = StringExtension.Md5Hash(IDG + deviceId + cdKey + Env + HashKey);
        // Built from the bare base address field plus RedeemPath, without ProjVer or DBPath.
        string url = this.url + RedeemPath + "?idg=" + IDG + "&idp=" + deviceId + "&cdkey=" + cdKey + "&dev=" + Env + "&hash=" + md5;
        ActivityControl.m_pIns.RequestServer(url, _successCallBack, _failCallBack, true);
    }

    /// <summary>
    /// Endpoint file names that the request methods append to Url.
    /// </summary>
    public string AcountPath = "account_system.php";

    public string MailPath = "mail_system.php";

    public string PKPath = "pk_system.php";

    public string RankPath = "unlimited_model.php";

    public string RedeemPath = "redeem_system/gamelogic/actual/receive_gift_v2.php";

    private static ServerLogic m_pIns = null;

    public string ProjVer = "1.0";

    public string serviceUserData;

    public string serviceBigWheelData;

    public string serviceMailData;

    public string serviceActiveData;

    public string serviceUpdateRankData;

    private string url = "http://game-api.example/";

    /// <summary>
    /// Opcodes are sent as numbers, and a member with no value follows the previous one; for
    /// example, REGIST is 101 and GET_DETAILINFO is 454.
    /// </summary>
    public enum OPC
    {
        RND_NAME = 100,
        REGIST,
        LOGIN,
        GET_MAIL = 200,
        ACCEPT_MAILAWARD,
        DELETE_MAIL,
        PK_SLOT = 300,
        GET_PKINFO,
        RANK_LST = 450,
        UPDATE_RANKINFO,
        GET_RANKINFO,
        GET_NEXTRANKINFO,
        GET_DETAILINFO,
        GET_ACTIVITYCONFIG = 500
    }
}
