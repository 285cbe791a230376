// Stand-in for Android, not the real thing: Launcher does the OS's part for the example and the
// tests: it keeps the activities and the dialog on screen, and passes on what the user does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;
using Android.Views;

namespace Android.App
{
	public static class Launcher
	{
		private static readonly List<Activity> stack = new();

		public static Activity? Top => stack.LastOrDefault();
		public static AlertDialog? Dialog { get; internal set; }

		// Intents for other apps (such as ActionView of a web address): recorded, not opened.
		public static List<Intent> SentIntents { get; } = new();

		public static IEnumerable<(int id, View view)> Views => Top?.Views ?? [];

		// The first activity started; it stands for the Application.
		internal static Context? AppContext { get; set; }

		// The app's data go under folder: HOME is set to it, so MyDocuments (the files folder) is folder/Documents.
		public static void UseHome(string folder)
		{
			folder = Path.GetFullPath(folder);
			Environment.SetEnvironmentVariable("HOME", folder);
			Directory.CreateDirectory(Path.Combine(folder, "Documents"));
			Forget();
			SentIntents.Clear();
		}

		public static T Start<T>() where T : Activity, new() => (T)Open(new T(), null, -1);

		// The process ends as the OS would end it: the top activity pauses, then every activity is dropped.
		public static void Close()
		{
			Top?.Pause();
			Forget();
		}

		public static void Layout(int viewId, int l, int t, int r, int b) => ViewOf(viewId).Layout(l, t, r, b);

		public static bool Touch(MotionEventActions action, float x, float y) => Top?.DispatchTouchEvent(MotionEvent.Obtain(0, Environment.TickCount64, action, x, y, 0)) ?? false;

		public static void Drag(float x1, float y1, float x2, float y2)
		{
			Touch(MotionEventActions.Down, x1, y1);
			Touch(MotionEventActions.Move, x2, y2);
			Touch(MotionEventActions.Up, x2, y2);
		}

		public static void Click(int viewId) => ViewOf(viewId).PerformClick();

		public static void PickRow(int position) => (Top as ListActivity ?? throw new InvalidOperationException("No list is shown.")).ClickRow(position);

		// which: 1 = the SetButton button, 2 = the SetButton2 button.
		public static void PressDialogButton(int which) => (Dialog ?? throw new InvalidOperationException("No dialog is shown.")).Press(which);

		// As on Android: Back closes the dialog if one is shown, else goes to OnKeyDown and, unless that handles it, OnBackPressed.
		public static void Back()
		{
			if (Dialog != null)
			{
				Dialog.Dismiss();
			}
			else if (Top is Activity top && !top.OnKeyDown(Keycode.Back, null))
			{
				top.OnBackPressed();
			}
		}

		internal static void Open(Intent intent, Activity caller, int requestCode)
		{
			if (intent.ActivityType == null)
			{
				SentIntents.Add(intent);
				return;
			}
			Open((Activity)Activator.CreateInstance(intent.ActivityType)!, caller, requestCode);
		}

		private static Activity Open(Activity activity, Activity? caller, int requestCode)
		{
			AppContext ??= activity;
			Top?.Pause();
			activity.Caller = caller;
			activity.RequestCode = requestCode;
			stack.Add(activity);
			activity.Create();
			return activity;
		}

		// The activity pauses if on top and leaves the stack; its caller gets OnActivityResult if it asked for one.
		internal static void Finish(Activity activity)
		{
			if (activity == Top)
			{
				activity.Pause();
			}
			if (stack.Remove(activity) && activity.RequestCode >= 0 && activity.Caller is Activity caller && stack.Contains(caller))
			{
				caller.DeliverResult(activity);
			}
		}

		private static View ViewOf(int viewId) => Views.LastOrDefault(p => p.id == viewId).view ?? throw new InvalidOperationException($"The top activity has no view {viewId}.");

		private static void Forget()
		{
			stack.Clear();
			Dialog = null;
			AppContext = null;
			SharedPreferences.Forget();
		}
	}
}
