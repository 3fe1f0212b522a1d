/*
 * Creates a banner AdView with the given size and unit id; CustomBuild loads a default ad request
 * into it and returns the same view for chaining.
 */
using Android.Content;
using Android.Gms.Ads;

namespace SantaRaiser.Droid
{
    public static class AdWrapper
    {
        public static AdView ConstructStandardBanner(Context context, AdSize adSize, string unitId)
        {
            var ad = new AdView(context);
            ad.AdSize = adSize;
            ad.AdUnitId = unitId;
            return ad;
        }

        public static AdView CustomBuild(this AdView ad)
        {
            ad.LoadAd(new AdRequest.Builder().Build());

            return ad;
        }
    }
}
