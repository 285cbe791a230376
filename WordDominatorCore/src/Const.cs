/*
 * Shared constants: DAWG edge bit masks, board geometry, rack size, difficulty levels, and the
 * names of dictionaries, languages, flags and images.
 */
namespace WordDominator.Core
{
    public class Const
    {
        // Dimension
        public const int CHAR = 0x1F;
        /// <summary>
        /// A DAWG edge is one int: bits 0–4 (CHAR) hold the letter code 1..30, WORD marks that the
        /// path up to this edge spells a word, LAST marks the last sibling in a block, and edge
        /// &gt;&gt; 8 is the index of the first child, 0 meaning none. Example: 0xCC5 is letter 5
        /// with WORD and LAST set and children from index 12. The blank flag 0x20 lies outside
        /// CHAR, so &amp; CHAR strips it.
        /// </summary>
        public const int LAST = 0x80;
        public const int WORD = 0x40;
        /// <summary>
        /// Same bit as WORD.
        /// </summary>
        public const int TERM = 0x40;
        public const int INDEX = 0x08;

        // MoveManager
        public const float K_GRIDLINE_WIDTH = 1f;

        // DTile
        public const float TILE_ALPHA = 1.0f;
        public const float TILE_TEMP_ALPHA = 0.7f;

        // Square
        public const float MULTIPLIER_ALPHA = 0.75f;
        /// <summary>
        /// Negative, so these never collide with a board index 0..16.
        /// </summary>
        public const int TILE_POS_POOL = -1;
        public const int TILE_POS_UNDEF = -2;
        public const int TILE_TAG_0 = 0;
        public const int TILE_TAG_1 = 1;

        /// <summary>
        /// Rack.Fill stops topping up at this count, and Row sizes its tentative letter buffer with
        /// it, so a generated move holds at most this many tiles.
        /// </summary>
        public const int RACK_SIZE = 7;
        public const int TILES_PER_MOVE = 7;

        // Board
        public const int BOARDSIZE = 15;
        /// <summary>
        /// BOARDSIZE plus one border cell on each side: squares are indexes 1..15, and 0 and 16
        /// stay empty so scans stop there without bounds checks. Row scans squares 1..N_COLUMNS, so
        /// N_COLUMNS must equal BOARDSIZE.
        /// </summary>
        public const int LEN = 17;
        /// <summary>
        /// 1-based index of the centre square; Board.FindAllMoves treats the game as unstarted
        /// while it is empty.
        /// </summary>
        public const int MIDDLEROW = 8;

        // BoardView
        public const int N_COLUMNS = 15;
        public const int N_ROWS = 15;
        public const float N_SPACING = 0.5f;

        // Level
        public const int LEVEL_EASY = 1;
        public const int LEVEL_MEDIUM = 2;
        public const int LEVEL_HARD = 3;
        public const int LEVEL_EXTREME = 4;
        public const string LEVEL_EASY_STR = "Easy";
        public const string LEVEL_MEDIUM_STR = "Medium";
        public const string LEVEL_HARD_STR = "Hard";
        public const string LEVEL_EXTREME_STR = "Extreme";
        public const float LEVEL_EASY_THREASHOLD = 0.25f;
        public const float LEVEL_MEDIUM_THREASHOLD = 0.55f;
        public const float LEVEL_HARD_THREASHOLD = 0.87f;
        
        // Dedicated for Language

        // Dict filename
        public const string SWEDISH_DICT_RAK =      "se_rak";
        public const string SWEDISH_DICT_BOJD =     "se_bojd";
        public const string ENGLISH_DICT_SOWPODS =  "sowpods";
        public const string ENGLISH_DICT_TWL =      "twl06";
        public const string DANISH_DICT =           "dk";
        public const string DUTCH_DICT =            "nl";
        public const string FRENCH_DICT =           "fr_max11";
        public const string GERMAN_DICT =           "de";
        public const string ITALIAN_DICT =          "it_max9";
        public const string NORWEGIAN_DICT =        "no_bm_max10";
        public const string SPANISH_DICT =          "es";

        // Name
        public const string SWEDISH_LANG_RAK =      "Swedish (grundform)";
        public const string SWEDISH_LANG_BOJD =     "Swedish (böjningar)";
        public const string ENGLISH_LANG_SOWPODS =  "English (SOWPODS)";
        public const string ENGLISH_LANG_TWL =      "English (TWL)";
        public const string DANISH_LANG =           "Danish";
        public const string DUTCH_LANG =            "Dutch";
        public const string FRENCH_LANG =           "French";
        public const string GERMAN_LANG =           "German";
        public const string ITALIAN_LANG =          "Italian";
        public const string NORWEGIAN_LANG =        "Norwegian";
        public const string SPANISH_LANG =          "Spanish";


        // Flag
        public const string SWEDISH_FLAG_NAME =     "flag_sweden_h27";
        public const string ENGLISH_FLAG_NAME =     "flag_uk_h27";
        public const string DANISH_FLAG_NAME =      "flag_denmark_h27";
        public const string DUTCH_FLAG_NAME =       "flag_netherlands_h27";
        public const string FRENCH_FLAG_NAME =      "flag_france_h27";
        public const string GERMAN_FLAG_NAME =      "flag_germany_h27";
        public const string ITALIAN_FLAG_NAME =     "flag_italy_h27";
        public const string NORWEGIAN_FLAG_NAME =   "flag_norway_h27";
        public const string SPANISH_FLAG_NAME =     "flag_spain_h27";

        public const int LANGID_SE =                1;
        public const int LANGID_EN =                2;
        public const int LANGID_NO =                3;
        public const int LANGID_DK =                4;
        public const int LANGID_DE =                5;
        public const int LANGID_FR =                6;
        public const int LANGID_IT =                7;
        public const int LANGID_ES =                8;
        public const int LANGID_NL =                9;
        

        // Images
        public const string EXTREME_BMP_NAME =      "lvl_extreme";
        public const string EASY_BMP_NAME =         "lvl_easy";
        public const string MEDIUM_BMP_NAME =       "lvl_medium";
        public const string HARD_BMP_NAME =         "lvl_hard";

        public const string SVENSK_AA =             "aa";
        public const string SVENSK_AE =             "ae";
        public const string SVENSK_OE =             "oe";
        public const string DANSK_AE =              "dansk_ae";
        public const string DANSK_OE =              "dansk_oe";
        public const string TYSK_U =                "tysk_u";
        public const string SPANSK_N =              "spansk_n";
        public const string FRANSK_C =              "fransk_c";


    }


}
