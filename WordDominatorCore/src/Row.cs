using System;
using System.Collections.Generic;

namespace WordDominator.Core
{
    /// <summary>
    /// A Row is a view of one 17-cell line that shares its arrays with Board. It generates moves by
    /// backtracking over the graph and the rack.
    /// </summary>
    [Serializable]
    public class Row
    {
        private int[] fill;
        private int[] above;
        private int[] below;
        private int[] cross;
        private int[] score;
        private int[] wordmult;
        private int[] lettermult;
        private bool isHorizontal;
        private int row;
        private Move bestSoFar;
        private Rack rack;
        private int nletters;
        /// <summary>
        /// This holds the tentative letters in placement order, and nletters is the current depth.
        /// </summary>
        private int[] letter = new int[Const.RACK_SIZE];
        private List<Move> m_MoveArray;

        public Row(int[] ifill, int[] iabove, int[] ibelow, int[] icross, int[] iscore, int[] iwordmult, int[] ilettermult, bool iisHorizontal, int irow)
        {
            fill = ifill;
            above = iabove;
            below = ibelow;
            cross = icross;
            score = iscore;
            wordmult = iwordmult;
            lettermult = ilettermult;
            isHorizontal = iisHorizontal;
            row = irow;
            m_MoveArray = null;
        }

        #region "initial"

        /// <summary>
        /// Extension starts at column 8 without any prefix, so the first word always begins on the
        /// middle square.
        /// </summary>
        private void InternalFirstMove(Move m, Rack r)
        {
            // find all valid moves through the middle square
            Dawg dawg = Dawg.Instance;
            Extend(dawg.root, Const.MIDDLEROW);
        }

        public void FirstAllMoves(List<Move> moves, Rack rack)
        {
            Move move = null;
            StartMove(move, rack);  // just to set vars
            m_MoveArray = moves;
            InternalFirstMove(move, rack);
        }

        #endregion

        #region "all"

        private void InternalFindMove(Move move, Rack rack)
        {
            // find all valid moves
            Dawg dawg = Dawg.Instance;

            // find / mask out anchor squares
            // anchor square: board location that is adjacent to an already placed tile and is empty

            int first = 0;  // start of empty area
            // Each empty square with a neighbour is an anchor. If the left square is empty,
            // prefixes may fill the gap back to the previous anchor, which is current-first-1
            // squares. Otherwise the existing tiles start the word from first+1.
            for (int current = 1; current <= Const.N_COLUMNS; current++)    // traverse all squares
            {
                // check if square is empty
                if (fill[current] == 0)
                {
                    if (above[current] != 0 || below[current] != 0 || fill[current-1] != 0 || fill[current+1] != 0)
                    {
                        if (fill[current-1] == 0)
                        {
                            Prefix(dawg.root, current-first-1, current);
                        }
                        else
                        {
                            Extend(dawg.root, first+1);
                        }
                        // The next anchor's prefix is limited to squares after this one, so the
                        // same placements are not generated twice.
                        first = current;   
                    }
                }
            }
        }

        public void FindAllMoves(List<Move> moves, Rack rack)
        {
            Move move = null;
            StartMove(move, rack);  // just to set vars
            m_MoveArray = moves;
            InternalFindMove(move, rack);
        }

        #endregion

        /// <summary>
        /// StartMove clears m_MoveArray, so callers must assign the list after calling it, as
        /// FirstAllMoves and FindAllMoves do.
        /// </summary>
        void StartMove(Move m, Rack r)
        {
            bestSoFar = m;
            rack = r;
            nletters = 0;
            m_MoveArray = null;
        }

