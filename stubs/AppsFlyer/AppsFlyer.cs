// Stand-in for the AppsFlyer legacy static Unity API (attribution service, not rebuilt): prints the
// calls it gets.
using System;

public static class AppsFlyer
{
    public static void setAppsFlyerKey(string key) => Console.Error.WriteLine("[appsflyer] key " + key);
    public static void setAppID(string appId) => Console.Error.WriteLine("[appsflyer] app id " + appId);
    public static void init(string key) => Console.Error.WriteLine("[appsflyer] init");
}
