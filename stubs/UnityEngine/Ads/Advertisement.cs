// Stand-in for Unity Ads (UnityEngine.Advertisements.Advertisement): ready once initialized, and
// every ad shown is watched to the end at once.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        private static bool m_Initialized;

        public static void Initialize(string _appId)
        {
            Debug.Log("[Ads] Initialize " + _appId);
            m_Initialized = true;
        }

        public static bool IsReady()
        {
            return m_Initialized;
        }

        public static void Show(string _placementId, ShowOptions _options)
        {
            Debug.Log("[Ads] Show " + _placementId);
            if (_options != null && _options.resultCallback != null)
            {
                _options.resultCallback(ShowResult.Finished);
            }
        }
    }
}
