// Stand-in for Google Mobile Ads (namespace GoogleMobileAds.Api), not the ad service: a banner only
// prints that it was loaded or destroyed. The plug-in's own API files in src/GoogleMobileAds/Api share the namespace.
using System;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);

        private readonly int width;
        private readonly int height;

        public AdSize(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public override string ToString()
        {
            return width + "x" + height;
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class BannerView
    {
        private readonly AdSize size;
        private readonly AdPosition position;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            this.size = size;
            this.position = position;
        }

        public void LoadAd(AdRequest request)
        {
            Console.WriteLine("banner " + size + " loaded at " + position);
        }

        public void Destroy()
        {
            Console.WriteLine("banner " + size + " destroyed");
        }
    }
}
