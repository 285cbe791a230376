// Stand-in for Android, not the real thing: the Android.App types the app calls. Starting and
// finishing activities, results and the dialog on screen go through Launcher, which plays the OS.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
	public enum Result
	{
		Canceled = 0,
		FirstUser = 1,
		Ok = -1,
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string? Label { get; set; }
		public bool MainLauncher { get; set; }
	}

	public class Activity : Context
	{
		// The views FindViewById has created, in creation order.
		private readonly List<(int id, View view)> views = new();
		private View? touchTarget;

		internal Activity? Caller { get; set; }
		internal int RequestCode { get; set; } = -1;
		internal Result ResultCode { get; private set; }
		internal Intent? ResultData { get; private set; }
		internal IEnumerable<(int id, View view)> Views => views;
		internal void Create() => OnCreate(null);
		internal void DeliverResult(Activity done) => OnActivityResult(done.RequestCode, done.ResultCode, done.ResultData);
		internal void Pause() => OnPause();

		protected virtual void OnCreate(Bundle? savedInstanceState)
		{
		}

		protected virtual void OnPause()
		{
		}

		protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent? data)
		{
		}

		public void SetContentView(int layoutResID) => views.Clear();

		// Creates the view the first time, through its (Context, IAttributeSet) constructor, and keeps it.
		public T? FindViewById<T>(int id) where T : View
		{
			foreach ((int i, View v) in views)
			{
				if (i == id && v is T found)
				{
					return found;
				}
			}
			T view = (T)Activator.CreateInstance(typeof(T), this, null)!;
			view.Id = id;
			views.RemoveAll(p => p.id == id);
			views.Add((id, view));
			return view;
		}

		public void SetResult(Result resultCode, Intent? data = null)
		{
			ResultCode = resultCode;
			ResultData = data;
		}

		public virtual void Finish() => Launcher.Finish(this);
		public void StartActivity(Intent intent) => StartActivityForResult(intent, -1);
		public void StartActivity(Type type) => StartActivity(new Intent(this, type));
		public void StartActivityForResult(Type activityType, int requestCode) => StartActivityForResult(new Intent(this, activityType), requestCode);
		public virtual void StartActivityForResult(Intent intent, int requestCode) => Launcher.Open(intent, this, requestCode);
		public virtual bool OnKeyDown(Keycode keyCode, KeyEvent? e) => false;
		public virtual void OnBackPressed() => Finish();

		// Down goes to the visible view whose frame holds the point (the last created wins); as on
		// Android, the rest of the gesture goes to the view that took the Down.
		public virtual bool DispatchTouchEvent(MotionEvent? ev)
		{
			View? view = ev?.Action == MotionEventActions.Down ? null : touchTarget;
			for (int i = views.Count - 1; ev != null && view == null && i >= 0; i--)
			{
				View v = views[i].view;
				if (v.Visibility == ViewStates.Visible && ev.GetX() >= v.Left && ev.GetX() < v.Right && ev.GetY() >= v.Top && ev.GetY() < v.Bottom)
				{
					view = v;
				}
			}
			if (ev == null || view == null)
			{
				return false;
			}
			MotionEvent local = MotionEvent.Obtain(ev);
			local.OffsetLocation(-view.Left, -view.Top);
			bool handled = view.OnTouchEvent(local);
			if (ev.Action == MotionEventActions.Down)
			{
				touchTarget = handled ? view : null;
			}
			else if (ev.Action != MotionEventActions.Move)
			{
				touchTarget = null;
			}
			return handled;
		}
	}

	public class ListActivity : Activity
	{
		// The layout's @android:id/list.
		public ListView ListView => FindViewById<ListView>(Android.Resource.Id.List)!;

		public IListAdapter? ListAdapter
		{
			get => ListView.Adapter;
			set => ListView.Adapter = value;
		}

		internal void ClickRow(int position) => OnListItemClick(ListView, null, position, position);

		protected virtual void OnListItemClick(ListView l, View? v, int position, long id)
		{
		}
	}

	public class AlertDialog(Context context) : Java.Lang.Object
	{
		private readonly EventHandler<DialogClickEventArgs>?[] handlers = new EventHandler<DialogClickEventArgs>?[3];

		public Context Context { get; } = context;

		// What the dialog shows (stand-in only).
		public string? Message { get; private set; }
		public void SetMessage(string? message) => Message = message;
		public void SetButton(string text, EventHandler<DialogClickEventArgs> handler) => handlers[1] = handler;
		public void SetButton2(string text, EventHandler<DialogClickEventArgs> handler) => handlers[2] = handler;
		public void Show() => Launcher.Dialog = this;

		public void Dismiss()
		{
			if (Launcher.Dialog == this)
			{
				Launcher.Dialog = null;
			}
		}

		// Button 1 reports Which = -1 (positive), button 2 reports -2 (negative), as on Android.
		internal void Press(int which)
		{
			handlers[which]?.Invoke(this, new DialogClickEventArgs(-which));
			Dismiss();
		}

		public class Builder(Context context) : Java.Lang.Object
		{
			public AlertDialog Create() => new(context);
		}
	}
}
