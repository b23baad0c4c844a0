/*
 * Singleton component that connects the game to native purchase, login and web-view calls made
 * through CallJavaManager, and exposes server-side feature switches as 0/1 properties. A purchase
 * starts in BuyItemTrigger. It records the pending product index and the per-purchase callbacks,
 * raises OnBillingStart and shows the loading mask. It then either settles the purchase at once in
 * debug mode or hands the product to the native side along with this object's name and the reply
 * method SMSPurchaseResult. SMSPurchaseResult parses the reply and resolves the product.
 * PurchaseResultProc then invokes the callbacks, raises OnBillingFinished and clears the pending
 * state, so only one purchase can be tracked at a time.
 */
using UnityEngine;
using Broadcast;

public class ALBERIXManager : MonoBehaviour
{
    public enum Mobile_Type
    {
        /// <summary>
        /// IOS sits at 100, apart from the carrier values 1 to 3; InitSMSPayChannel casts a native
        /// int into this enum, and a value not listed becomes an unnamed enum value rather than an
        /// error.
        /// </summary>
        IOS = 100,
        YD = 1,
        LT = 2,
        DX = 3,
        NONE = -1
    };

    /// <summary>
    /// 手机类型，默认为移动
    /// </summary>
    public Mobile_Type MobileType = Mobile_Type.YD;

    /// <summary>
    /// 显示Logo
    /// </summary>
    [HideInInspector]
    public bool ShowLogo = false;

   

    /// <summary>
    /// 当前购买档位
    /// </summary>
    private int currentPurchaseIndex = -1;

    /// <summary>
    /// 成功回调
    /// </summary>
    private EventResultWithPayItem successCallBack;

    /// <summary>
    /// 失败回调
    /// </summary>
    private EventResultWithPayItem failedCallBack;

    /// <summary>
    /// 定义，电信面对政府定义检测
    /// </summary>
    public int Declaration
    {
        // Each of these flag properties queries SpecificFunction on every read and maps true to 1
        // and false to 0; nothing is cached here.
        get { return SpecificFunction.Instance.getSpecificFunction(QYSpecificFunction.Declaration) ? 1 : 0; }
    }

    /// <summary>
    /// 电信面对政府定义检测
    /// </summary>
    public int TelDeclaration
    {
        get { return SpecificFunction.Instance.getSpecificFunction(QYSpecificFunction.TEL) ? 1 : 0; }
    }

    /// <summary>
    /// 活动号码检测
    /// </summary>
    public int ActiveDeclaration
    {
        get { return SpecificFunction.Instance.getSpecificFunction(QYSpecificFunction.Active) ? 1 : 0; }
    }

    /// <summary>
    /// 打开礼包按钮检测
    /// </summary>
    public int ShowOpenGift
    {
        get { return SpecificFunction.Instance.getSpecificFunction(QYSpecificFunction.ShowOpenGift) ? 1 : 0; }
    }

    /// <summary>
    /// 超值礼包上架检测
    /// </summary>
    public int SuperShowOpenGift
    {
        get { return SpecificFunction.Instance.getSpecificFunction(QYSpecificFunction.SuperGiftBoxClilider) ? 1 : 0; }
    }

    /// <summary>
    /// 礼包上架检测
    /// </summary>
    public int GiftBoxClilider
    {
        get { return SpecificFunction.Instance.getSpecificFunction(QYSpecificFunction.GiftBoxClilider) ? 1 : 0; }
    }

    /// <summary>
    /// 开始充值回调
    /// </summary>
    public static event EventResultWithPayItem OnBillingStart;

    /// <summary>
    /// 购买完成回调
    /// </summary>
    public static event EventResultWithPayItemResult OnBillingFinished;

    /// <summary>
    /// 登录回调
    /// </summary>
    public static event EventResultForLogin loginCallBack;


    /// <summary>
    /// SMS短信监听结果回调方法名
    /// </summary>
    private string smsCallResultMethodName = "SMSPurchaseResult";

    /// <summary>
    /// 实例
    /// </summary>
    private static ALBERIXManager m_pIns = null;

    /// <summary>
    /// Gets the shared instance.
    /// </summary>
    /// <value>The shared instance.</value>
    public static ALBERIXManager sharedInstance
    {
        get
        {
            // Lazily builds a GameObject named "ALBERIXManager"; AddComponent runs Awake
            // immediately, which already registers the new instance before the assignment below.
            if (m_pIns == null)
            {
                GameObject obj = new GameObject();
                obj.name = "ALBERIXManager";
                m_pIns = obj.AddComponent<ALBERIXManager>();
            }
            return m_pIns;
        }
    }

