using Android.Graphics;

namespace WordDominator;

/// <summary>
/// A view that tiles can be dropped on. x and y are relative to the target; the offsets are where
/// the finger holds the dragged image. The controller finds the target under the finger through
/// the View it is.
/// </summary>
public interface DropTarget
{
    void onDrop(DragSource source, int x, int y, int xOffset, int yOffset, DragView dv, object dragInfo);

    void onDragEnter(DragSource source, int x, int y, int xOffset, int yOffset, DragView dv, object dragInfo);

    void onDragOver(DragSource? source, int x, int y, int xOffset, int yOffset, DragView? dv, object? dragInfo);

    void onDragExit(DragSource? source, int x, int y, int xOffset, int yOffset, DragView? dv, object? dragInfo);

    bool acceptDrop(DragSource source, int x, int y, int xOffset, int yOffset, DragView dv, object dragInfo);

    Rect? estimateDropLocation(DragSource? source, int x, int y, int xOffset, int yOffset, DragView dv, object dragInfo, Rect recycle);

    int Left { get; }

    int Top { get; }
}
