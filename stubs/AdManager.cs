// Stand-in for the ad and analytics services, which are not rebuilt: each call is written to standard output.
using System;

public class AdManager
{
    public static AdManager instence = new AdManager();

    public void CallAds() => Console.WriteLine("ad shown");

    public void FireBaceEvent(string eventName, string parameterName, int value) => Console.WriteLine($"event {eventName} {parameterName} {value}");
}
