// Stand-in for the Google Mobile Ads SDK (Android.Gms.Ads): the ad service is not rebuilt. The
// banner takes its size and unit id, and LoadAd, Resume and Pause each print one line; no ad is shown.
using System;

namespace Android.Gms.Ads
{
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }
        public int Height { get; }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdView : Android.Views.View
    {
        public AdView(Android.Content.Context context) : base(context) { }

        public AdSize AdSize { get; set; }
        public string AdUnitId { get; set; }

        public void LoadAd(AdRequest request) => Console.WriteLine($"ads: banner {AdUnitId} ({AdSize.Width}x{AdSize.Height}) loads a request");
        public void Resume() => Console.WriteLine("ads: banner resumed");
        public void Pause() => Console.WriteLine("ads: banner paused");
    }
}
