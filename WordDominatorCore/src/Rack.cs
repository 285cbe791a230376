/*
 * A player's letters, drawn from the shared Sock. Row's move search takes tiles out with Pick and
 * puts them back with Replace around each recursive step, so the rack ends every search as it
 * began. Refresh removes a played move's tiles and refills. The rack is saved as a Letters record
 * under a caller-given file name in the documents folder.
 */
using System;
using System.IO;

namespace WordDominator.Core
{
    [Serializable]
    public class Rack : Letters
    {
        public Rack()
        {
            Fill();
        }

        /// <summary>
        /// Builds an empty rack without drawing from the sock, so ReadFromStream can load counts
        /// without taking tiles.
        /// </summary>
        private Rack(bool useForDesrializationOnly) { }

        public void Fill()
        {
            Sock sock = Sock.Instance;
            // Draws until the rack holds RACK_SIZE tiles or the sock is empty; i starts at the
            // current count, so a full rack draws nothing.
            for (int i = Count(); sock.Count() > 0 && i < Const.RACK_SIZE; ++i)
            {
                char index = (char)sock.Pick();
                ++letter[index];
            }
        }

        /// <summary>
        /// Prefers the real letter, then a blank marked with BLANKBIT, else 0, which callers treat
        /// as not available. Example: want 5 with no 5 and one blank uses the blank and returns 37.
        /// </summary>
        public int Pick(int want)
        {
            if (letter[want] > 0)
            {
                letter[want]--;
                return want;
            }
            if (letter[BLANK] > 0)
            {
                letter[BLANK]--;
                return want|BLANKBIT;
            }
            return 0;
        }

        /// <summary>
        /// Undoes Pick: a value with the blank bit goes back to the blank count, any other to its
        /// own code.
        /// </summary>
        public void Replace(int t)
        {
            if ((t&BLANKBIT) != 0 )
                letter[BLANK]++;
            else
                letter[t]++;
        }

        public void Refresh(Move m)
        {
            int count = m.Tiles.Count;
            for (int i = 0; i < count; ++i)
            {
                int rackIndex = m.Tiles[i].letter;
                // A tile carrying the blank bit removes a blank; counts clamp at 0, so a tile the
                // rack does not hold cannot drive a count negative.
                if ((rackIndex&BLANKBIT) != 0)
                {
                    letter[BLANK]--;
                    if (letter[BLANK] < 0)
                        letter[BLANK] = 0;
                }
                else
                {
                    letter[rackIndex]--;
                    if (letter[rackIndex] < 0)
                        letter[rackIndex] = 0;
                }
                // Fill runs after each removed tile, topping the rack up as it goes.
                Fill();
            }
        }

        public bool Serialize(string rackName)
        {
            try
            {
                using (FileStream fs = File.OpenWrite(Path.Combine(Dawg.Instance.Func_DocumentsPath(), rackName)))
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

        /// <summary>
        /// A missing file gives null, and ReadFromStream gives null on a wrong tag or a read error;
        /// other exceptions reach the caller.
        /// </summary>
        public static Rack Deserialize(string rackName)
        {
            try
            {
                string filePath = Path.Combine(Dawg.Instance.Func_DocumentsPath(), rackName);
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

        public static Rack ReadFromStream(Stream from)
        {
            try
            {
                BinaryReader reader = new BinaryReader(from);

                // check for magic tag
                if (reader.ReadString() != Letters.magic)
                    return null;

                Rack rack = new Rack(true);
                for (int i = 0; i < N_LETTERS; i++)
                    rack.letter[i] = reader.ReadInt32();

                return rack;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
