// Stand-in for the ad SDK's types that the ad interfaces in src/GoogleMobileAds name. The ad service
// is not rebuilt, and no project code calls those interfaces.
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
    }

    public class AdFailedToLoadEventArgs : System.EventArgs
    {
    }

    public class CustomNativeEventArgs : System.EventArgs
    {
    }
}
