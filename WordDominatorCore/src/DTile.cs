/*
 * One tile: x and y are board coordinates (1-based as Row produces them and Board.Place reads
 * them), and letter is a letter code, possibly with the blank bit 0x20, that Letters.LetterName
 * turns into a display character.
 */
using System;

namespace WordDominator.Core
{
    [Serializable]
    public class DTile
    {
        public int x;
        public int y;
        public byte runtimeTag;
        public char letter;

        public DTile()
        {
        }

        public DTile(int ix, int iy, int iletter)
        {
            x = ix;
            y = iy;
            letter = (char)iletter;
        }
        public char Letter
        {
            get
            {
                return letter;
            }
            set
            {
                letter = value;
            }
        }

        public char PrintLetter()
        {
            return Letters.LetterName(letter);
        }
    }
}
