// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): no video is fetched or played; every
// placement is ready, and showing one logs it and counts it.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static int shown;

        public static bool IsReady(string placementId) => true;

        public static void Show(string placementId)
        {
            shown++;
            Debug.Log("Advertisement " + placementId + " shown");
        }
    }
}
