using System;
using System.IO;
using Android.App;
using WordDominator.Core;

namespace WordDominator.Tests
{
    /// <summary>
    /// Starts the app as the launcher does, on a 450x450 board (30 px squares) above a 490x70 rack.
    /// </summary>
    static class App
    {
        public static MyData Data => MyData.Instance();

        public static string Start(string home = null, string language = "English (SOWPODS)")
        {
            home ??= Directory.CreateTempSubdirectory().FullName;
            Launcher.UseHome(home);
            Launcher.Start<WDActivity>();
            Launcher.Layout(Resource.Id.board_view, 0, 0, 450, 450);
            Launcher.Layout(Resource.Id.rack_view, 0, 450, 490, 520);
            // A test may have loaded another dictionary, so the language is always set anew.
            if (language != null)
            {
                Data.ChangeLanguage(language);
                Data.NewGame();
            }
            return home;
        }

        public static void SetRack(string letters)
        {
            Data.playerRack.Clear();
            foreach (char c in letters)
                Data.playerRack.letter[c - 64]++;
        }

        // The centre of rack tile i, in the way RackView lays out 7 tiles on 490 px.
        public static float RackX(int i) => 35 + 66.675f * i;

        public const float RackY = 485;

        public static float SquareX(int column) => 15 + 30 * column;

        public static float SquareY(int row) => 15 + 30 * row;

        /// <summary>
        /// Drags the rack's tile with this letter to the 0-based square (column, row).
        /// </summary>
        public static void DragToSquare(char letter, int column, int row)
        {
            int i = Array.IndexOf(Data.playerRack.ToByteArray(), (char)(letter - 64));
            Launcher.Drag(RackX(i), RackY, SquareX(column), SquareY(row));
        }

        public static void Place(string word, int column, int row, bool down)
        {
            for (int i = 0; i < word.Length; i++)
                DragToSquare(word[i], down ? column : column + i, down ? row + i : row);
        }

        /// <summary>
        /// A move that spells word across from the 1-based square (x, y), as the board takes it.
        /// </summary>
        public static Move Across(string word, int x, int y)
        {
            Move move = new Move();
            for (int i = 0; i < word.Length; i++)
                move.AddTile(new DTile(x + i, y, word[i] - 64));
            return move;
        }

        public static DTile MoveTileAt(int column, int row) => Data.mCurrentMove.Tiles.Find(t => t.x == column + 1 && t.y == row + 1);
    }
}
