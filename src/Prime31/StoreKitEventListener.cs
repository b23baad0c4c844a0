/*
 * Keeps one persistent listener instance and lists the pay codes of the BuyData entries that match
 * the current mobile type.
 */
using UnityEngine;

namespace Prime31
{
    public class StoreKitEventListener:MonoBehaviour {
        private static StoreKitEventListener m_pIns;
        /// <summary>
        /// Uses type 100 when the manager instance is missing. With type 2, only entries whose
        /// MobileType is 2 add their PayCode, in table order.
        /// </summary>
        static string[] allProductIdentifiers()
        {
            int type = 100;
            if (ALBERIXManager.sharedInstance != null)
            {
                type = (int)ALBERIXManager.sharedInstance.MobileType;
            }
            System.Collections.Generic.List<BuyData> payList = new System.Collections.Generic.List<BuyData>();
            foreach (var item in DataManager.BuyDatas.Objects)
            {
                if (item.MobileType == type)
                {
                    payList.Add(item);
                }
            }
            string[] list = new string[payList.Count];
            for(int i=0;i<payList.Count;i++)
            {
                list[i] = payList[i].PayCode;
            }
            return list;
        }

        void Awake()
        {
            // A later copy destroys its own GameObject, while the first instance keeps running
            // across scene loads.
            if (m_pIns != null)
            {
                if (m_pIns != this)
                {
                    Destroy(gameObject);
                }
                return;
            }
            m_pIns = this;
            DontDestroyOnLoad(this);
        }
	}
}
