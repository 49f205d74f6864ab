// Stand-in for the Google Mobile Ads plug-in: the native ad type named by CustomNativeEventArgs (never made).
namespace GoogleMobileAds.Api
{
    public class CustomNativeTemplateAd
    {
    }
}