        /// <summary>
        /// Extend is called first with the WORD bit cleared, so the prefix alone is not scored as a
        /// word before any tile is added at extendCol.
        /// </summary>
        void Prefix(int edge, int maxprefix, int extendCol)
        {
            Extend(edge & ~Const.WORD, extendCol);  // it might be a word without extension
            int index = edge >> 8;                  // load edge[index_edge] into 'edge'
            if (maxprefix == 0 || index == 0)
                return;
            Dawg dawg=Dawg.Instance;
            do
            {
                edge = dawg.dawg[index++];
                int letterIndex = (edge & Const.CHAR); // extract 1..30
                int r = rack.Pick(letterIndex);  //also reduces rack
                if (0!=r)
                {
                    letter[nletters++] = r;
                    Prefix(edge, maxprefix - 1, extendCol);  
                    nletters--;
                    // The rack is restored after each branch so sibling branches see the same
                    // rack.
                    rack.Replace(r);                  //also adds back into rack
                }
            }
            while ((edge & Const.LAST) == 0);           // last edge in this block
        }

        /// <summary>
        /// This walks right from column c. Empty squares use rack letters allowed by cross[c], and
        /// filled squares must match the edge letter. A move is evaluated when a word ends before
        /// an empty square.
        /// </summary>
        void Extend(int edge, int c)
        {
            //Next edge
            int index = edge >> 8;

            int b = fill[c] & Const.CHAR;
            int e = b;
            if ((edge & Const.WORD) != 0 && e == 0)
                Eval(c);
            if (index == 0)
                return;                      //Null pointer

            Dawg dawg = Dawg.Instance;

            if (e == 0) 
            {
                //Empty square on board

                do 
                {
                    //Loop on all child edges, searching for those that are also in rack
                    edge = dawg.dawg[index++];	
                    e = edge & Const.CHAR;	
                    if ((cross[c] &(1 << e))!= 0) 
                    {
                        int t = rack.Pick(e);
                        //Search rack for t
                        if (t != 0) 
                        {
                            //If found
                            letter[nletters++] = t;	//Store letter on tentative move list
                            Extend(edge, c + 1);			//Extend using child edge
                            nletters--;
                            rack.Replace(t);		//Restore rack for next search
                        }
                    }
                }

                while ((edge & Const.LAST) == 0);		//Stop at last child edge
                return;
            }
            
            do 
            {
                //There is already a tile in this position, so DAWG acceptance is based on D only
                
                edge = dawg.dawg[index++];
                e = edge & Const.CHAR;
                if (e == b)
                    Extend(edge, c + 1);
            }

            while (e <= b && (edge & Const.LAST) == 0);	//Stop when sibling exceeds D, or last sibling

        }

        /// <summary>
        /// The score is main-word tiles times the product of word multipliers, plus each formed
        /// cross word times its square's word multiplier. For example, letters 1 and 2 on a
        /// double-letter and a double-word square give t = 2 + 2 = 4, w = 2, and 8 if there are no
        /// cross words.
        /// </summary>
        void Eval(int blankColumn)
        {
            //Entry point to score the move under construction. blankCol is the
            //upper left blank column

            if (nletters == 0)
                return;	//Eliminates traps

            int w = 1;
            int s = 0;
            int t = 0;
            int c = blankColumn;
            int d = 0;
            int m;
            //The loop looks at the board tiles into which the tiles-under-play will
            //be placed. The loop first moves to the end of the existing word, then
            //evaluates score

            for (m = nletters - 1; m >= 0; --m) 
            {
                // Existing tiles between the new ones are added at face value without any
                // multiplier.
                while ((d = fill[--c]) != 0)
                {
                    t += Sock.sock_value[d];
                }

                int x = letter[m];
                int value=lettermult[c] * Sock.sock_value[x];
                t += value;
                w *= wordmult[c];

                if (score[c] > 0)
                {
                    s += (score[c] + value) * wordmult[c];
                }
            }

            // Tiles to the left of the first placed tile are also part of the word.
            while ((c = (c - 1)) > 0 && (d = fill[c]) > 0)
            {
                t += Sock.sock_value[d];
            }
            var totScore = s + t * w;
            if (m_MoveArray != null)
            {
                IEnumerable<DTile> vec = TileVector(blankColumn);
                Move newMove = new Move();
                newMove.Update(vec, totScore);

                m_MoveArray.Add(newMove);
            }

            if (bestSoFar != null && totScore > bestSoFar.score)
            {
                IEnumerable<DTile> vec = TileVector(blankColumn);
                bestSoFar.Update(vec, totScore);
            }
        }

