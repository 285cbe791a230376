/*
 * Keeps the 15×15 board inside 17×17 arrays whose outer ring is an empty border. Each array is
 * held twice: HORIZONTAL indexed [y][x] and VERTICAL indexed [x][y], so every board line in either
 * direction is one contiguous int[]. Each Row is built over those inner arrays by reference, so
 * Place and ReadFromStream write into them in place and the Rows see the change at once. Place
 * records tiles and then refreshes cross-check masks and scores through Row.getMask. FindAllMoves
 * asks the Rows for candidate moves against a Rack.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Serilog;

namespace WordDominator.Core
{
    [Serializable]
    public class Board
    {
        /// <summary>
        /// Tag written before the data and checked on read; a stream that does not start with it is
        /// rejected as null.
        /// </summary>
        private static string magic = "board";
        private const int HORIZONTAL = 0;
        private const int VERTICAL = 1;
        /// <summary>
        /// Each row is one line of 15 squares. MultInit reads '*' as triple word, '+' as double
        /// word, '3' as triple letter and '2' as double letter; any other character counts as 1.
        /// </summary>
        private char[][] multTemplate = new char[][]
        {
            "*..+..3..*..3..".ToCharArray(),
            "..2..+..2....+.".ToCharArray(),
            ".2..2..+...2..3".ToCharArray(),
            "+..*..3...2....".ToCharArray(),
            "..2..*...2.+...".ToCharArray(),
            ".+..3.....+...3".ToCharArray(),
            "3..+..2..2...*.".ToCharArray(),
            "..2.........2..".ToCharArray(),
            ".*...2..2..+..3".ToCharArray(),
            "3...+.....3..+.".ToCharArray(),
            "...+.2...*..2..".ToCharArray(),
            "....2...3..*..+".ToCharArray(),
            "3..2...+..2..2.".ToCharArray(),
            ".+....2..+..2..".ToCharArray(),
            "..3..*..3..+..*".ToCharArray()
        };

        private Row[,] row = new Row[2 /*dir*/, Const.LEN /*col/row*/];
        private int[][][] wordMult  = CreateJaggedArray<int>(2, Const.LEN, Const.LEN);
        private int[][][] letterMult  = CreateJaggedArray<int>(2, Const.LEN, Const.LEN);
        /// <summary>
        /// Letter code on each square, 0 for empty; the two orientations hold the same letters
        /// transposed, and Place writes both.
        /// </summary>
        private int[][][] fill = CreateJaggedArray<int>(2, Const.LEN, Const.LEN);
        /// <summary>
        /// Per square, a bitmask of letter codes (bit n for code n) that the crossing word allows,
        /// for plays in the direction named by the first index; Reset sets -1 so any letter fits,
        /// and 0 on the border so nothing does.
        /// </summary>
        private int[][][] cross = CreateJaggedArray<int>(2, Const.LEN, Const.LEN);
        /// <summary>
        /// Per square, the summed tile values of the crossing word's existing letters, which
        /// Row.Eval adds when a move plays through that square; 0 means no crossing word.
        /// </summary>
        private int[][][] score = CreateJaggedArray<int>(2, Const.LEN, Const.LEN);

        public Board()
        {
            Reset();
        }

        static T[][][] CreateJaggedArray<T>(int dims, int rows, int cols)
        {
            T[][][] jaggedArray = new T[dims][][];
            for (int i = 0; i < jaggedArray.GetLength(0); i++)
            {
                jaggedArray[i] = new T[rows][];
                for (int j = 0; j < jaggedArray[i].GetLength(0); j++)
                    jaggedArray[i][j] = new T[cols];
            }
            return jaggedArray;
        }

        public void Reset()
        {
            MultInit();
            InitializeRowsWithArrays();
            fillArray(fill, 0);
            fillArray(cross, -1);
            borderArray(cross, 0);
            fillArray(score, 0);
        }

        private void fillArray(int[][][] a, int val)
        {
            for (int b = 0; b < 2; b++)
            {
                for (int x = 0; x < Const.LEN; x++)
                {
                    for (int y = 0; y < Const.LEN; y++)
                    {
                        a[b][x][y] = val;
                    }
                }
            }
        }

        private void borderArray(int[][][] a, int val)
        {
            for(int b=0; b<2;b++)
            {
                for (int x = 0; x < Const.LEN; x++)
                {
                    a[b][x][0] = a[b][x][Const.LEN-1] = a[b][0][x] = a[b][Const.LEN-1][x] = val;
                }
            }
        }

        private void MultInit()
        {
            for (int x = 0; x < Const.BOARDSIZE; x++)
            {
                var s = multTemplate[x];
                for (int y = 0; y < Const.BOARDSIZE; y++)
                {
                    int word = 1;
                    int letter = 1;
                    switch (s[y])
                    {
                        case '*': // tw
                            word = 3;
                            break;
                        case '+': // dw
                            word = 2;
                            break;
                        case '3': // tl
                            letter = 3;
                            break;
                        case '2': // dl
                            letter = 2;
                            break;
                    }
                    // Template row x becomes line x+1 of the HORIZONTAL arrays and, transposed,
                    // column x+1 of the VERTICAL ones. Example: template[0][9] is '*', so
                    // wordMult[HORIZONTAL][1][10] and wordMult[VERTICAL][10][1] both become 3;
                    // border cells keep 0.
                    wordMult[VERTICAL][y + 1][x + 1] = word;
                    wordMult[HORIZONTAL][x + 1][y + 1] = word;
                    letterMult[VERTICAL][y + 1][x + 1] = letter;
                    letterMult[HORIZONTAL][x + 1][y + 1] = letter;
                }
            }
        }

        private void InitializeRowsWithArrays()
        {
            for (int i = 1; i <= Const.BOARDSIZE; i++)
            {
                row[HORIZONTAL, i] = new Row(fill[HORIZONTAL][i], fill[HORIZONTAL][i - 1], fill[HORIZONTAL][i + 1], cross[HORIZONTAL][i], score[HORIZONTAL][i], wordMult[HORIZONTAL][i], letterMult[HORIZONTAL][i], true, i);
                row[VERTICAL, i] = new Row(fill[VERTICAL][i], fill[VERTICAL][i - 1], fill[VERTICAL][i + 1], cross[VERTICAL][i], score[VERTICAL][i], wordMult[VERTICAL][i], letterMult[VERTICAL][i], false, i);
            }
        }

        public int FindTopMostLetterAt(int x, int y)
        {
            // Takes 0-based coordinates and shifts them onto the bordered 1-based arrays; returns
            // 0 for an empty square.
            return fill[HORIZONTAL][y + 1][x + 1];
        }

        public int GetLetterMult(int x, int y)
        {
            return letterMult[HORIZONTAL][y + 1][x + 1];
        }

        public int GetWordMult(int x, int y)
        {
            return wordMult[HORIZONTAL][y + 1][x + 1];
        }

        /// <summary>
        /// Tile x and y are used directly as 1-based indexes. All tiles are written before any mask
        /// is computed, so each cross-check sees the whole move.
        /// </summary>
        public void Place(Move move)
        {
            int count = move.Tiles.Count;
            for (int i = 0; i < count; i++)
            {
                DTile dTile = move.Tiles[i];
                int num = dTile.letter;
                fill[HORIZONTAL][dTile.y][dTile.x]=fill[VERTICAL][dTile.x][dTile.y] = num;
            }
            for (int j = 0; j < count; j++)
            {
                DTile dTile2 = move.Tiles[j];
                SetMasks(dTile2.x, dTile2.y);     
            }
        }

        private void SetMasks(int x, int y)
        {
            // Along the horizontal line through the tile, getMask walks left and then right to the
            // first empty square and returns its cross-check. That constrains vertical plays, so
            // it goes into the VERTICAL arrays at [col][y]. The vertical line does the same for
            // horizontal plays. When a walk reaches the border, col is 0 or 16 and mask and score
            // are 0, matching the border values.
            Mask mask = row[HORIZONTAL, y].getMask(x, -1);
            score[VERTICAL][mask.col][y] = mask.score;
            cross[VERTICAL][mask.col][y] = mask.mask;
            mask = row[HORIZONTAL, y].getMask(x, 1);
            score[VERTICAL][mask.col][y] = mask.score;
            cross[VERTICAL][mask.col][y] = mask.mask;
            mask = row[VERTICAL, x].getMask(y, -1);
            score[HORIZONTAL][mask.col][x] = mask.score;
            cross[HORIZONTAL][mask.col][x] = mask.mask;
            mask = row[VERTICAL, x].getMask(y, 1);
            score[HORIZONTAL][mask.col][x] = mask.score;
            cross[HORIZONTAL][mask.col][x] = mask.mask;
        }

        public int LaidTileCount()
        {
            int num = 0;
            for (int i = 0; i < Const.LEN; i++)
            {
                for (int j = 0; j < Const.LEN; j++)
                {
                    // Counts non-empty squares; the border is always 0, so scanning the full 17×17
                    // adds nothing.
                    if (fill[HORIZONTAL][i][j] != 0)
                    {
                        num++;
                    }
                }
            }
            return num;
        }

        public static Board ReadFromStream(Stream from)
        {
            try
            {
                BinaryReader reader = new BinaryReader(from);

                // check for magic tag
                if (reader.ReadString() != magic)
                    return null;

                // new Board() builds Rows bound to board's arrays, and the loops below overwrite
                // those arrays element by element, so the Rows see the loaded state. Multipliers
                // are not stored because the constructor rebuilds them. Any read failure, such as
                // a short stream, returns null.
                Board board = new Board();
                for (int dir = 0; dir < 2; dir++)
                    for (int x = 0; x < Const.LEN; x++)
                        for (int y = 0; y < Const.LEN; y++)
                            board.fill[dir][x][y] = reader.ReadInt32();

                for (int dir = 0; dir < 2; dir++)
                    for (int x = 0; x < Const.LEN; x++)
                        for (int y = 0; y < Const.LEN; y++)
                            board.cross[dir][x][y] = reader.ReadInt32();

                for (int dir = 0; dir < 2; dir++)
                    for (int x = 0; x < Const.LEN; x++)
                        for (int y = 0; y < Const.LEN; y++)
                            board.score[dir][x][y] = reader.ReadInt32();

                return board;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static void WriteToStream(Board toWrite, Stream where)
        {
            BinaryWriter w = new BinaryWriter(where);

            // write magic tag
            w.Write(magic);
            // Layout read back by ReadFromStream: tag, then fill, cross and score, each as 2×17×17
            // Int32 in dir, x, y order.
            for (int dir = 0; dir < 2; dir++)
                for (int x = 0; x < Const.LEN; x++)
                    for (int y = 0; y < Const.LEN; y++)
                        w.Write(toWrite.fill[dir][x][y]);

            for (int dir = 0; dir < 2; dir++)
                for (int x = 0; x < Const.LEN; x++)
                    for (int y = 0; y < Const.LEN; y++)
                        w.Write(toWrite.cross[dir][x][y]);

            for (int dir = 0; dir < 2; dir++)
                for (int x = 0; x < Const.LEN; x++)
                    for (int y = 0; y < Const.LEN; y++)
                        w.Write(toWrite.score[dir][x][y]);
        }

        public bool Serialize()
        {
            try
            {
                // Saves to board.ser under the documents folder supplied through Dawg.Instance;
                // any exception yields false.
                using (FileStream fs = File.OpenWrite(Path.Combine(Dawg.Instance.Func_DocumentsPath(), "board.ser")))
                {
                    WriteToStream(this, fs);
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static Board Deserialize()
        {
            try
            {
                // A missing file gives null, as does ReadFromStream on a wrong tag or a read
                // error; other exceptions reach the caller.
                string filePath = Path.Combine(Dawg.Instance.Func_DocumentsPath(), "board.ser");
                if (!File.Exists(filePath))
                    return null;

                using (Stream fs = File.OpenRead(filePath))
                {
                    return ReadFromStream(fs);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        public IEnumerable<Move> FindAllMoves(Rack rack)
        {
            List<Move> moves = new List<Move>();
            // An empty centre square means no tile is down yet, so only the horizontal middle row
            // is searched, starting at the centre square; otherwise every line in both directions
            // is. Moves come back with 1-based coordinates and their scores.
            if (fill[HORIZONTAL][Const.MIDDLEROW][Const.MIDDLEROW] == 0)
            {
                row[HORIZONTAL, Const.MIDDLEROW].FirstAllMoves(moves, rack);
            }
            else
            {
                for (int i = 1; i <= Const.BOARDSIZE; i++)
                {
                    row[HORIZONTAL, i].FindAllMoves(moves, rack);
                    row[VERTICAL, i].FindAllMoves(moves, rack);
                }
            }
            return moves;
        }

    }

}
