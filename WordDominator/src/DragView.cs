using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace WordDominator;

/// <summary>
/// The image of the dragged tile; it follows the finger and is gone when no drag is on.
/// </summary>
public class DragView : View
{
    private Bitmap? mBitmap;

    public DragView(Context context, IAttributeSet? attrs) : base(context, attrs)
    {
        Visibility = ViewStates.Gone;
    }

    public void show(Bitmap bitmap, int left, int top)
    {
        mBitmap = bitmap;
        Visibility = ViewStates.Visible;
        move(left, top);
    }

    public void move(int left, int top)
    {
        Layout(left, top, left + mBitmap!.Width, top + mBitmap.Height);
        Invalidate();
    }

    public void remove()
    {
        Visibility = ViewStates.Gone;
        mBitmap = null;
    }

    protected override void OnDraw(Canvas canvas)
    {
        if (mBitmap != null)
            canvas.DrawBitmap(mBitmap, null, new RectF(0, 0, Width, Height), null);
    }
}