        /// <summary>
        /// This rebuilds the placed tiles by walking left from blankCol past filled squares. The
        /// coordinates are 1-based and swapped for vertical rows.
        /// </summary>
        IEnumerable<DTile> TileVector(int blankCol)
        {
            List<DTile> vec = new List<DTile>(Const.RACK_SIZE);
            int c = blankCol;
            for (int i = nletters - 1; i >= 0; i--)
            {
                while (fill[--c] != 0)
                {
                    ;
                }
                
                DTile t = new DTile();
                if (isHorizontal)
                {
                    t.x = c;
                    t.y = row;
                }
                else
                {
                    t.x = row;
                    t.y = c;
                }
                t.letter = (char)letter[i];
                vec.Add(t);
            }
            return vec;
        }

        #region Cross-check masks and scoring

        /// <summary>
        /// delta is -1 or +1 and the border cell stops the scan, because the border fill value is
        /// 0. The border cell gets a mask of 0, so nothing can be placed there.
        /// </summary>
        public Mask getMask(int c, int delta)
        {
            //get the next empty column (in specified direction)
            for (; fill[c] != 0; c += delta)
            {
                ;
            }
            if (c == 0 || c == Const.LEN - 1)
                return new Mask { col = c };
            return getMask(c);
        }

        /// <summary>
        /// A letter bit is set only if placing it at column, together with the tiles before and
        /// after it, spells a dictionary word. A mask of 0 blocks the square.
        /// </summary>
        private Mask getMask(int column)
        {
            //Establish the start and length of the existing letter string

            Mask mask;
            int start = column;
            while (start > 0 && fill[start - 1] != 0)
            {
                start--;
            }

            Dawg dawg=Dawg.Instance;
            int e = Traverse(dawg.root, start);
            int edge = e >> 8;

            if (edge == 0)
            {
                mask = new Mask();
                mask.Set(column, 0, 0);
                return mask;
            }

            int tempMask = 0;
            do
            {
                //for each child edge
                //convert letter into mask-bit
                e = dawg.dawg[edge++];
                if ((Traverse(e, column + 1) & Const.WORD) != 0)
                    tempMask |= 1 << (e&Const.CHAR);
            }
            while ((e & Const.LAST) == 0); //Until last sibling

            if (tempMask == 0)
            {
                mask = new Mask();
                mask.Set(column, 0, 0);
                return mask;
            }

            int tempScore = 0;
            start = column - 1;
            int value;
            while (start > 0 && (value = fill[start]) != 0)
            {
                tempScore += Sock.sock_value[value];
                start--;
            }
            start = column + 1;
            // The upper limit stays inside playable columns, so the border at LEN-1 is never read.
            while (start <= Const.LEN - 2 && (value = fill[start]) != 0)
            {
                tempScore += Sock.sock_value[value];
                start++;
            }
            mask = new Mask();
            mask.Set(column, tempScore, tempMask);
            return mask;
        }

        /// <summary>
        /// This returns the edge reached after matching the contiguous tiles from c, or
        /// 0 on a mismatch.
        /// </summary>
        int Traverse(int edge, int c)
        {
            int occ;
            int indx;
            while ((occ = (fill[c] & Const.CHAR)) != 0) //Loop on successive letters in word
            {
                Dawg dawg=Dawg.Instance;
                indx = edge >> 8;
                if (indx == 0)
                    return 0;	//Null node

                do 
                {
                    edge = dawg.dawg[indx++];
                    if ((edge & Const.CHAR) == occ)
                        break;
                }
                
                while ((edge & Const.LAST) == 0);

                if ((edge & Const.CHAR) != occ)
                    return 0;
                c++;
            }

            return edge;
        }
        #endregion
    }
}
