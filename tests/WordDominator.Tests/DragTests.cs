/*
 * Drives the main screen through the test launcher and checks how dragged tiles move letters
 * between Data.playerRack and Data.mCurrentMove. A game starts with a full rack and an empty
 * board, and each test calls Start first. The asserts then read the rack's per-letter counts and
 * the current move straight from Data after each drag.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using Xunit;
using static WordDominator.Tests.App;

namespace WordDominator.Tests
{
    public class DragTests
    {
        [Fact]
        public void AppStartsWithANewGameAndAFullRack()
        {
            Start();
            Assert.IsType<WDActivity>(Launcher.Top);
            Assert.Equal(7, Data.playerRack.Count());
            Assert.Equal(0, Data.board.LaidTileCount());
            // The status line must read exactly this at start, including the two spaces between
            // fields.
            Assert.Equal("You: 0  Computer: 0  Tiles left: 84", Launcher.Top.FindViewById<TextView>(Resource.Id.score_text).Text);
        }

        [Fact]
        public void RackTileDraggedOntoASquareJoinsTheMoveThere()
        {
            Start();
            SetRack("CATSXYZ");
            DragToSquare('T', 7, 7);
            Assert.Equal('T' - 64, MoveTileAt(7, 7).letter);
            Assert.Equal(1, Data.mCurrentMove.TileCount());
            // The rack keeps per-letter counts indexed by code, so letter['T' - 64] falling to 0
            // shows the one T left it.
            Assert.Equal(0, Data.playerRack.letter['T' - 64]);
            Assert.Equal(6, Data.playerRack.Count());
        }

        [Fact]
        public void TileDroppedOnATakenSquareLandsOnTheNearestFreeOne()
        {
            Start();
            SetRack("CATSXYZ");
            DragToSquare('C', 7, 7);
            DragToSquare('A', 7, 7);
            // The nearest ring is searched from its top left corner.
            Assert.Equal('A' - 64, MoveTileAt(6, 6).letter);
            Assert.Equal('C' - 64, MoveTileAt(7, 7).letter);
        }

        [Fact]
        public void BoardTileDraggedToTheRackLeavesTheMove()
        {
            Start();
            SetRack("CATSXYZ");
            DragToSquare('S', 3, 4);
            // Dragging from the square to rack slot 2 sends S back, so the move is empty and the
            // rack holds 7 again.
            Launcher.Drag(SquareX(3), SquareY(4), RackX(2), RackY);
            Assert.Equal(0, Data.mCurrentMove.TileCount());
            Assert.Equal(1, Data.playerRack.letter['S' - 64]);
            Assert.Equal(7, Data.playerRack.Count());
        }

        [Fact]
        public void TileReleasedOutsideBoardAndRackGoesBack()
        {
            Start();
            SetRack("CATSXYZ");
            // Point (200, 600) is taken as off both board and rack, so the rack tile returns and
            // nothing joins the move.
            Launcher.Drag(RackX(0), RackY, 200, 600);
            Assert.Equal(7, Data.playerRack.Count());
            Assert.Equal(0, Data.mCurrentMove.TileCount());

            // A tile of the current move stays on its square.
            DragToSquare('C', 5, 5);
            Launcher.Drag(SquareX(5), SquareY(5), 200, 600);
            Assert.Equal('C' - 64, MoveTileAt(5, 5).letter);
            // Six in the rack confirms that C was not sent back.
            Assert.Equal(6, Data.playerRack.Count());
        }
    }
}
