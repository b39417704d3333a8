// Stand-in of the Google Mobile Ads plug-in (GoogleMobileAds.Api), an ad service: it serves no ad. A
// banner view keeps whether it was loaded, is shown, or was destroyed, for the host to read.
namespace GoogleMobileAds.Api {
    public enum AdPosition { Top }

    public class AdSize {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdRequest {
        public class Builder {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class BannerView {
        public bool loaded, shown, destroyed;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

        // A banner shows as soon as its ad is loaded.
        public void LoadAd(AdRequest request) { loaded = shown = true; }
        public void Show() { shown = true; }
        public void Hide() { shown = false; }
        public void Destroy() { destroyed = true; shown = false; }
    }
}
