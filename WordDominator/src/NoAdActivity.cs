/*
 * Shows a two-button screen. The yes button opens a store page in whatever app handles a view
 * intent, and the no button closes the screen with a Canceled result.
 */
using Android.App;
using Android.OS;
using Android.Content;
using Android.Net;

namespace WordDominator;

[Activity (Label = "@string/app_name")]
public class NoAdActivity : Activity
{
    protected override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);

        SetContentView(Resource.Layout.noad);

        Android.Widget.Button? ok = FindViewById<Android.Widget.Button>(Resource.Id.BtnYesNoAd);        
        if (ok != null)
        {
            ok.Focusable = true;
            // Focus starts on the yes button, so a keypad or D-pad press picks it first.
            ok.RequestFocus();
            // The handlers get null because neither of them reads its view argument.
            ok.Click += delegate { OnClickYes(null); };
        }

        Android.Widget.Button? cancel = FindViewById<Android.Widget.Button>(Resource.Id.BtnNoNoAd);
        if (cancel != null)
        { 
            cancel.Click += delegate { OnClickNo(null); };
        }
	}
	
	public void OnClickYes(Android.Views.View? v)
	{
        var callIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("http://play.google.com/store/apps/details?id=com.zalnodex.worddominator"));
        // The activity stays open after the store is launched. Only the no button finishes it.
        StartActivity(callIntent);
    }

	public void OnClickNo(Android.Views.View? v)
	{
        // Canceled is the only result this screen ever sets.
        SetResult(Result.Canceled);
        Finish();
	}
}
