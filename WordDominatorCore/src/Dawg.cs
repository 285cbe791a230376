/*
 * Holds one dictionary as a DAWG in an int array, using the edge layout described below, and
 * answers whether a word is in it. Instance is one lazily created shared object: the host sets the
 * callbacks, LoadDict or LoadDictFromStream fills dawg and root, and then Checkword and Row's move
 * search read them. Both loaders decode the same little-endian 32-bit records and take the last
 * record as the root edge.
 */
using System;
using System.IO;

namespace WordDominator.Core
{
    // Finite-state Automata (FSA) for dictionary lookup
    // DAWG encoding
    // WORD 0x040    indicates end of a valid word
    // LAST 0x080    indicates last edge in block
    // CHAR 0x01F    1..30
    public class Dawg
    {
        /// <summary>
        /// Set by the host: LoadDictFromStream returns false while Func_OpenDictionaryStream is
        /// null, LoadDict falls back to the stream loader while Func_GetDictionaryPath is null, and
        /// Board and Rack build their save paths from Func_DocumentsPath.
        /// </summary>
        public Func<string, Stream> Func_OpenDictionaryStream { get; set; }
        public Func<string, string> Func_GetDictionaryPath { get; set; }
        public Func<string> Func_DocumentsPath { get; set; }
        

        public Dawg()
        {

        }

        private static Dawg instance_ = null;

        public static Dawg Instance
        {
            get
            {
                if (instance_ == null)
                {
                    instance_ = new Dawg();
                }
                return instance_;
            }
        }

        public bool LoadDictFromStream(string dictionary)
        {
            if (Func_OpenDictionaryStream == null)
                return false;

            try
            {
                GC.Collect();
                using Stream stream = Func_OpenDictionaryStream(dictionary);
                var all = new byte[0];


                // Copies the whole stream into memory in 32 KB chunks, so the stream's length need
                // not be known.
                using (var ms = new MemoryStream())
                {
                    int read;
                    var buffer = new byte[32768];
                    while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        ms.Write(buffer, 0, read);
                    }
                    all = ms.ToArray();
                }

                GC.Collect();
                int length = all.Length;
                // Each record is four bytes; the array keeps one spare slot past the records.
                int capacity=length/4;
                dawg = new int[capacity+1];
                int n = 0;
                for (int j = 0; j < length; j += 4)
                {
                    int a = all[j + 0] & 0xFF;
                    int b = all[j + 1] & 0xFF;
                    int c = all[j + 2] & 0xFF;
                    int d = all[j + 3] & 0xFF;
                    // Little-endian: bytes 05 0C 00 00 give 0x0C05, which is letter 5 with no
                    // flags and children from index 12.
                    int u = (a) | b << 8 | c << 16 | d << 24;
                    dawg[n++] = u;
                }
                // An empty dictionary gives capacity 0, so this index is -1, the read throws and
                // the method returns false.
                root = dawg[capacity - 1];
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);

                return false;
            }
        }

        public bool LoadDict(string dictionary)
        {
            if (Func_GetDictionaryPath == null)
                return LoadDictFromStream(dictionary);

            string filepath = Func_GetDictionaryPath(dictionary);
            if (!File.Exists(filepath))
                return false;

            try
            {
                // Reads the file in one call; the decoding below is the same as in
                // LoadDictFromStream.
                var all = File.ReadAllBytes(filepath);
                int length = all.Length;
                int capacity = length / 4;
                dawg = new int[capacity + 1];
                int n = 0;
                for (int j = 0; j < length; j += 4)
                {
                    int a = all[j + 0] & 0xFF;
                    int b = all[j + 1] & 0xFF;
                    int c = all[j + 2] & 0xFF;
                    int d = all[j + 3] & 0xFF;
                    int u = (a) | b << 8 | c << 16 | d << 24;
                    dawg[n++] = u;
                }
                root = dawg[capacity - 1];
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return false;
            }

        }

        public int[] dawg; // array to hold DAWG
        public int root;  // root of DAWG

        // wordplay
        private static byte[] buf = new byte[80];

        public bool Checkword(string word)
        {
            int offset = 0; //position in string
            int len = word.Length;

            // DAWG root
            int edge = wseek(0, offset, root);

            for (int i = 0; i < len; i++)
            {

                char x = word[i];
                bool bFound = false;
                //Index of next sibling, last flips on match
                int index = edge >> 8;
                if (index == 0) return false;        //Null pointer
                do
                {
                    edge = dawg[index++];

                    //Unpack the character
                    char c = unpackCharacterBits(edge & Const.CHAR);
                    if (x == c)
                    {
                        bFound = true;
                        break;
                    }
                }
                while ((edge & Const.LAST) == 0);

                if (!bFound) return false;
                offset++;
            }
            // Accepted only if the edge of the last letter carries the WORD bit; an empty word is
            // judged by the root's WORD bit.
            if ((edge & Const.WORD) != 0) return true;
            return false;
        }

        // unpack the character and decode into a letter. This method was extracted from checkWord(String word)
        private char unpackCharacterBits(int ch) // edge & CHAR
        {
            return (char)((ch & Const.CHAR) + 64);
        }


        /// <summary>
        /// Recursively matches buf[off..len) against the children of e and returns the edge
        /// reached, or 0 when a character has no matching sibling.
        /// </summary>
        private int wseek(int off, int len, int e)
        {
            if (off < len)
            {
                int index = e >> 8;
                do
                {
                    e = dawg[index++];
                    //Advance to next sibling until match; then proceed to child
                    if (buf[off] == (e & Const.CHAR))
                        return wseek(off + 1, len, e);
                }

                while ((e & Const.LAST) == 0);
                //Last sibling with no match indicates error
                return 0;
            }

            //Once the entire string is matched, return current edge
            return e;
        }
    }
}