    /// <summary>
    /// Awake this instance.
    /// </summary>
    private void Awake()
    {
        // A second copy destroys its own GameObject and skips initialisation, so native replies
        // addressed by object name reach one instance.
        if (m_pIns != null)
        {
            if (m_pIns != this)
            {
                Destroy(gameObject);
            }
            return;
        }

        m_pIns = this;
        // Kept across scene loads so replies that arrive after a scene change still find this
        // object.
        DontDestroyOnLoad(this);

        // With clearData set, every PlayerPrefs key is wiped once, when the first instance wakes.
        if (clearData)
        {
            PlayerPrefs.DeleteAll();
        }

        InitSMSPayChannel();
        ShowLogo = false;
    }

    /// <summary>
    /// 调试模式
    /// </summary>
    public bool debugMode = false, debugIsFailed = false, clearData = false, showFpsAndSaveData = false;

    /// <summary>
    /// 初始化移动支付渠道
    /// </summary>
    public void InitSMSPayChannel()
    {
        #region 初始化信息
        //电话卡类型获取
        MobileType = (Mobile_Type)CallJavaManager.Instance.GetPhoneUseMobileType();

        // The returned flag is discarded; the call only queries the TEL switch.
        SpecificFunction.Instance.getSpecificFunction(QYSpecificFunction.TEL);
        Debug.Log("PayItem Init Data END!");

        #endregion
    }


    /// <summary>
    /// 触发购买
    /// </summary>
    /// <param name="typeIndex"></param>
    public void BuyItemTrigger(int typeIndex, EventResultWithPayItem success = null, EventResultWithPayItem failed = null)
    {
        Debug.Log("BuyItemTrigger: typeIndex=" + typeIndex);

        BuyData product = DataManager.GetBuyDataByID(typeIndex);

        // An unknown ID returns before any state changes, so no loading mask opens and no callback
        // or event fires.
        if (null == product)
        {
            Debug.LogError("BuyItemTrigger: typeIndex=" + typeIndex + ", product is null.");
            return;
        }

        // This pending state is read later by SMSPurchaseResult and PurchaseResultProc; a new call
        // overwrites the callbacks of any purchase still pending.
        currentPurchaseIndex = typeIndex;
        successCallBack = success;
        failedCallBack = failed;


        if (null != OnBillingStart)
        {
            OnBillingStart(product);
        }

        ((HudManager.Instance.OpenHud(HudType.LoadingMask, false).BaseWin as LoadingMaskPanel) as LoadingMaskPanel).Show("1");

        // Debug mode settles the purchase synchronously, without the native side, and
        // debugIsFailed picks the outcome.
        if (debugMode)
        {
            //调试模式
            if (debugIsFailed)
            {
                //购买失败测试
                PurchaseResultProc(false, product);
            }
            else
            {
                //购买成功测试
                PurchaseResultProc(true, product);
            }
            return;
        }

        Debug.Log("BuyItemTrigger product:" + product);
        // The native side is given this object's name and the method name SMSPurchaseResult as the
        // target for its result message.
        CallJavaManager.Instance.Buy(product, gameObject.name, smsCallResultMethodName);
    }

    /// <summary>
    /// 购买结果处理
    /// </summary>
    /// <param name="result">If set to <c>true</c> result.</param>
    /// <param name="product">Product.</param>
    private void PurchaseResultProc(bool result, BuyData product, string FailCode = "")
    {
        // With a null product nothing fires and the pending index and callbacks stay set.
        if (product == null)
        {
            Debug.Log("PurchaseResultProc: product is null.");
            return;
        }

        Debug.Log("Unity PurchaseResult:" + result + ",product:" + product.Id);

        // The per-purchase callbacks run only when both were supplied; if a caller passed just
        // one, neither is invoked.
        if (null != successCallBack && null != failedCallBack)
        {
            if (result)
            {
                successCallBack(product);
            }
            else
            {
                failedCallBack(product);
            }
        }

        if (null != OnBillingFinished)
        {
            // FailCode is empty on success and carries the reply code on failure.
            OnBillingFinished(product, result, FailCode);
        }

        // Clears state only for a tracked purchase; after Restore the index is already -1, so its
        // callbacks are left in place.
        if (currentPurchaseIndex != -1)
        {
            currentPurchaseIndex = -1;
            successCallBack = null;
            failedCallBack = null;
        }
    }

