// Stand-in for Unity Ads' ShowOptions: what to call when a shown ad ends.
namespace UnityEngine.Advertisements
{
    public class ShowOptions
    {
        public System.Action<ShowResult> resultCallback;
    }
}
