using Android.Views;

namespace WordDominator;

/// <summary>
/// A view that tiles can be dragged from; it hears how the drop ended.
/// </summary>
public interface DragSource
{
    void setDragController(DragController dragger);

    void onDropCompleted(View? target, bool success);
}
