// Stand-in for the ad service: shows no ads, prints one line a call.
public class Advertisements
{
    public static readonly Advertisements Instance = new Advertisements();

    public void Initialize() { System.Console.WriteLine("[ads] initialize"); }
    public void ShowInterstitial() { System.Console.WriteLine("[ads] interstitial"); }
    public void HideBanner() { System.Console.WriteLine("[ads] hide banner"); }
}

// Stand-in for Unity's ads namespace, which playerr.cs names in a using and does not call.
namespace UnityEngine.Advertisements
{
    internal static class Nothing { }
}
