// Stand-in for the Unity Ads service: always ready; showing an ad prints a line.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool IsReady() => true;
        public static void Show() => Console.WriteLine("[an ad is shown]");
    }
}
