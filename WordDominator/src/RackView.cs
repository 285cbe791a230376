/*
 * Draws the player's rack of letter tiles and takes part in drag and drop as both source and
 * target. A touch-down on a tile removes that letter from the rack in MyData and starts a drag
 * carrying a DTile. If the drag fails or the tile is dropped back here, PutTileInPool removes it
 * from the current move and returns the letter to the rack. Tile rectangles are computed on demand
 * from the view size and the pool tile count, and hit testing uses the same rectangles as drawing.
 * setDragController must be called before any drag can start.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Util;
using WordDominator.Core;
using System;

namespace WordDominator;

public class RackView : View, DragSource, DropTarget
{
    /// <summary>
    /// Null until setDragController is called. While it is null, touches still hit-test but start
    /// no drag, and drops are ignored.
    /// </summary>
    private DragController? mDragController;

    public RackView(Context context, IAttributeSet attrs) : base(context, attrs)
    {
    }

    public RackView(Context context, IAttributeSet? attrs, int style) : base(context, attrs, style)
    {
    }

    public void setDragController(DragController newValue)
    {
        mDragController = newValue;
    }

    /// <summary>
    /// Returns a dragged tile to the rack by removing it from the current move and putting its
    /// letter back. A null tile does nothing.
    /// </summary>
    private void PutTileInPool(DTile? tile)
    {
        if (tile == null)
            return;

        MyData pData = MyData.Instance();
        pData.mCurrentMove.Remove(tile);
        pData.playerRack.Replace(tile.Letter);
    }

    /// <summary>
    /// Called on this source after a drag ends. On failure the dragged tile goes back to the rack,
    /// so a letter taken out on touch-down is not lost.
    /// </summary>
    public void onDropCompleted(View? target, bool success)
    {
        if (!success)
        {
            DTile? tile = mDragController?.GetDragInfoAsTile();
            PutTileInPool(tile);
        }

        if (mDragController?.GetLastDropTarget() != this)
        {
            //The lastDropTarget is someone else, so we need to invalidate here
            Invalidate();
        }
    }

    /* We want something that looks very square and boardlike even though the rack
    * will sometimes not be square (it changes size).
    * So we calculate the size of one square (assuming a square rack),
    * then calculate where to center the bitmap within that square.
    */
    private RectF GetPoolTileRect(int x)
    {
        int height = Height;
        int width = Width;

        int nPoolTiles = MyData.Instance().m_nPoolTiles;

        //Width of tile and spacing:
        float tileAndSpace = width / nPoolTiles;
        // tileAndSpace comes from integer division, so it is floored and m_nPoolTiles must not be
        // 0. Example: width 700 and 7 tiles give 100, spacing 5 and tile width 90.25, so tile 2
        // spans 195.5 to 285.75.
        float spacing = tileAndSpace / 20.0f;
        float tileWidth = tileAndSpace * 0.95f * 0.95f;

        //Vertical aligned to the middle
        float tileTop = height / 2 - tileWidth / 2.0f;

        //Horizontal: 
        RectF tile = new()
        {
            Left = spacing + (tileWidth + spacing) * x
        };
        tile.Right = tile.Left + tileWidth;
        // Tiles are square, so the bottom uses tileWidth again, and the tile is centred on
        // height/2.
        tile.Top = tileTop;
        tile.Bottom = tile.Top + tileWidth;

        return tile;
    }

    // Given an (x, y) point relative to the rack view, return the containing
    // rack index, or -1 if none.
    private int HitTestPool(float x, float y)
    {
        // Only slots for letters now on the rack are tested, so a tap on an empty slot after the
        // last letter returns -1.
        char[] letters = MyData.Instance().playerRack.ToByteArray();

        for (int i = 0; i < letters.Length; ++i)
        {
            RectF rect = GetPoolTileRect(i);
            if (rect.Contains(x, y))
                return i;
        }

        return -1;
    }

    private void DrawRackTiles(Canvas canvas, Paint paint)
    {
        MyData pData = MyData.Instance();
        char[] data = pData.playerRack.ToByteArray();

        for (int i = 0; i < data.Length; ++i) // Iterate only up to current tile count
        {
            // The rack holds letter codes. LetterName turns each code into the name used to find
            // its image, and a slot with no image stays blank.
            char letterName = Letters.LetterName(data[i]);
            Bitmap? tile = pData.GetTileImage(letterName);
            if (tile != null)
            {
                RectF letterRect = GetPoolTileRect(i);
                canvas.DrawBitmap(tile, null, letterRect, paint);
            }
        }
    }

    protected override void OnDraw(Canvas canvas)
    {
        // Fixing VS designer bug:
        if (IsInEditMode)
        {
            return;
        }

        // A new anti-aliased Paint is made on every draw and is used only for bitmap scaling.
        Paint paint = new(PaintFlags.AntiAlias);

        DrawRackTiles(canvas, paint);
    }

    /// <summary>
    /// A tile dropped on the rack returns to it, whatever its source. acceptDrop always agrees to
    /// the drop.
    /// </summary>
    public void  onDrop(DragSource source, int x, int y, int xOffset, int yOffset, DragView dv, object dragInfo)
    {
        if (mDragController == null)
        {
            return;
        }

        DTile? tile = mDragController.GetDragInfoAsTile();
        if (tile == null)
            return;
        PutTileInPool(tile);
        Invalidate();
    }

    public void onDragEnter(DragSource source, int x, int y, int xOffset, int yOffset, DragView dv, object dragInfo)
    {
        // Changing the background on enter and exit acts as the drop highlight.
        SetBackgroundResource(Resource.Drawable.hint_gradient_enter);
    }

    public void onDragOver(DragSource? source, int x, int y, int xOffset, int yOffset, DragView? dv, object? dragInfo)
    {
    }

    public void onDragExit(DragSource? source, int x, int y, int xOffset, int yOffset, DragView? dv, object? dragInfo)
    {
        SetBackgroundResource(Resource.Drawable.hint_gradient_exit);
    }

    public bool acceptDrop(DragSource source, int x, int y, int xOffset, int yOffset, DragView dv, object dragInfo)
    {
        return true;
    }

    /// <summary>
    /// Null means this target gives no drop-location estimate.
    /// </summary>
    public Android.Graphics.Rect? estimateDropLocation(DragSource? source, int x, int y, int xOffset, int yOffset, DragView dv, object dragInfo, Android.Graphics.Rect recycle)
    {
        return null; // Return null if no specific drop location estimation
    }

    public override bool OnTouchEvent(MotionEvent? e)
    {
        // A null event is reported as not handled.
        if (e != null)
            return onTouchEvent(e);

        return false;
    }

    public bool onTouchEvent(MotionEvent? ev)
    {
        var action = ev?.Action;
        // Raw screen coordinates place the drag view. The GetX/GetY values below are view-relative
        // and are used for hit testing.
        int x = (int)ev!.RawX;
        int y = (int)ev.RawY;

        MyData pData = MyData.Instance();
        switch (action)
        {
        case MotionEventActions.Down:
            int index = HitTestPool(ev.GetX(), ev.GetY());
            if (index >= 0)
            {
                var rack = pData.playerRack;
                var letter = Letters.LetterName(rack.ToByteArray()[index]); //Need byte representation, so it is displayed
                // GetAt returns the rack value that is stored in the DTile and passed to Pick.
                var letterType = rack.GetAt(index);

                Bitmap? tile = pData.GetTileImage(letter);
                if (tile == null)
                {
                    return false;
                }

                // The drag image is a fifth of the rack width and is centred on the finger. For
                // example, width 500 gives 100 px, offset by 50 each way.
                int tileSize = Width / 5;
                Bitmap scaled = Bitmap.CreateScaledBitmap(tile, tileSize, tileSize, false);

                if (mDragController != null)
                {
                    // Both position arguments use TILE_POS_POOL, which tags the tile as coming
                    // from the rack.
                    DTile tDTile = new DTile(Const.TILE_POS_POOL, Const.TILE_POS_POOL, letterType);
                    // The letter leaves the rack and the view redraws before the drag starts.
                    // onDrop or a failed onDropCompleted puts it back.
                    pData.playerRack.Pick(letterType);
                    Invalidate();
                    mDragController.startDrag(scaled, x - tileSize / 2, y - tileSize / 2, 0, 0, scaled.Width, scaled.Height, this, tDTile, DragController.DRAG_ACTION_MOVE);
                }
            }
            // Returning true for every down event, even one off a tile, keeps the rest of the
            // gesture coming to this view.
            return true;
        case MotionEventActions.Up:
        case MotionEventActions.Cancel:
        default:
            break;
        }
        return true;
    }

    /// <summary>
    /// Explicit implementations hand the view's own position to the drag code.
    /// </summary>
    int DropTarget.Left => base.Left;
    int DropTarget.Top => base.Top;
}
