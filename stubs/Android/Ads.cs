// Stand-in for the ad service (Google Mobile Ads as its .NET for Android binding shows it), not the
// real thing: initialising reports completion at once, and loading an ad only records the request.
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Com.Google.Android.Gms.Ads.Initialization;

namespace Com.Google.Android.Gms.Ads
{
	public static class MobileAds
	{
		// How many times Initialize was called (stand-in only: for the tests).
		public static int InitializeCount { get; private set; }

		public static void Initialize(Context context, IOnInitializationCompleteListener listener)
		{
			InitializeCount++;
			listener.OnInitializationComplete(new Status());
		}

		private sealed class Status : Java.Lang.Object, IInitializationStatus
		{
		}
	}

	public class AdRequest : Java.Lang.Object
	{
		public class Builder : Java.Lang.Object
		{
			public AdRequest Build() => new();
		}
	}

	public class AdView(Context context, IAttributeSet? attrs) : View(context, attrs)
	{
		// The request LoadAd was last given (stand-in only: nothing is fetched).
		public AdRequest? LoadedRequest { get; private set; }
		public void LoadAd(AdRequest adRequest) => LoadedRequest = adRequest;
	}
}

namespace Com.Google.Android.Gms.Ads.Initialization
{
	public interface IInitializationStatus : IJavaObject
	{
	}

	public interface IOnInitializationCompleteListener : IJavaObject
	{
		void OnInitializationComplete(IInitializationStatus p0);
	}
}
