// Stand-in for Android, not the real thing: Android.Views, Android.Widget and android.R's ids, only
// what the app calls. No layout engine, no drawing: the host gives each view its frame (screen
// coordinates, no nesting).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace Android
{
	// android.R: the platform's own resource ids.
	public sealed class Resource
	{
		public sealed class Id
		{
			public const int List = 16908298;
		}
	}
}

namespace Android.Views
{
	public enum ViewStates
	{
		Visible = 0,
		Invisible = 4,
		Gone = 8,
	}

	public enum MotionEventActions
	{
		Down = 0,
		Up = 1,
		Move = 2,
		Cancel = 3,
	}

	public enum Keycode
	{
		Back = 4,
	}

	public class KeyEvent : Java.Lang.Object
	{
	}

	public sealed class MotionEvent : Java.Lang.Object
	{
		private float x, y;

		private MotionEvent(MotionEventActions action, float x, float y, float rawX, float rawY)
		{
			(Action, this.x, this.y, RawX, RawY) = (action, x, y, rawX, rawY);
		}

		public MotionEventActions Action { get; }
		public float RawX { get; }
		public float RawY { get; }
		public float GetX() => x;
		public float GetY() => y;
		public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState) => new(action, x, y, x, y);
		public static MotionEvent Obtain(MotionEvent other) => new(other.Action, other.x, other.y, other.RawX, other.RawY);

		// Moves the local coordinates only; RawX and RawY stay on the screen point.
		public void OffsetLocation(float deltaX, float deltaY)
		{
			x += deltaX;
			y += deltaY;
		}
	}

	public class View(Context context) : Java.Lang.Object
	{
		public View(Context context, IAttributeSet? attrs) : this(context)
		{
		}

		public View(Context context, IAttributeSet? attrs, int defStyleAttr) : this(context)
		{
		}

		public event EventHandler? Click;

		public Context Context { get; } = context;
		public int Id { get; set; }
		public ViewStates Visibility { get; set; }
		public bool Focusable { get; set; }
		public bool IsInEditMode => false;
		public int Left { get; private set; }
		public int Top { get; private set; }
		public int Right { get; private set; }
		public int Bottom { get; private set; }
		public int Width => Right - Left;
		public int Height => Bottom - Top;
		/// <summary>
		/// Returns Focusable and moves no focus; Android also needs the view visible and gives it
		/// focus.
		/// </summary>
		public bool RequestFocus() => Focusable;
		public virtual bool OnTouchEvent(MotionEvent? e) => false;

		public void Layout(int l, int t, int r, int b)
		{
			(Left, Top, Right, Bottom) = (l, t, r, b);
		}

		// Draws at once (on nothing) once the view has a frame, where Android would draw soon.
		public void Invalidate()
		{
			if (Width > 0)
			{
				OnDraw(new Canvas());
			}
		}

		/// <summary>
		/// Ignored here; Android sets the drawable as the view's background.
		/// </summary>
		public void SetBackgroundResource(int resid)
		{
		}

		public virtual bool PerformClick()
		{
			Click?.Invoke(this, EventArgs.Empty);
			return Click != null;
		}

		protected virtual void OnDraw(Canvas canvas)
		{
		}
	}
}

namespace Android.Widget
{
	public class TextView(Context context, IAttributeSet? attrs) : View(context, attrs)
	{
		public string? Text { get; set; }
	}

	public class Button(Context context, IAttributeSet? attrs) : TextView(context, attrs)
	{
	}

	public interface IListAdapter
	{
		int Count { get; }
		Java.Lang.Object? GetItem(int position);
	}

	public class SimpleAdapter : Java.Lang.Object, IListAdapter
	{
		private readonly IList<IDictionary<string, object>>? data;

		public SimpleAdapter(Context context, IList<IDictionary<string, object>>? data, int resource, string[]? from, int[]? to)
		{
			this.data = data;
		}

		public int Count => data?.Count ?? 0;
		public Java.Lang.Object? GetItem(int position) => data?[position] as Java.Lang.Object;

		/// <summary>
		/// Does nothing here; Android tells attached lists to refresh.
		/// </summary>
		public void NotifyDataSetChanged()
		{
		}
	}

	public class ListView(Context context, IAttributeSet? attrs) : View(context, attrs)
	{
		public IListAdapter? Adapter { get; set; }
		public int Count => Adapter?.Count ?? 0;
		public Java.Lang.Object? GetItemAtPosition(int position) => Adapter?.GetItem(position);
	}
}
