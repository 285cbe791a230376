/*
 * Plays whole turns through the main screen's buttons and checks scores, dialog messages, rack and
 * bag counts, and what lasts across a restart. Each test starts a game, sets the rack, lays tiles
 * and clicks Play, Pass, Clear or New. A Play or Pass is answered at once by the computer, so some
 * asserts compare with Data.m_previousMove or only require a positive score. The restart tests
 * keep the value Start returns and pass it back through Start(home, null) after Launcher.Close, so
 * saved games and preferences are read again.
 */
using Android.App;
using Microsoft.Maui.Storage;
using WordDominator.Core;
using Xunit;
using static WordDominator.Tests.App;

namespace WordDominator.Tests
{
    public class PlayTests
    {
        /// <summary>
        /// STREAM down column 7 from row 2, its S on a double word square: (1+1+1+1+1+3)*2 = 16.
        /// </summary>
        private static void PlayStream()
        {
            SetRack("STREAMX");
            Place("STREAM", 7, 2, true);
            Launcher.Click(Resource.Id.btnPlay);
        }

        [Fact]
        public void FirstWordThroughTheCentreIsScoredAndAnswered()
        {
            Start();
            PlayStream();
            Assert.Equal(16, Data.m_myScore);
            Assert.StartsWith("You played STREAM for 16 points.\nThe computer played", Launcher.Dialog.Message);
            Assert.True(Data.m_opponentScore > 0);
            // The board holds STREAM's six tiles plus however many the computer laid in reply,
            // which m_previousMove still records.
            Assert.Equal(6 + Data.m_previousMove.TileCount(), Data.board.LaidTileCount());
            // Six of STREAMX were played and X stayed, so a count of 7 shows the rack was
            // refilled.
            Assert.Equal(7, Data.playerRack.Count());
            Assert.Equal(0, Data.mCurrentMove.TileCount());
        }

        [Fact]
        public void RefusedMovesSayWhyAndTheTilesStay()
        {
            Start();
            SetRack("CATQXZS");
            (string message, (char letter, int column, int row)[] tiles)[] cases =
            {
                ("First word needs to include the middle square on the board..", new[] { ('C', 0, 0), ('A', 1, 0), ('T', 2, 0) }),
                ("Tiles must be placed on a straight horizontal or vertical line, adjacent to one or more existing tiles.", new[] { ('C', 7, 7), ('A', 8, 8) }),
                ("Tiles need to be placed adjacent to other tiles during the current move.", new[] { ('C', 6, 7), ('A', 8, 7) }),
                ("The word is not valid.", new[] { ('Q', 6, 7), ('X', 7, 7), ('Z', 8, 7) }),
            };
            // Each case lays its tiles, is refused with its own message and is cleared before the
            // next, so every case starts from an empty move and the full rack CATQXZS. The first
            // case is off the centre, the second is diagonal, the third leaves a gap at (7,7), and
            // QXZ is no word.
            foreach (var (message, tiles) in cases)
            {
                foreach (var (letter, column, row) in tiles)
                    DragToSquare(letter, column, row);
                Launcher.Click(Resource.Id.btnPlay);
                Assert.Equal(message, Launcher.Dialog.Message);
                // A refused move leaves every tile on its square and nothing on the board.
                Assert.Equal(tiles.Length, Data.mCurrentMove.TileCount());
                Assert.Equal(0, Data.board.LaidTileCount());
                // The dialog is dismissed with button 1, and Clear then sends the tiles back, so
                // the rack is at 7 again for the next case.
                Launcher.PressDialogButton(1);
                Launcher.Click(Resource.Id.btnClear);
                Assert.Equal(7, Data.playerRack.Count());
            }
        }

        [Fact]
        public void AMoveAroundBoardLettersIsJoinedToThem()
        {
            Start();
            // AT is laid straight on the board, so B and R before it and S after it join its
            // letters into the one word BRATS.
            Data.board.Place(Across("AT", 8, 8));
            SetRack("BRSQXZV");
            DragToSquare('B', 5, 7);
            DragToSquare('R', 6, 7);
            DragToSquare('S', 9, 7);
            Launcher.Click(Resource.Id.btnPlay);
            Assert.StartsWith("You played BRATS for 7 points.", Launcher.Dialog.Message);
            Assert.Equal(7, Data.m_myScore);
        }

