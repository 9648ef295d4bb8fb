// Stand-in for the Google Mobile Ads plugin, written from the game's calls: the game only names its
// namespaces in `using`s and calls nothing in them. A namespace exists only with a type in it, so
// each holds an empty marker.
namespace GoogleMobileAds
{
    public static class NamespaceMarker { }
}

namespace GoogleMobileAds.Api
{
    public static class NamespaceMarker { }
}
