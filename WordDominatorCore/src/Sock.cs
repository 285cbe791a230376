using System;
using System.IO;

namespace WordDominator.Core
{
    /// <summary>
    /// The bag of tiles not yet drawn. Its counts are the tiles left, indexed by letter code like
    /// every Letters.
    /// </summary>
    [Serializable]
    public class Sock : Letters
    {
        /// <summary>
        /// One tile set per Const.LANGID_* value: letter name (as Letters.LetterName shows it), then
        /// count:value. There are no blanks: the app can neither show one nor choose its letter.
        /// </summary>
        private static readonly string[] tileSets = {
            "",
            // LANGID_SE: [ \ ] = Å Ä Ö
            "A8:1 B2:4 C1:8 D5:1 E7:1 F2:3 G3:2 H2:3 I5:1 J1:7 K3:2 L5:1 M3:2 N6:1 O5:2 P2:4 R8:1 S8:1 T8:1 U3:4 V2:3 X1:8 Y1:7 Z1:10 [2:4 \\2:3 ]2:4",
            // LANGID_EN
            "A9:1 B2:3 C2:3 D4:2 E12:1 F2:4 G3:2 H2:4 I9:1 J1:8 K1:5 L4:1 M2:3 N6:1 O8:1 P2:3 Q1:10 R6:1 S4:1 T6:1 U4:1 V2:4 W2:4 X1:8 Y2:4 Z1:10",
            // LANGID_NO: [ \ ] = Å Æ Ø
            "A7:1 B3:4 C1:10 D5:1 E9:1 F4:2 G4:2 H3:3 I5:1 J2:4 K4:2 L5:1 M3:2 N6:1 O4:2 P2:4 R6:1 S6:1 T6:1 U3:4 V3:4 W1:8 Y1:6 [2:4 \\1:6 ]2:5",
            // LANGID_DK: [ \ ] = Å Æ Ø
            "A7:1 B4:3 C2:8 D5:2 E9:1 F3:3 G3:3 H2:4 I4:3 J2:4 K4:3 L5:2 M3:4 N6:1 O5:2 P2:4 R6:1 S5:2 T5:2 U3:3 V3:4 X1:8 Y2:4 Z1:8 [2:4 \\2:4 ]2:4",
            // LANGID_DE: [ \ ] = Ü Ä Ö
            "A5:1 B2:3 C2:4 D4:1 E15:1 F2:4 G3:2 H4:2 I6:1 J1:6 K2:4 L3:2 M4:3 N9:1 O3:2 P1:4 Q1:10 R6:1 S7:1 T6:1 U6:1 V1:6 W1:3 X1:8 Y1:10 Z1:3 [1:6 \\1:6 ]1:8",
            // LANGID_FR
            "A9:1 B2:3 C2:3 D3:2 E15:1 F2:4 G2:2 H2:4 I8:1 J1:8 K1:10 L5:1 M3:2 N6:1 O6:1 P2:3 Q1:8 R6:1 S6:1 T6:1 U6:1 V2:4 W1:10 X1:10 Y1:10 Z1:10",
            // LANGID_IT
            "A14:1 B3:5 C6:2 D3:5 E11:1 F3:5 G2:8 H2:8 I12:1 L5:3 M5:3 N5:3 O15:1 P3:5 Q1:10 R6:2 S6:2 T6:2 U5:3 V3:5 Z2:8",
            // LANGID_ES: [ = Ñ; CH, LL and RR have no letter code
            "A12:1 B2:3 C4:3 D5:2 E12:1 F1:4 G2:2 H2:4 I6:1 J1:8 L4:1 M2:3 N5:1 O9:1 P2:3 Q1:5 R5:1 S6:1 T4:1 U5:1 V1:4 X1:8 Y1:4 Z1:10 [1:8",
            // LANGID_NL
            "A6:1 B2:3 C2:5 D5:2 E18:1 F2:4 G3:3 H2:4 I4:1 J2:4 K3:3 L3:3 M3:3 N10:1 O6:1 P2:3 Q1:10 R5:2 S5:2 T5:2 U3:4 V2:4 W2:5 X1:8 Y1:8 Z2:4"
        };

        private static readonly int[] tileCount = new int[N_LETTERS];
        private static readonly Random random = new Random();
        private static Sock instance_ = null;

        /// <summary>
        /// Indexed by board and rack codes, which may carry BLANKBIT; those entries stay 0.
        /// </summary>
        public static int[] sock_value = new int[0x40];

        static Sock()
        {
            InitTileValues(Const.LANGID_SE);
        }

        public static Sock Instance
        {
            get
            {
                if (instance_ == null)
                {
                    instance_ = new Sock();
                    instance_.Reset();
                }
                return instance_;
            }
            set
            {
                instance_ = value;
            }
        }

        public static void InitTileValues(int langId)
        {
            Array.Clear(tileCount);
            Array.Clear(sock_value);
            foreach (string tile in tileSets[langId].Split(' '))
            {
                int code = tile[0] - 64;
                string[] countValue = tile.Substring(1).Split(':');
                tileCount[code] = int.Parse(countValue[0]);
                sock_value[code] = int.Parse(countValue[1]);
            }
        }

        public static int GetLetterScore(int id)
        {
            return sock_value[id];
        }

        public void Reset()
        {
            tileCount.CopyTo(letter, 0);
        }

        /// <summary>
        /// Draws one tile at random among those left and returns its code, or 0 when the bag is
        /// empty.
        /// </summary>
        public int Pick()
        {
            int count = Count();
            if (count == 0)
                return 0;

            int code = GetAt(random.Next(count));
            letter[code]--;
            return code;
        }

        public bool Serialize()
        {
            try
            {
                using (FileStream fs = File.OpenWrite(Path.Combine(Dawg.Instance.Func_DocumentsPath(), "sock.ser")))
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
        /// The file holds the same layout as a rack, so it is read as one and its counts copied.
        /// </summary>
        public static Sock Deserialize()
        {
            string filePath = Path.Combine(Dawg.Instance.Func_DocumentsPath(), "sock.ser");
            if (!File.Exists(filePath))
                return null;

            using (Stream fs = File.OpenRead(filePath))
            {
                Rack read = Rack.ReadFromStream(fs);
                if (read == null)
                    return null;

                Sock sock = new Sock();
                read.letter.CopyTo(sock.letter, 0);
                return sock;
            }
        }
    }
}
