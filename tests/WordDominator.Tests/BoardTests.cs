/*
 * Checks move generation on a board holding CAT across from (8,8). For a small rack, the moves
 * found must include the expected extensions at either end of the word. Every word a move leaves
 * must pass the loaded dictionary. No tile may fall outside squares 1 to 15 when words touch the
 * board edges. Both tests load sowpods and the English tile values before generating moves, and
 * Words reads a finished board back so its lines can be checked.
 */
using System;
using System.Linq;
using System.Text;
using WordDominator.Core;
using Xunit;

namespace WordDominator.Tests
{
    public class BoardTests
    {
        /// <summary>
        /// Lays a fresh CAT at x 8 to 10 on row 8, then the given move on top when it is not null,
        /// so each candidate is judged on its own board and not on one that earlier moves have
        /// changed.
        /// </summary>
        private static Board BoardWithCat(Move move)
        {
            Board board = new Board();
            board.Place(App.Across("CAT", 8, 8));
            if (move != null)
                board.Place(move);
            return board;
        }

        /// <summary>
        /// True when some move has exactly as many tiles as listed and holds each listed tile at
        /// its square; letters are compared as codes, so 'S' - 64 gives 19. The count check keeps a
        /// longer move that merely contains these tiles from matching.
        /// </summary>
        private static bool Offers(Move[] moves, params (int x, int y, char letter)[] tiles)
        {
            return moves.Any(m => m.TileCount() == tiles.Length
                && tiles.All(t => m.Tiles.Any(d => d.x == t.x && d.y == t.y && d.letter == t.letter - 64)));
        }

        /// <summary>
        /// Every line of two or more letters on the board, read across and down.
        /// </summary>
        private static string[] Words(Board board)
        {
            StringBuilder lines = new StringBuilder();
            for (int dir = 0; dir < 2; dir++)
            {
                for (int i = 0; i < Const.BOARDSIZE; i++)
                {
                    for (int j = 0; j < Const.BOARDSIZE; j++)
                    {
                        // dir 0 walks row i across its columns j, and dir 1 walks column i down;
                        // an empty square gives code 0, written as a space so that it splits
                        // words.
                        int code = dir == 0 ? board.FindTopMostLetterAt(j, i) : board.FindTopMostLetterAt(i, j);
                        lines.Append(code == 0 ? ' ' : (char)(code + 64));
                    }
                    // The space after each line keeps the last letter of one row from running into
                    // the first letter of the next.
                    lines.Append(' ');
                }
            }
            return lines.ToString().Split(' ', StringSplitOptions.RemoveEmptyEntries).Where(w => w.Length > 1).ToArray();
        }

        [Fact]
        public void MovesAtEitherEndOfAWordAreOfferedAndMakeOnlyRealWords()
        {
            App.Start();
            Assert.True(Dawg.Instance.LoadDict("sowpods"));
            Sock.InitTileValues(Const.LANGID_EN);
            Rack rack = new Rack();
            rack.Clear();
            rack.letter['S' - 64] = 1;
            rack.letter['A' - 64] = 1;

            Move[] moves = BoardWithCat(null).FindAllMoves(rack).ToArray();

            Assert.True(Offers(moves, (11, 8, 'S')));               // CATS
            Assert.True(Offers(moves, (7, 8, 'S')));                // SCAT
            Assert.True(Offers(moves, (11, 7, 'A'), (11, 8, 'S'))); // AS down, making CATS
            Assert.False(Offers(moves, (11, 8, 'A')));              // CATA is no word
            // Each move is replayed on its own fresh board, and every line of two or more letters
            // it leaves, cross words included, must be in the dictionary.
            foreach (Move m in moves)
                Assert.All(Words(BoardWithCat(m)), w => Assert.True(Dawg.Instance.Checkword(w), w));
        }

        [Fact]
        public void WordsAgainstTheEdgesArePlacedAndNoMoveLeavesTheBoard()
        {
            App.Start();
            Assert.True(Dawg.Instance.LoadDict("sowpods"));
            Sock.InitTileValues(Const.LANGID_EN);
            // With CAT at x 13 to 15 on row 15 and AT at x 1 to 2 on row 1, generation runs up
            // against all four edges.
            Board board = BoardWithCat(App.Across("CAT", 13, 15));  // on the bottom row, to the right edge
            board.Place(App.Across("AT", 1, 1));                      // on the top row, from the left edge
            Rack rack = new Rack();
            rack.Clear();
            foreach (char c in "SEARTNC")
                rack.letter[c - 64]++;

            Move[] moves = board.FindAllMoves(rack).ToArray();

            Assert.NotEmpty(moves);
            // Squares count from 1 to 15 on both axes; the message names the square of any tile
            // outside that range.
            Assert.All(moves.SelectMany(m => m.Tiles), t => Assert.True(t.x is >= 1 and <= 15 && t.y is >= 1 and <= 15, $"{t.x},{t.y}"));
        }
    }
}
