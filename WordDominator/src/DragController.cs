/*
 * Records where each press lands so that a view starting a drag can place its image under the
 * finger. Once startDrag sets Dragging, every touch is handed to onTouchEvent: moves slide the
 * image and tell targets the finger entered, moved over or left them, Up tries a drop, and Cancel
 * ends the drag as failed. The source, the dragged object and the last target are kept only for
 * the drag in progress. Targets must also be Views, since they are found by their frames.
 */
using Android.Graphics;
using Android.Views;
using WordDominator.Core;
using System.Collections.Generic;

namespace WordDominator;

/// <summary>
/// Runs a drag: the dragged image follows the finger, the drop targets under it hear it enter,
/// move over and leave, and on release the target and the source hear how it ended.
/// </summary>
public class DragController
{
    public const int DRAG_ACTION_MOVE = 0;

    private readonly DragView mDragView;
    private readonly List<DropTarget> mDropTargets = new();
    private DragSource? mDragSource;
    private object? mDragInfo;
    private DropTarget? mLastDropTarget;
    private float mMotionDownX, mMotionDownY;
    // Where the finger holds the dragged image.
    private int mTouchOffsetX, mTouchOffsetY;

    public bool Dragging { get; private set; }

    public DragController(DragView dragView)
    {
        mDragView = dragView;
    }

    public void addDropTarget(DropTarget target)
    {
        mDropTargets.Add(target);
    }

    public DTile? GetDragInfoAsTile()
    {
        return mDragInfo as DTile;
    }

    public DropTarget? GetLastDropTarget()
    {
        return mLastDropTarget;
    }

    /// <summary>
    /// Sees every touch before the views do, to know where a drag that a view starts was grabbed.
    /// </summary>
    public void onInterceptTouchEvent(MotionEvent ev)
    {
        if (ev.Action == MotionEventActions.Down)
        {
            mMotionDownX = ev.RawX;
            mMotionDownY = ev.RawY;
        }
    }

    /// <summary>
    /// screenX and screenY place the image's top left corner on the screen.
    /// </summary>
    public void startDrag(Bitmap b, int screenX, int screenY, int textureLeft, int textureTop, int textureWidth, int textureHeight, DragSource source, object dragInfo, int dragAction)
    {
        mDragSource = source;
        mDragInfo = dragInfo;
        mLastDropTarget = null;
        // Keeps the grab point fixed in the image: a press at (300,500) with the image placed at
        // (268,468) gives an offset of (32,32), so a later move to (310,520) puts the image at
        // (278,488).
        mTouchOffsetX = (int)mMotionDownX - screenX;
        mTouchOffsetY = (int)mMotionDownY - screenY;
        Dragging = true;
        mDragView.show(b, screenX, screenY);
    }

    public bool onTouchEvent(MotionEvent ev)
    {
        int x = (int)ev.RawX;
        int y = (int)ev.RawY;
        switch (ev.Action)
        {
        case MotionEventActions.Move:
            mDragView.move(x - mTouchOffsetX, y - mTouchOffsetY);
            DropTarget? target = FindDropTarget(x, y);
            if (target != mLastDropTarget)
            {
                // When the finger crosses into another target, the old one hears it leave before
                // the new one hears it enter, each with coordinates made relative by subtracting
                // its own Left and Top.
                mLastDropTarget?.onDragExit(mDragSource, x - mLastDropTarget.Left, y - mLastDropTarget.Top, mTouchOffsetX, mTouchOffsetY, mDragView, mDragInfo);
                target?.onDragEnter(mDragSource!, x - target.Left, y - target.Top, mTouchOffsetX, mTouchOffsetY, mDragView, mDragInfo!);
            }
            else
            {
                target?.onDragOver(mDragSource, x - target.Left, y - target.Top, mTouchOffsetX, mTouchOffsetY, mDragView, mDragInfo);
            }
            // Remembered so the next move can tell whether the finger changed target.
            mLastDropTarget = target;
            break;
        case MotionEventActions.Up:
            Drop(x, y);
            break;
        case MotionEventActions.Cancel:
            EndDrag(null, false);
            break;
        }
        // Every event is consumed while dragging, including ones this switch ignores.
        return true;
    }

    private void Drop(int x, int y)
    {
        // The target is looked up again at the release point rather than taken from the last move.
        DropTarget? target = FindDropTarget(x, y);
        if (target != null)
        {
            int tx = x - target.Left;
            int ty = y - target.Top;
            // The target hears the finger leave before it is asked whether it accepts the drop.
            target.onDragExit(mDragSource, tx, ty, mTouchOffsetX, mTouchOffsetY, mDragView, mDragInfo);
            if (target.acceptDrop(mDragSource!, tx, ty, mTouchOffsetX, mTouchOffsetY, mDragView, mDragInfo!))
            {
                mLastDropTarget = target;
                target.onDrop(mDragSource!, tx, ty, mTouchOffsetX, mTouchOffsetY, mDragView, mDragInfo!);
                EndDrag((View)target, true);
                return;
            }
        }
        // With no target under the finger, or a refusal, the source hears a failure with no target
        // view.
        EndDrag(null, false);
    }

    private void EndDrag(View? target, bool success)
    {
        Dragging = false;
        mDragView.remove();
        mDragSource?.onDropCompleted(target, success);
        // Cleared last, so onDropCompleted can still read the dragged tile through
        // GetDragInfoAsTile.
        mDragInfo = null;
    }

    private DropTarget? FindDropTarget(int x, int y)
    {
        // Searches from the last added target, so where frames overlap the later one wins; left
        // and top edges count as inside, right and bottom do not.
        for (int i = mDropTargets.Count - 1; i >= 0; i--)
        {
            View view = (View)mDropTargets[i];
            if (view.Visibility == ViewStates.Visible && x >= view.Left && x < view.Right && y >= view.Top && y < view.Bottom)
                return mDropTargets[i];
        }
        return null;
    }
}
