// Stand-in for Unity Ads (UnityEngine.Advertisements.Advertisement). Ads need no download here, so a video
// ad is always ready; Show plays it to the end at once and prints it.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool IsReady()
        {
            return true;
        }

        public static void Show()
        {
            ConsolePlayer.Print("Unity Ads: video ad shown");
        }
    }
}
