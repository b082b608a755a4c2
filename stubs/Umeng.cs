// Stand-in for the Umeng analytics service, not rebuilt: it says on standard output what it was told.
using System;

namespace Umeng
{
    public static class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) =>
            Console.WriteLine($"analytics: started with app key {appKey} on channel {channelId}");
    }

    public static class GA
    {
        public static void StartLevel(string level) => Console.WriteLine($"analytics: level {level} started");
    }
}