        [Fact]
        public void PassGivesTheTilesBackAndTheTurnToTheComputer()
        {
            Start();
            SetRack("CATQXZS");
            DragToSquare('C', 7, 7);
            // Pass is clicked with C still on its square; the test expects C back in the rack and
            // the computer's tiles on the board.
            Launcher.Click(Resource.Id.btnPass);
            Assert.StartsWith("You passed.\nThe computer played", Launcher.Dialog.Message);
            Assert.Equal(0, Data.mCurrentMove.TileCount());
            Assert.Equal(7, Data.playerRack.Count());
            Assert.True(Data.board.LaidTileCount() > 0);
        }

        [Fact]
        public void ClearReturnsTheTilesToTheRack()
        {
            Start();
            SetRack("CATQXZS");
            DragToSquare('C', 7, 7);
            DragToSquare('A', 8, 7);
            Launcher.Click(Resource.Id.btnClear);
            Assert.Equal(0, Data.mCurrentMove.TileCount());
            Assert.Equal(1, Data.playerRack.letter['C' - 64]);
            Assert.Equal(7, Data.playerRack.Count());
        }

        [Fact]
        public void GameOverIsRecordedInTheStatisticsThatSurviveARestart()
        {
            string home = Start();
            Data.m_difficultyLevel = Const.LEVEL_EXTREME;
            int wins = Data.m_nWinsExtreme;
            // With the bag emptied first, playing out the six-letter rack ends the game after this
            // one move, with the computer still at 0.
            Sock.Instance.Clear();
            SetRack("STREAM");
            Place("STREAM", 7, 2, true);
            Launcher.Click(Resource.Id.btnPlay);
            Assert.EndsWith("Game over. You won, 16 to 0.", Launcher.Dialog.Message);
            Assert.False(Data.bGamePlayable);

            // Play does nothing until a new game.
            Launcher.PressDialogButton(1);
            // With bGamePlayable false, Play opens no dialog at all.
            Launcher.Click(Resource.Id.btnPlay);
            Assert.Null(Launcher.Dialog);

            Launcher.Close();
            Start(home, null);
            // These values are read from Preferences after the restart, so the win and the best
            // scores must have been saved there.
            Assert.Equal(wins + 1, Preferences.Get("nWinsExtreme", 0));
            Assert.True(Preferences.Get("nBestGameScore", 0) >= 16);
            Assert.True(Preferences.Get("nBestWordScore", 0) >= 16);
        }

        [Fact]
        public void ARestartResumesTheSavedGame()
        {
            string home = Start();
            PlayStream();
            Launcher.PressDialogButton(1);
            // The clones keep the rack and bag as they were before the drags and the restart, for
            // comparison afterwards.
            int[] rack = (int[])Data.playerRack.letter.Clone();
            int[] bag = (int[])Sock.Instance.letter.Clone();
            int laid = Data.board.LaidTileCount();
            int myScore = Data.m_myScore, opponentScore = Data.m_opponentScore;
            // Two tiles placed in the bottom left corner, which no reply to STREAM reaches, and not played.
            Launcher.Drag(RackX(0), RackY, SquareX(0), SquareY(14));
            Launcher.Drag(RackX(0), RackY, SquareX(1), SquareY(14));
            Assert.Equal(2, Data.mCurrentMove.TileCount());

            Launcher.Close();
            Start(home, null);
            // The rack matches the copy taken before the two tiles were dragged out, so the
            // unplayed pair is back in it, and the laid count shows the pair is not on the board.
            Assert.Equal(rack, Data.playerRack.letter);
            Assert.Equal(bag, Sock.Instance.letter);
            Assert.Equal(laid, Data.board.LaidTileCount());
            Assert.Equal('S' - 64, Data.board.FindTopMostLetterAt(7, 2));
            Assert.Equal((myScore, opponentScore), (Data.m_myScore, Data.m_opponentScore));
            // Equal and not just at least: the best word here is STREAM's 16.
            Assert.Equal(16, Preferences.Get("nBestWordScore", 0));
        }

        [Fact]
        public void NewGameDealsAFreshGame()
        {
            Start();
            PlayStream();
            Launcher.PressDialogButton(1);
            Launcher.Click(Resource.Id.btnNew);
            Assert.Equal(0, Data.board.LaidTileCount());
            Assert.Equal((0, 0), (Data.m_myScore, Data.m_opponentScore));
            Assert.Equal(7, Data.playerRack.Count());
            // 84 is the English bag after a fresh deal, the same count the status line shows at
            // start.
            Assert.Equal(84, Sock.Instance.Count());
        }
    }
}
