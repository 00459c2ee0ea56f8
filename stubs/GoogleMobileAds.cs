// Stand-in for the Google Mobile Ads plug-in: the game only names its namespaces in `using` lines
// and calls nothing. A namespace exists for another assembly only when a type is in it, so one
// empty internal class holds it.
namespace GoogleMobileAds.Api
{
	internal static class Placeholder
	{
	}
}
