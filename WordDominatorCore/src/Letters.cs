/*
 * A multiset of letter codes kept as counts: letter[i] is how many tiles of code i are held, and
 * code 30 is the blank. Count, GetAt and ToByteArray walk the counts in ascending code order, so
 * position p is the p-th tile in that sorted expansion. LetterName maps a code, including one
 * carrying the blank bit, to a display character. WriteToStream writes the tag and counts that
 * Rack.ReadFromStream reads back.
 */
using System;
using System.IO;

namespace WordDominator.Core
{
    [Serializable]
    public class Letters
    {
        protected const int N_LETTERS = 31;
        protected const int BLANKBIT = 0x20;
        protected const int BLANK = 30;
        protected static string magic = "letters";

        public int[] letter = new int[N_LETTERS];

        public Letters()
        {
        }

        public void Clear()
        {
            for (int i = 0; i < N_LETTERS; i++)
                letter[i] = 0;
        }

        public int Count()
        {
            int num = 0;
            for (int i = 0; i < N_LETTERS; i++)
            {
                num += letter[i];
            }
            return num;
        }

        /// <summary>
        /// Entries 0..31 are plain codes and 32..63 are the same letters with the blank bit 0x20
        /// set, so a blank played as code 5 is stored as 37 and still shows 'E'.
        /// </summary>
        private static readonly char[] name = {
            '~', 'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I',
            'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S',
            'T', 'U', 'V', 'W', 'X', 'Y', 'Z', '[', '\\', ']',
            '?', '*',
            '*', 'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I',
            'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S',
            'T', 'U', 'V', 'W', 'X', 'Y', 'Z', '[', '\\', ']',
            '*', '*', '*', '*', '*', '*', '*', '*'
        };

        public static char LetterName(char index)
        {
            return name[index];
        }

        /// <summary>
        /// Example: with letter[1] = 2 and letter[5] = 1, positions 0 and 1 give 1, position 2
        /// gives 5, and any position from 3 on gives 0.
        /// </summary>
        public int GetAt(int pos)
        {
            int count = 0;
            for (int i = 0; i < N_LETTERS; i++)
            {
                for (int j = 0; j < letter[i]; j++)
                {
                    if (count == pos)
                        return i;
                    count++;
                }
            }
            return 0;
        }

        public char[] ToByteArray()
        {
            int count = Count();
            int posCount = 0;
            char[] result = new char[count];
            for (int i = 0; i < N_LETTERS; i++)
            {
                for (int j = 0; j < letter[i]; j++)
                {
                    char c = (char)i;
                    result[posCount++] = c;
                }
            }

            return result;
        }

        public static void WriteToStream(Letters toWrite, Stream where)
        {
            BinaryWriter w = new BinaryWriter(where);

            // write magic tag
            w.Write(magic);
            // Layout: the tag string, then all 31 counts as Int32 in code order.
            for (int i = 0; i < N_LETTERS; i++)
                w.Write(toWrite.letter[i]);
        }
    }
}
