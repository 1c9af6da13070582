// Stand-in for the Umeng analytics SDK: it only says that analytics started for that channel.
namespace Umeng
{
    public static class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            System.Console.WriteLine("[analytics] started for channel " + channelId);
        }
    }
}