    /// <summary>
    /// SMS结果返回
    /// </summary>
    /// <param name="resultString"></param>
    public void SMSPurchaseResult(string resultString)
    {
        if (string.IsNullOrEmpty(resultString))
        {
            Debug.Log("SMSPurchaseResult resultString is null");
            return;
        }

        // The expected reply is "status;code[;productId]". For example, "SUCCESS;0;p1" gives
        // result true, code "0" and proID "p1", while "FAIL;7" gives false, "7" and an empty
        // proID.
        string[] resultElements = resultString.Split(new[] { ';' });
        bool result = false;
        string code = "-1";
        string proID = string.Empty;

        // A reply without ';' makes resultElements[1] throw; the catch forces failure with code
        // "-1".
        try
        {
            result = resultElements[0].Equals("SUCCESS");
            code = resultElements[1];

            if (resultElements.Length > 2)
            {
                proID = resultElements[2];//有产品ID
            }
        }
        catch (System.Exception e)
        {
            result = false;
            code = "-1";
            Debug.LogError("Exception:" + e.Message + ",resultString:" + resultString);
        }

        Debug.Log("SMSPurchaseResult:" + result + ",code:" + code + ",currentPurchaseIndex:" + currentPurchaseIndex);

        BuyData product = null;

        // With no tracked purchase, as after Restore, the product is found by the code in the
        // reply; otherwise the pending index wins and proID is ignored.
        if (currentPurchaseIndex == -1)
        {
            product = DataManager.GetBuyDataByCode(proID);
        }
        else
        {
            product = DataManager.GetBuyDataByID(currentPurchaseIndex);
        }

        if (result)
        {
            PurchaseResultProc(true, product);
        }
        else
        {
            PurchaseResultProc(false, product, code);
        }

    }


    public void LoginResult(string resultString)
    {
        bool result = false;
        try
        {
            // Prefix match, so any reply beginning with "SUCCESS" counts; a null string throws
            // here and is reported as failure.
            result = resultString.StartsWith("SUCCESS");
        }
        catch (System.Exception e)
        {
            result = false;
            Debug.LogError("Exception:" + e.Message + ",resultString:" + resultString);
        }
        if (loginCallBack != null)
        {
            loginCallBack(result);
        }
    }

    /// <summary>
    /// 呼起登录回调
    /// </summary>
    public void Login()
    {
        // The native reply is routed to LoginResult on this object by name.
        CallJavaManager.Instance.Login(gameObject.name, "LoginResult");
    }

    /// <summary>
    /// 打开网页界面
    /// </summary>
    public void OpenWebView(string _url)
    {
        // The callback is registered before the page opens, so the close or error reply has a
        // target.
        CallJavaManager.Instance.registCallback(this, "webViewCallBack");
        CallJavaManager.Instance.openUrl(_url);
    }

    /// <summary>
    /// 恢复购买数据
    /// </summary>
    public void Restore(EventResultWithPayItem success = null, EventResultWithPayItem failed = null)
    {
        // Index -1 makes the restore result resolve the product by its code, and OnBillingStart
        // receives null, so its handlers must accept a null product.
        currentPurchaseIndex = -1;
        successCallBack = success;
        failedCallBack = failed;

        if (null != OnBillingStart)
        {
            OnBillingStart(null);
        }

        CallJavaManager.Instance.Restore();
    }

    /// <summary>
    /// 恢复购买数据完成回调
    /// </summary>
    public void RestoreFinished(string _result)
    {
        // _result is not read; listeners always get a null product, false and "-1".
        if (null != OnBillingFinished)
        {
            OnBillingFinished(null, false, "-1");
        }
    }

    /// <summary>
    /// 打开网页回调方法
    /// </summary>
    /// <param name="_param"></param>
    private void webViewCallBack(string _param)
    {
        Debug.LogError("pluginCallBack:\t" + _param);
        // The text after the first '|' is taken as the error, so the parameter must contain a '|'.
        // "x|" logs a close, while "x|e" broadcasts "e" as WEBVIEW_CALLBACK.
        string errorStr = _param.Split(new char[] { '|' })[1];
        if (errorStr.Equals(string.Empty))
        {
            Debug.LogError("Close Web View!!");
        }
        else
        {
            BroadcastMsg.Instance.Broadcast<string>(MSG_HUD.WEBVIEW_CALLBACK.ToString(), errorStr);
        }
    }
}
