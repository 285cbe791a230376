using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using WordDominator.Core;

namespace WordDominator;

/// <summary>
/// Shows the 15x15 board with its multipliers, the laid letters and the tiles of the current move.
/// Tiles are dropped on a square here, and tiles of the current move are dragged on from here.
/// </summary>
public class BoardView : View, DragSource, DropTarget
{
    private DragController? mDragController;

    public BoardView(Context context, IAttributeSet? attrs) : base(context, attrs)
    {
    }

    public void setDragController(DragController newValue)
    {
        mDragController = newValue;
    }

    private float SquareWidth => (float)Width / Const.N_COLUMNS;

    private float SquareHeight => (float)Height / Const.N_ROWS;

    private RectF GetSquareRect(int x, int y)
    {
        return new RectF(x * SquareWidth, y * SquareHeight, (x + 1) * SquareWidth, (y + 1) * SquareHeight);
    }

    /// <summary>
    /// The tile of the move (by default the current move) on the 1-based square (x, y), or null.
    /// </summary>
    private static DTile? FindMoveTile(int x, int y, Move? move = null)
    {
        foreach (DTile t in (move ?? MyData.Instance().mCurrentMove).Tiles)
        {
            if (t.x == x && t.y == y)
                return t;
        }
        return null;
    }

    protected override void OnDraw(Canvas canvas)
    {
        if (IsInEditMode)
            return;

        MyData pData = MyData.Instance();
        Paint paint = new(PaintFlags.AntiAlias);
        for (int y = 0; y < Const.N_ROWS; y++)
        {
            for (int x = 0; x < Const.N_COLUMNS; x++)
            {
                int wordMult = pData.board.GetWordMult(x, y);
                int letterMult = pData.board.GetLetterMult(x, y);
                // The computer's last move is marked.
                paint.Color = pData.m_previousMove != null && FindMoveTile(x + 1, y + 1, pData.m_previousMove) != null ? Color.Rgb(250, 220, 90)
                    : wordMult == 3 ? Color.Rgb(220, 60, 60) : wordMult == 2 ? Color.Rgb(240, 170, 170)
                    : letterMult == 3 ? Color.Rgb(60, 90, 220) : letterMult == 2 ? Color.Rgb(160, 200, 240) : Color.Rgb(230, 225, 200);
                paint.Alpha = wordMult * letterMult > 1 ? (int)(255 * Const.MULTIPLIER_ALPHA) : 255;
                canvas.DrawRect(GetSquareRect(x, y), paint);

                char letter = (char)pData.board.FindTopMostLetterAt(x, y);
                paint.Alpha = (int)(255 * Const.TILE_ALPHA);
                DTile? tile = FindMoveTile(x + 1, y + 1);
                if (tile != null)
                {
                    letter = tile.Letter;
                    paint.Alpha = (int)(255 * Const.TILE_TEMP_ALPHA);
                }
                Bitmap? image = letter == 0 ? null : pData.GetTileImage(Letters.LetterName(letter));
                if (image != null)
                    canvas.DrawBitmap(image, null, GetSquareRect(x, y), paint);
            }
        }
    }

    /// <summary>
    /// The tile takes the square under (x, y), or the nearest free one when that is taken.
    /// </summary>
    public void onDrop(DragSource source, int x, int y, int xOffset, int yOffset, DragView dv, object dragInfo)
    {
        DTile? tile = mDragController?.GetDragInfoAsTile();
        if (tile == null)
            return;

        MyData pData = MyData.Instance();
        // A tile moved on the board leaves its old square first.
        pData.mCurrentMove.Remove(tile);
        int px = System.Math.Clamp((int)(x / SquareWidth), 0, Const.N_COLUMNS - 1);
        int py = System.Math.Clamp((int)(y / SquareHeight), 0, Const.N_ROWS - 1);
        pData.mCurrentMove.Make0Based();
        pData.LocateNearestFreeNeighbour(ref px, ref py);
        pData.mCurrentMove.Make1Based();
        tile.x = px + 1;
        tile.y = py + 1;
        pData.mCurrentMove.AddTile(tile);
        Invalidate();
    }

    public void onDropCompleted(View? target, bool success)
    {
        // A tile of the current move stays on its square when the drop fails.
        Invalidate();
    }

    public void onDragEnter(DragSource source, int x, int y, int xOffset, int yOffset, DragView dv, object dragInfo)
    {
    }

    public void onDragOver(DragSource? source, int x, int y, int xOffset, int yOffset, DragView? dv, object? dragInfo)
    {
    }

    public void onDragExit(DragSource? source, int x, int y, int xOffset, int yOffset, DragView? dv, object? dragInfo)
    {
    }

    public bool acceptDrop(DragSource source, int x, int y, int xOffset, int yOffset, DragView dv, object dragInfo)
    {
        return true;
    }

    public Rect? estimateDropLocation(DragSource? source, int x, int y, int xOffset, int yOffset, DragView dv, object dragInfo, Rect recycle)
    {
        return null;
    }

    /// <summary>
    /// Touching a tile of the current move starts dragging it; laid letters stay put.
    /// </summary>
    public override bool OnTouchEvent(MotionEvent? e)
    {
        if (e == null || e.Action != MotionEventActions.Down || mDragController == null)
            return true;

        DTile? tile = FindMoveTile((int)(e.GetX() / SquareWidth) + 1, (int)(e.GetY() / SquareHeight) + 1);
        if (tile == null)
            return true;

        Bitmap? image = MyData.Instance().GetTileImage(Letters.LetterName(tile.Letter));
        if (image == null)
            return false;

        int tileSize = (int)(SquareWidth * 2);
        Bitmap scaled = Bitmap.CreateScaledBitmap(image, tileSize, tileSize, false);
        mDragController.startDrag(scaled, (int)e.RawX - tileSize / 2, (int)e.RawY - tileSize / 2, 0, 0, tileSize, tileSize, this, tile, DragController.DRAG_ACTION_MOVE);
        return true;
    }
}
