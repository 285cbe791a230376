/*
 * Holds the game's shared state in one instance: board, both racks, scores, statistics, language
 * and difficulty. It also runs the game rules around them. The constructor restores settings and
 * statistics from MAUI Preferences, then loads the dictionary, tile values and tile images for the
 * chosen language. The saved game is kept apart from the settings: scores and a playable flag go
 * in Android shared preferences, and the board, both racks and the Sock state go in four files.
 * Player moves flow from mCurrentMove through ValidateMove, which uses ExpandWord and
 * FindTopMostLetterAt to build and score every word formed. The computer's move is picked from
 * Board.FindAllMoves by difficulty.
 */
using Android.Content;
using WordDominator.Core;
using System;
using System.IO;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Linq;

namespace WordDominator
{
	//============================ MyData ===============================
	// This class is a singleton, which means that the program creates
	// only one instance of it. It provides  a method to access the
	// singleton instance: MyData.Instance().
	//
	// The object is used to store application-wide data and also facilitates
	// loading and saving settings from/to persistent storage.
	//
	
	internal class MyData
	{
		/// <summary>
		/// Tile bitmaps keyed by a capital letter as a string, or by a name such as "aa" or
		/// "dansk_oe" for the extra letters. CreateTileImages rebuilds the whole cache, and
		/// GetTileImage reads from it.
		/// </summary>
		private Dictionary<string, Android.Graphics.Bitmap> fImages;
		public int m_nCols, m_nRows;
		/// <summary>
		/// Set to Const.RACK_SIZE in the constructor and not read anywhere else in this class.
		/// </summary>
		public int m_nPoolTiles;
		public int m_myScore, m_opponentScore;
		public int m_difficultyLevel;

		// Statistics
		public int m_nBestGameScore;
		public int m_nBestWordScore;

		public int m_nWinsExtreme, m_nLossesExtreme, m_nDrawsExtreme;
		public int m_nWinsHard, m_nLossesHard, m_nDrawsHard;
		public int m_nWinsMedium, m_nLossesMedium, m_nDrawsMedium;
		public int m_nWinsEasy, m_nLossesEasy, m_nDrawsEasy;

		public Board board;

		public Rack playerRack;
		public Rack computerRack;

		/// <summary>
		/// Holds one of the display names tested in ChangeLanguage, and is also stored under the
		/// "language" preference key. IsEnglish, IsSwedish and the other Is methods compare against
		/// these exact strings, so the spelling must match in all of those places.
		/// </summary>
		public string m_currentLanguage;

		/// <summary>
		/// Reset to true by NewGame and when a saved game fails to load. It is stored under the
		/// shared preference key "bbGamePlayable".
		/// </summary>
		public bool bGamePlayable;

		/// <summary>
		/// Tiles the player has placed this turn but not yet committed. FindTopMostLetterAt checks
		/// them before the board, so validation sees them as if they were already placed.
		/// </summary>
		public Move mCurrentMove = new Move();
		public Move m_previousMove;
		
		/// <summary>
		/// Returns the single instance, which the static field initializer creates when the type is
		/// first used.
		/// </summary>
		public static MyData Instance()
		{
			return fInstance;
		}

		/// <summary>
		/// Sets defaults before LoadSettings runs, so a missing or failing preference falls back to
		/// them. Because LoadSettings ends in ChangeLanguage, building the instance also loads a
		/// dictionary and decodes all tile bitmaps.
		/// </summary>
		private MyData()
		{
			m_nCols = Const.N_COLUMNS;
			m_nRows = Const.N_ROWS;
			m_nPoolTiles = Const.RACK_SIZE;
			m_currentLanguage = "Swedish (böjningar)";
			m_difficultyLevel = Const.LEVEL_EXTREME;
			board = new Board();
			playerRack = new Rack();
			computerRack = new Rack();

			// Runs last because it overwrites the language and difficulty set just above with any
			// stored values.
			LoadSettings();
		}

		/// <summary>
		/// Reads the settings and statistics, then applies the language and clamps the difficulty.
		/// Every counter is zeroed before the read, so an exception thrown partway through keeps
		/// the zeros for any value not yet read.
		/// </summary>
		void LoadSettings()
		{
			m_nBestGameScore = 0;
			m_nBestWordScore = 0;

			m_nWinsExtreme = 0;
			m_nLossesExtreme = 0;
			m_nDrawsExtreme = 0;

			m_nWinsHard = 0;
			m_nLossesHard = 0;
			m_nDrawsHard = 0;

			m_nWinsMedium = 0;
			m_nLossesMedium = 0;
			m_nDrawsMedium = 0;

			m_nWinsEasy = 0;
			m_nLossesEasy = 0;
			m_nDrawsEasy = 0;

			// Each stored value is read with the current field value, or zero, as its default. A
			// key that was never saved therefore leaves the default in place.
			try
			{
				m_currentLanguage = Microsoft.Maui.Storage.Preferences.Get("language", m_currentLanguage);
				m_difficultyLevel = Microsoft.Maui.Storage.Preferences.Get("difficultyLevel", m_difficultyLevel);

				m_nBestGameScore = Microsoft.Maui.Storage.Preferences.Get("nBestGameScore", 0);
				m_nBestWordScore = Microsoft.Maui.Storage.Preferences.Get("nBestWordScore", 0);

				m_nWinsExtreme = Microsoft.Maui.Storage.Preferences.Get("nWinsExtreme", 0);
				m_nLossesExtreme = Microsoft.Maui.Storage.Preferences.Get("nLossesExtreme", 0);
				m_nDrawsExtreme = Microsoft.Maui.Storage.Preferences.Get("nDrawsExtreme", 0);

				m_nWinsHard = Microsoft.Maui.Storage.Preferences.Get("nWinsHard", 0);
				m_nLossesHard = Microsoft.Maui.Storage.Preferences.Get("nLossesHard", 0);
				m_nDrawsHard = Microsoft.Maui.Storage.Preferences.Get("nDrawsHard", 0);

				m_nWinsMedium = Microsoft.Maui.Storage.Preferences.Get("nWinsMedium", 0);
				m_nLossesMedium = Microsoft.Maui.Storage.Preferences.Get("nLossesMedium", 0);
				m_nDrawsMedium = Microsoft.Maui.Storage.Preferences.Get("nDrawsMedium", 0);

				m_nWinsEasy = Microsoft.Maui.Storage.Preferences.Get("nWinsEasy", 0);
				m_nLossesEasy = Microsoft.Maui.Storage.Preferences.Get("nLossesEasy", 0);
				m_nDrawsEasy = Microsoft.Maui.Storage.Preferences.Get("nDrawsEasy", 0);
			}
			catch (Exception e)
			{
				// If reading fails, language and level are reset; any counters already read keep
				// their values.
				m_currentLanguage = "Swedish (böjningar)";
				m_difficultyLevel = Const.LEVEL_HARD;				
			}
			// Always called, even after a failure, so the dictionary, tile values and tile images
			// are loaded for whatever language is now set. An unknown name here falls back to
			// "Swedish (grundform)".
			ChangeLanguage(m_currentLanguage);
			// A stored level outside LEVEL_EASY..LEVEL_EXTREME, such as a value from a corrupted
			// preference, is replaced by LEVEL_HARD.
			if (m_difficultyLevel < Const.LEVEL_EASY)
				m_difficultyLevel = Const.LEVEL_HARD;
			if (m_difficultyLevel > Const.LEVEL_EXTREME)
				m_difficultyLevel = Const.LEVEL_HARD;


			return;
		}

		/// <summary>
		/// Writes the same keys LoadSettings reads. Exceptions are swallowed, so a failed save
		/// leaves no sign except the preferences keeping their older values.
		/// </summary>
		public void SaveSettings()
		{
			try
			{
				Microsoft.Maui.Storage.Preferences.Set("language", m_currentLanguage);
				Microsoft.Maui.Storage.Preferences.Set("difficultyLevel", m_difficultyLevel);
				Microsoft.Maui.Storage.Preferences.Set("nBestGameScore", m_nBestGameScore);
				Microsoft.Maui.Storage.Preferences.Set("nBestWordScore", m_nBestWordScore);

				Microsoft.Maui.Storage.Preferences.Set("nWinsExtreme", m_nWinsExtreme);
				Microsoft.Maui.Storage.Preferences.Set("nLossesExtreme", m_nLossesExtreme);
				Microsoft.Maui.Storage.Preferences.Set("nDrawsExtreme", m_nDrawsExtreme);

				Microsoft.Maui.Storage.Preferences.Set("nWinsHard", m_nWinsHard);
				Microsoft.Maui.Storage.Preferences.Set("nLossesHard", m_nLossesHard);
				Microsoft.Maui.Storage.Preferences.Set("nDrawsHard", m_nDrawsHard);

				Microsoft.Maui.Storage.Preferences.Set("nWinsMedium", m_nWinsMedium);
				Microsoft.Maui.Storage.Preferences.Set("nLossesMedium", m_nLossesMedium);
				Microsoft.Maui.Storage.Preferences.Set("nDrawsMedium", m_nDrawsMedium);

				Microsoft.Maui.Storage.Preferences.Set("nWinsEasy", m_nWinsEasy);
				Microsoft.Maui.Storage.Preferences.Set("nLossesEasy", m_nLossesEasy);
				Microsoft.Maui.Storage.Preferences.Set("nDrawsEasy", m_nDrawsEasy);
			}
			catch (Exception e)
			{
			}
		}

		/// <summary>
		/// Wraps InternalLoadGame. If loading fails, the board and racks are replaced with empty
		/// ones, so callers never see null in these fields. The scores and flag are not touched
		/// here on failure, because InternalLoadGame has already reset them.
		/// </summary>
		public bool LoadGame()
		{
			bool b = InternalLoadGame();
			GC.Collect();
			if (!b)
			{
				board = new Board();
				playerRack = new Rack();
				computerRack = new Rack();				
			}
			return b;
		}

		/// <summary>
		/// Returns false without changing anything else when there is no context or any of the four
		/// save files is missing. Once the files are found, any null result from deserialization
		/// throws, and the catch block resets the scores, the flag and the three objects. The
		/// board, racks and scores are nulled first so the old objects can be collected before the
		/// new ones are built.
		/// </summary>
		private bool InternalLoadGame()
		{
			String s = "";

			board = null;
			playerRack = null;
			computerRack = null;
			GC.Collect();

			try
			{
				Android.Content.Context context = WDActivity.getAppContext();

				if (context != null)
				{
					s = context.GetDir("game", FileCreationMode.Private).AbsolutePath;
					if (!s.EndsWith("/"))
						s += "/";

					// All four files must exist before anything is read, so a partly written save
					// is treated as no save.
					Java.IO.File file = context.GetFileStreamPath("board.ser");
					if (file == null || !file.Exists())
						return false;

					s = file.Parent;
					if (!s.EndsWith("/"))
						s += "/";

					file = context.GetFileStreamPath("sock.ser");
					if (file == null || !file.Exists())
						return false;

					file = context.GetFileStreamPath("playerrack.ser");
					if (file == null || !file.Exists())
						return false;

					file = context.GetFileStreamPath("computerrack.ser");
					if (file == null || !file.Exists())
						return false;

					// The scores and playable flag come from the shared preferences file
					// PREFS_NAME, which SaveGame writes in the same call that writes the files.
					Android.Content.ISharedPreferences prefs = context.GetSharedPreferences(PREFS_NAME, Android.Content.FileCreationMode.Private);
					m_myScore = prefs.GetInt("nCurrentPlayerScore", 0);
					m_opponentScore = prefs.GetInt("nCurrentComputerScore", 0);

					bGamePlayable = prefs.GetBoolean("bbGamePlayable", true);

					// Board.Deserialize and Sock.Deserialize take no path, while the racks get the
					// full path of their own file from GetFileStreamPath.
					board = Board.Deserialize();
					if (board == null)
						throw new Exception();
    				
					Sock sck = Sock.Deserialize();
					if (sck == null)
						throw new Exception();
    				// Sock.Instance is replaced only after a non-null result, so a failed read
    				// keeps the previous Sock.
    				Sock.Instance = sck;

					playerRack = Rack.Deserialize(context.GetFileStreamPath("playerrack.ser").AbsolutePath);
					if (playerRack == null)
						throw new Exception();

					computerRack = Rack.Deserialize(context.GetFileStreamPath("computerrack.ser").AbsolutePath);
					if (computerRack == null)
						throw new Exception();

				}
				else
					return false;
			}
			catch (Exception e)
			{
				// Resets what the failed load may have changed. A Sock instance already replaced
				// above stays replaced.
				m_myScore = 0;
				m_opponentScore = 0;
				bGamePlayable = true;

				board = null; 
				playerRack = null; 
				computerRack = null; GC.Collect();
				
				return false;
			}
			return true;
		}

		/// <summary>
		/// Removes the three score and flag keys, then deletes the four save files. It returns
		/// false if there is no context or if anything throws; in that case some files may already
		/// be gone.
		/// </summary>
		public bool DeleteSavedGame()
		{
			try
			{
				Android.Content.Context context = WDActivity.getAppContext();
				if (context == null)
					return false;
				Android.Content.ISharedPreferences prefs = context.GetSharedPreferences(PREFS_NAME, Android.Content.FileCreationMode.Private);
				Android.Content.ISharedPreferencesEditor editor = prefs.Edit();
				editor.Remove("nCurrentPlayerScore");
				editor.Remove("nCurrentComputerScore");
				editor.Remove("bbGamePlayable");
				editor.Commit();

				context.DeleteFile("board.ser");
				context.DeleteFile("sock.ser");
				context.DeleteFile("playerrack.ser");
				context.DeleteFile("computerrack.ser");
				GC.Collect();
				return true;
			}
			catch (Exception e)
			{
				GC.Collect();
				return false;
			}
		}
		
		/// <summary>
		/// Saves the same data, in the same places, that InternalLoadGame reads. It returns false
		/// if there is no context or if any step throws. Because the preferences are committed
		/// first, a failure during serialization can leave new scores next to old or missing files.
		/// </summary>
		public bool SaveGame()
		{
			try
			{
				Android.Content.Context context = WDActivity.getAppContext();
				if (context == null)
					return false;
				
				Android.Content.ISharedPreferences prefs = context.GetSharedPreferences(PREFS_NAME, Android.Content.FileCreationMode.Private);
				Android.Content.ISharedPreferencesEditor editor = prefs.Edit();
				editor.PutInt("nCurrentPlayerScore", m_myScore);
				editor.PutInt("nCurrentComputerScore", m_opponentScore);
				editor.PutBoolean("bbGamePlayable", bGamePlayable);
				editor.Commit();

				// The board and Sock choose their own storage, while the racks are given the path
				// of their files. These file names must match the four checked in
				// InternalLoadGame.
				board.Serialize();
				Sock.Instance.Serialize();
				playerRack.Serialize(context.GetFileStreamPath("playerrack.ser").AbsolutePath);
				computerRack.Serialize(context.GetFileStreamPath("computerrack.ser").AbsolutePath);
				GC.Collect();
				return true;
			}
			catch (Exception e)
			{
				GC.Collect();
			}

			return false;
		}

		/// <summary>
		/// Chooses the dictionary and the tile value table from the display name. Any name not
		/// listed, including "Swedish (grundform)" itself, ends in the final branch. It then
		/// rebuilds the tile images, because the score digits drawn on each tile come from the new
		/// tile values. Always returns 0.
		/// </summary>
		public int ChangeLanguage(String lang)
		{
			Dawg dict = Dawg.Instance;
			Sock sock = Sock.Instance;

			// Exact, case-sensitive string comparison; any other spelling falls through to the
			// final branch.
			if (lang == "Swedish (böjningar)")
			{
				m_currentLanguage = "Swedish (böjningar)";
				dict.LoadDict("se_bojd");
				Sock.InitTileValues(Const.LANGID_SE);
			}
			else
				if (lang == "English (SOWPODS)")
				{
					m_currentLanguage = "English (SOWPODS)";
					dict.LoadDict("sowpods");
					Sock.InitTileValues(Const.LANGID_EN);
				}
				else
					if (lang == "English (TWL)")
					{
						m_currentLanguage = "English (TWL)";
						dict.LoadDict("twl06");
						Sock.InitTileValues(Const.LANGID_EN);
					}
					else 
					if (lang == "Danish")
					{
						m_currentLanguage = "Danish";
						dict.LoadDict("dk");
						Sock.InitTileValues(Const.LANGID_DK);
					}
					else
						if (lang == "Spanish")
						{
							m_currentLanguage = "Spanish";
							dict.LoadDict("es");
							Sock.InitTileValues(Const.LANGID_ES);
						}
						else
							if (lang == "Dutch")
							{
								m_currentLanguage = "Dutch";
								dict.LoadDict("nl");
								Sock.InitTileValues(Const.LANGID_NL);
							}
							else
								if (lang == "French")
								{
									m_currentLanguage = "French";
									dict.LoadDict("fr_max11");
									Sock.InitTileValues(Const.LANGID_FR);
								}
								else
									if (lang == "German")
									{
										m_currentLanguage = "German";
										dict.LoadDict("de");
										Sock.InitTileValues(Const.LANGID_DE);
									}
									else
										if (lang == "Italian")
										{
											m_currentLanguage = "Italian";
											dict.LoadDict("it_max9");
											Sock.InitTileValues(Const.LANGID_IT);
										}
										else
											if (lang == "Norwegian")
											{
												m_currentLanguage = "Norwegian";
												dict.LoadDict("no_bm_max10");
												Sock.InitTileValues(Const.LANGID_NO);
											}
											else
				{
					// The default branch, reached for "Swedish (grundform)" and for any
					// unrecognised name.
					m_currentLanguage = "Swedish (grundform)";
					dict.LoadDict("se_rak");
					Sock.InitTileValues(Const.LANGID_SE);
				}

			// Must follow InitTileValues: MakeTileImage reads letter scores through
			// GetLetterScore, so images made earlier would show the old language's values.
			CreateTileImages();

			return 0;
		}

		/// <summary>
		/// Maps "Easy", "Medium" and "Hard" to their levels; every other string, including null,
		/// selects LEVEL_EXTREME. Always returns 1.
		/// </summary>
		public int ChangeLevel(String level)
		{
			if (level == "Easy")
				m_difficultyLevel = Const.LEVEL_EASY;
			else if (level == "Medium")
				m_difficultyLevel = Const.LEVEL_MEDIUM;
			else if (level == "Hard")
				m_difficultyLevel = Const.LEVEL_HARD;
			else
				m_difficultyLevel = Const.LEVEL_EXTREME;
			return 1;
		}

		/// <summary>
		/// Gets a square's letter and word multipliers from the board. Callers pass the same
		/// coordinates they use for FindTopMostLetterAt.
		/// </summary>
		private void GetMultipliers(int x, int y, out int pLetterMult, out int pWordMult)
		{
			pLetterMult = board.GetLetterMult(x, y);
			pWordMult = board.GetWordMult(x, y);
		}

		/// <summary>
		/// Goes through GetLetterId, so the result depends on the current language for letters
		/// outside 'A'..']'.
		/// </summary>
		public int GetLetterScore(char ch)
		{
			return Sock.GetLetterScore(GetLetterId(ch));
		}

		public int CountTilesRemaining()
		{
			return Sock.Instance.Count();
		}

		/// <summary>
		/// Clears both moves and the scores, resets the board and the Sock, then empties and
		/// refills both racks. Clearing comes before filling so each rack starts from empty.
		/// </summary>
		public int NewGame()
		{
			bGamePlayable = true;

			if (m_previousMove != null)
				m_previousMove.Clear();

			if (mCurrentMove != null)
				mCurrentMove.Clear();

			m_myScore = 0;
			m_opponentScore = 0;

			board.Reset();
			Sock.Instance.Reset();
			playerRack.Clear();
			computerRack.Clear();

			playerRack.Fill();
			computerRack.Fill();

			return 1;
		}

		/// <summary>
		/// The game is over only when Count on the Sock is zero and at least one rack is empty.
		/// While the Sock still has tiles, empty racks do not end the game.
		/// </summary>
		public bool CheckGameOver()
		{
			if (Sock.Instance.Count() == 0)
			{
				if (computerRack.Count() == 0)
					return true;
				if (playerRack.Count() == 0)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Returns the letter code at a square, checking the tiles of the current move before the
		/// board, and reports which of the two supplied it. Zero means neither did; callers treat
		/// that as an empty square.
		/// </summary>
		private int FindTopMostLetterAt(int x, int y, out bool bPartOfCurrentMove)
		{
			bPartOfCurrentMove = false;
			
			foreach (DTile t in mCurrentMove.Tiles)
			{
				if (t != null && t.x == x && t.y == y)
				{
					bPartOfCurrentMove = true;
					return t.Letter;
				}
			}
			int n = board.FindTopMostLetterAt(x, y);
			if (n != 0)
			{
				bPartOfCurrentMove = false;
				return n;
			}
			return 0;
		}

		/// <summary>
		/// Searches outward from (px, py) in growing square rings for a square where
		/// FindTopMostLetterAt gives 0, and writes it back through px and py. The starting square
		/// is the first ring, so an empty start is returned unchanged. It returns false for a start
		/// off the board, or when no empty square is found within nmax + 1 passes.
		/// </summary>
		public bool LocateNearestFreeNeighbour(ref int px, ref int py)
		{
			int nmax = Const.BOARDSIZE - 1;
			if (px < 0 || py < 0 || px > nmax || py > nmax)
				return false;

			// or and ol are the left and right columns of the current ring, and ot and ob its top
			// and bottom rows. Each is clamped at the board edge as the ring grows.
			int or = px;
			int ol = px;
			int ot = py;
			int ob = py;
			for (int i = 0; i <= nmax; )
			{
				// Scans the top and bottom rows of the ring, left to right, testing the top square
				// before the bottom one at each column.
				for (int j = or; j <= ol; j++)
				{
					bool b = false;
					if (FindTopMostLetterAt(j, ot, out b) == 0)
					{
						px = j;
						py = ot;
						return true;
					}
					if (FindTopMostLetterAt(j, ob, out b) == 0)
					{
						px = j;
						py = ob;
						return true;
					}
				}
				// Then scans the left and right columns, top to bottom. This repeats corner
				// squares but keeps the same order of preference.
				for (int j = ot; j <= ob; j++)
				{
					bool b = false;
					if (FindTopMostLetterAt(or, j, out b) == 0)
					{
						px = or;
						py = j;
						return true;
					}
					if (FindTopMostLetterAt(ol, j, out b) == 0)
					{
						px = ol;
						py = j;
						return true;
					}
				}
				if (or > 0) or--;
				if (ol < nmax) ol++;
				if (ot > 0) ot--;
				if (ob < nmax) ob++;
				// Each pass checks one ring. Near an edge the ring can only grow on one side, so
				// it takes nmax + 1 passes to reach the far edges from a corner square.
				i++;
			}
			return false;
		}


		/// <summary>
		/// Adds up plain letter scores, with no board multipliers. A null word scores 0.
		/// </summary>
		private int GetWordScore(String word)
		{
			if (word == null)
				return 0;
			int n = 0;
			int nLen = word.Length;

			for (int i = 0; i < nLen; ++i)
			{
				char ch = word.ElementAt(i);
				n += GetLetterScore(ch);
			}

			return n;
		}

		private bool SpellCheckWord(String word)
		{
			return Dawg.Instance.Checkword(word);
		}

		/// <summary>
		/// Starting at the tile's square, walks left, right, up and down while the neighbouring
		/// square holds a letter from the move or the board. It returns the outer bounds of both
		/// runs. For example, with letters at x = 3..6 on the tile's row and the tile at x = 4, it
		/// gives pxBegin = 3 and pxEnd = 6. The result is always true.
		/// </summary>
		private bool ExpandWord(DTile pTile, out int pxBegin, out int pxEnd, out int pyBegin, out int pyEnd)
		{
			int nx = pTile.x;
			int ox = pTile.x;
			int ny = pTile.y;
			int oy = pTile.y;

			bool b = false;

			Boolean bPartOfCurrentMove = false;

			// Stops at column 0 or at the first empty square to the left. The tile's own square is
			// never tested, so it counts as occupied.
			while (!b)
			{
				if (nx <= 0)
					b = true;
				else if (FindTopMostLetterAt(nx - 1, pTile.y, out bPartOfCurrentMove) == 0)
					b = true;
				else
					nx--;
			}

			b = false; 
			// The right-hand walk stops at column m_nCols - 1; the downward walk below stops in
			// the same way at m_nRows - 1.
			while (ox < m_nCols && !b)
			{
				if (ox >= m_nCols - 1)
					b = true;
				else if (FindTopMostLetterAt(ox + 1, pTile.y, out bPartOfCurrentMove) == 0)
					b = true;
				else
					ox++;
			}

			b = false;
			while (!b)
			{
				if (ny <= 0)
					b = true;
				else if (FindTopMostLetterAt(pTile.x, ny - 1, out bPartOfCurrentMove) == 0)
					b = true;
				else
					ny--;
			}

			b = false;
			while (oy < m_nRows && !b)
			{
				if (oy >= m_nRows - 1)
					b = true;
				else if (FindTopMostLetterAt(pTile.x, oy + 1, out bPartOfCurrentMove) == 0)
					b = true;
				else
					oy++;
			}

			pxBegin = nx;
			pxEnd = ox;
			pyBegin = ny;
			pyEnd = oy;
			return true;
		}

		/// <summary>
		/// Picks the computer's move from every move Board.FindAllMoves finds for the computer
		/// rack. It places the move, updates the rack and adds its score, or returns null if there
		/// are no moves or if no move falls under the difficulty's bound.
		/// </summary>
		public Move computerMove()
		{
			IEnumerable<Move> pMoves = board.FindAllMoves(computerRack);
			// Count() and ElementAt run over the sequence again, so pMoves is enumerated several
			// times in this method.
			if (pMoves.Count() == 0)
				return null;

			// Because the comparison below is strict, the first of several moves with equal top
			// scores is the one kept.
			Move pBestMove = pMoves.ElementAt(0);

			foreach (Move m in pMoves)
			{
				if (pBestMove == null)
					pBestMove = m;
				else if (m.score > pBestMove.score)
					pBestMove = m;
			}

			// Three upper bounds scale the best score by each level's threshold, with floors of 5,
			// 8 and 10. For example, if a scaled value comes to 3, the Easy bound becomes 5, and
			// only moves scoring 4 or less qualify.
			int extremeMin = (int)(pBestMove.score * Const.LEVEL_EASY_THREASHOLD);
			if(extremeMin < 5)
				extremeMin = 5;

			int extremeMid = (int)(pBestMove.score * Const.LEVEL_MEDIUM_THREASHOLD);
			if(extremeMid < 8)
				extremeMid = 8;

			int extremeMax = (int)(pBestMove.score * Const.LEVEL_HARD_THREASHOLD);
			if(extremeMax < 10)
				extremeMax = 10;
			
			Move pExtremeMinMove = null;
			Move pExtremeMidMove = null;
			Move pExtremeMaxMove = null;
			Move pExtremeKillMove = pBestMove;

			// For each bound, keeps the highest-scoring move strictly below it. A level's move
			// stays null if every move reaches its bound.
			foreach (Move m in pMoves)
			{
				// Find move with score less than Min with max score
				if(m.score < extremeMin)
				{
					if(pExtremeMinMove == null || pExtremeMinMove.score < m.score){
						pExtremeMinMove = m;
					}

				}
				// Find move with score less than Mid with max score
				if(m.score < extremeMid)
				{
					if(pExtremeMidMove == null || pExtremeMidMove.score < m.score){
						pExtremeMidMove = m;
					}

				}
				// Find move with score less than Max with max score
				if(m.score < extremeMax)
				{
					if(pExtremeMaxMove == null || pExtremeMaxMove.score < m.score){
						pExtremeMaxMove = m;
					}
				}
			}

			// A level that matches none of the four constants gets the best move.
			Move pSelectedMove = pExtremeKillMove;

			if(m_difficultyLevel == Const.LEVEL_EASY)
				pSelectedMove = pExtremeMinMove;
			if(m_difficultyLevel == Const.LEVEL_MEDIUM)
				pSelectedMove = pExtremeMidMove;
			if(m_difficultyLevel == Const.LEVEL_HARD)
				pSelectedMove = pExtremeMaxMove;
			if(m_difficultyLevel == Const.LEVEL_EXTREME)
				pSelectedMove = pExtremeKillMove;

			if (pSelectedMove != null)
			{
				board.Place(pSelectedMove);
				computerRack.Refresh(pSelectedMove);
				m_opponentScore += pSelectedMove.score;
			}
			return pSelectedMove;
		}

		/// <summary>
		/// Reads the longer of the two words through the first tile of m. The horizontal word is
		/// used when its span is at least as wide as the vertical one, and reading stops at the
		/// first empty square. The result is converted back to local letters. An empty move gives
		/// "".
		/// </summary>
		public String GetLongestMoveWord(Move m)
		{
			String pResult = "";
			if (m.TileCount() == 0)
				return pResult;

			DTile pTile = m.Tiles.First();

			// The tile's coordinates are lowered by one for the board lookups below and raised
			// again afterwards, since the tile object belongs to the move.
			pTile.x = pTile.x - 1;
			pTile.y = pTile.y - 1;

			int x1 = pTile.x;
			int x2 = pTile.x;
			int y1 = pTile.y;
			int y2 = pTile.y;

			// When the horizontal and vertical spans are equal, as for a single letter with no
			// neighbours, the row is read.
			ExpandWord(pTile, out x1, out x2, out y1, out y2);
			if (x2 - x1 >= y2 - y1)
			{
				for (int i = x1; i <= x2; i++)
				{
					int nb = board.FindTopMostLetterAt(i, pTile.y);
					if (nb == 0)
						break;
					char ch = Letters.LetterName((char)nb);
					pResult += ch.ToString();
				}
			}
			else
			{
				for (int i = y1; i <= y2; i++)
				{
					int nb = board.FindTopMostLetterAt(pTile.x, i);
					if (nb == 0)
						break;
					char ch = Letters.LetterName((char)nb);
					pResult += ch.ToString();
				}
			}

			pTile.x = pTile.x + 1;
			pTile.y = pTile.y + 1;

			pResult = LocalizeWord(pResult);
			return pResult;
		}

		public void PrintGame()
		{
		}

		/// <summary>
		/// These checks compare m_currentLanguage against the exact names set in ChangeLanguage;
		/// both dictionary variants count as English or Swedish.
		/// </summary>
		public bool IsEnglish()
		{
			if (m_currentLanguage == "English (SOWPODS)" || m_currentLanguage == "English (TWL)")
				return true;
			return false;
		}
		
		public bool IsSwedish()
		{
			if (m_currentLanguage == "Swedish (grundform)" || m_currentLanguage == "Swedish (böjningar)")
				return true;
			return false;
		}

		public bool IsDanish()
		{
			if (m_currentLanguage == "Danish")
				return true;
			return false;
		}

		public bool IsItalian()
		{
			if (m_currentLanguage == "Italian")
				return true;
			return false;
		}

		public bool IsDutch()
		{
			if (m_currentLanguage == "Dutch")
				return true;
			return false;
		}

		public bool IsNorwegian()
		{
			if (m_currentLanguage == "Norwegian")
				return true;
			return false;
		}

		public bool IsFrench()
		{
			if (m_currentLanguage == "French")
				return true;
			return false;
		}

		public bool IsSpanish()
		{
			if (m_currentLanguage == "Spanish")
				return true;
			return false;
		}

		public bool IsGerman()
		{
			if (m_currentLanguage == "German")
				return true;
			return false;
		}

		/// <summary>
		/// Creates the dictionary on first use and clears it on later calls, then decodes one image
		/// per letter. The images for the extra letters are stored under names that GetTileImage
		/// maps to from the internal codes. Always returns 1, even if some images could not be
		/// made.
		/// </summary>
		public int CreateTileImages()
		{
			if (fImages == null)
			{
				fImages = new Dictionary<string, Android.Graphics.Bitmap>();
			}
			else
				fImages.Clear();
			
			// The second argument is an Android resource id for the blank tile artwork of each
			// letter.
			MakeTileImage('A', 2131165218);
			MakeTileImage('B', 2131165304);
			MakeTileImage('C', 2131165323);
			MakeTileImage('D', 2131165344);
			MakeTileImage('E', 2131165352);
			MakeTileImage('F', 2131165354);
			MakeTileImage('G', 2131165365);
			MakeTileImage('H', 2131165368);
			MakeTileImage('I', 2131165369);
			MakeTileImage('J', 2131165381);
			MakeTileImage('K', 2131165382);
			MakeTileImage('L', 2131165383);
			MakeTileImage('M', 2131165388);
			MakeTileImage('N', 2131165444);
			MakeTileImage('O', 2131165458);
			MakeTileImage('P', 2131165460);
			MakeTileImage('Q', 2131165461);
			MakeTileImage('R', 2131165462);
			MakeTileImage('S', 2131165463);
			MakeTileImage('T', 2131165466);
			MakeTileImage('U', 2131165471);
			MakeTileImage('V', 2131165472);
			MakeTileImage('W', 2131165473);
			MakeTileImage('X', 2131165474);
			MakeTileImage('Y', 2131165479);
			MakeTileImage('Z', 2131165481);
			MakeTileImage("aa", 2131165219);
			MakeTileImage("ae", 2131165301);
			MakeTileImage("oe", 2131165459);
			MakeTileImage("dansk_ae", 2131165345);
			MakeTileImage("dansk_oe", 2131165346);
			MakeTileImage("tysk_u", 2131165470);
			MakeTileImage("spansk_n", 2131165464);
			MakeTileImage("fransk_c", 2131165364);
			
			GC.Collect();
			return 1;
		}


		/// <summary>
		/// Decodes the tile artwork at reduced size and makes a mutable copy to draw on. For scores
		/// 1 to 10 it paints a digit bitmap over the copy, then caches the copy under sletter. If
		/// decoding or copying fails it returns -1 and caches nothing, so GetTileImage later
		/// returns null for that letter. Any other score leaves the tile without a digit.
		/// </summary>
		private int InternalMakeTileImage(int score, string sletter, int resourceId)
		{
            Android.Content.Context context = WDActivity.getAppContext();
			Android.Graphics.BitmapFactory.Options options = new Android.Graphics.BitmapFactory.Options();
            // An InSampleSize of 2 decodes both the tile and the digit bitmaps at half width and
            // half height.
            options.InSampleSize = 2;
            options.InPurgeable = true;
            options.InInputShareable = true;
        
            Android.Graphics.Bitmap source = Android.Graphics.BitmapFactory.DecodeResource(context.Resources, resourceId, options);
			if (source == null )
				return -1;
			
			// The copy is made mutable so the Canvas below can draw into it.
			Android.Graphics.Bitmap destin = source.Copy(source.GetConfig(), true);
			if (destin == null)
				return -1;
			
			Android.Graphics.Bitmap digits = null;
			
			if (score == 1)
				digits = Android.Graphics.BitmapFactory.DecodeResource(context.Resources, 2131165305, options);
			else if (score == 2)
				digits = Android.Graphics.BitmapFactory.DecodeResource(context.Resources, 2131165307, options);
			else if (score == 3)
				digits = Android.Graphics.BitmapFactory.DecodeResource(context.Resources, 2131165308, options);
			else if (score == 4)
				digits = Android.Graphics.BitmapFactory.DecodeResource(context.Resources, 2131165309, options);
			else if (score == 5)
				digits = Android.Graphics.BitmapFactory.DecodeResource(context.Resources, 2131165310, options);
			else if (score == 6)
				digits = Android.Graphics.BitmapFactory.DecodeResource(context.Resources, 2131165311, options);
			else if (score == 7)
				digits = Android.Graphics.BitmapFactory.DecodeResource(context.Resources, 2131165312, options);
			else if (score == 8)
				digits = Android.Graphics.BitmapFactory.DecodeResource(context.Resources, 2131165313, options);
			else if (score == 9)
				digits = Android.Graphics.BitmapFactory.DecodeResource(context.Resources, 2131165314, options);
			else if (score == 10)
				digits = Android.Graphics.BitmapFactory.DecodeResource(context.Resources, 2131165306, options);
			
			// The whole digit bitmap is stretched to the tile's size and moved up by 45% of its
			// height. With a height of 100, the target rectangle runs from y = -45 to 55, so the
			// top 45 rows of the digit image fall off the tile.
			if (digits != null)
			{
				int nWidth = destin.Width;
				int nHeight = destin.Height;
				Android.Graphics.Paint paint = new Android.Graphics.Paint(Android.Graphics.PaintFlags.AntiAlias);
				Android.Graphics.Canvas canvas = new Android.Graphics.Canvas(destin);
				int nTop = (int)(nHeight * 0.45);
				Android.Graphics.Rect bounds1 = new Android.Graphics.Rect();
				bounds1.Set(0, 0, nWidth, nHeight);
				Android.Graphics.Rect bounds2 = new Android.Graphics.Rect();
				bounds2.Set(0, -nTop, nWidth, nHeight - nTop);
				canvas.DrawBitmap(digits, bounds1, bounds2, paint);
			}
			
			// An entry with the same key is overwritten.
			fImages[sletter] = destin;
			return 0;
		}


		/// <summary>
		/// Maps each extra-letter name to its internal code '[', '\\' or ']' so GetLetterScore
		/// finds that letter's value. A name not listed keeps '\0', which GetLetterId turns into 0.
		/// </summary>
		private int MakeTileImage(string letter, int resourceId)
		{
			char c = '\0';
			if (letter == "aa" || letter == "tysk_u" || letter == "spansk_n" || letter == "fransk_c")
				c = (char)91;
			else if (letter == "ae" || letter == "dansk_ae")
				c = (char)92;
			else if (letter == "oe" || letter == "dansk_oe")
				c = (char)93;

			int score = GetLetterScore(c);

			return InternalMakeTileImage(score, letter, resourceId);
		}

		/// <summary>
		/// For 'A'..'Z', the score comes directly from GetLetterScore and the image is stored under
		/// the letter itself.
		/// </summary>
		private int MakeTileImage(char letter, int resourceId)
		{
			int score = GetLetterScore(letter);

			return InternalMakeTileImage(score, letter.ToString(), resourceId);
		}
		
		/// <summary>
		/// Finds the cached image for a letter code. Under the current language, the internal codes
		/// '[', '\\' and ']' are mapped to their image names; any other character is looked up as
		/// itself. Returns null when there is no image, for example for an internal code in
		/// English, Italian or Dutch.
		/// </summary>
		public Android.Graphics.Bitmap GetTileImage(char ch)
		{
			string s = null;
			if (IsSwedish())
			{
				if (ch == (char)91)
					s = "aa";
				else if (ch == (char)92)
					s = "ae";
				else if (ch == (char)93)
					s = "oe";
			}
			// Swedish also matches none of the branches in this chain, so the names set in the
			// Swedish block above are kept.
			if (IsDanish() || IsNorwegian())
			{
				if (ch == (char)91)
					s = "aa";
				else if (ch == (char)92)
					s = "dansk_ae";
				else if (ch == (char)93)
					s = "dansk_oe";
			}
			else if (IsGerman())
			{
				if (ch == (char)91)
					s = "tysk_u";
				else if (ch == (char)92)
					s = "ae";
				else if (ch == (char)93)
					s = "oe";
			}
			else if (IsFrench())
			{
				if (ch == (char)91)
					s = "fransk_c";
			}
			else if (IsSpanish())
			{
				if (ch == (char)91)
					s = "spansk_n";
			}

            if (s == null)
				s = ch.ToString();

			if (fImages.ContainsKey(s))
				return fImages[s];

			return null;
		}

		/// <summary>
		/// Returns each tile of the current move to the player rack, then empties the move. Calling
		/// it with no tiles placed does nothing.
		/// </summary>
		public void ClearMove()
		{
			foreach (DTile t in mCurrentMove.Tiles)
			{
				playerRack.Replace(t.Letter);
			}
			mCurrentMove.RemoveAll();
		}

		/// <summary>
		/// Always returns true and changes no state.
		/// </summary>
		public bool Pass()
		{
			return true;
		}

		/// <summary>
		/// Returns 0 with a prompt when no tile has been placed, -1 when the move is invalid, and 1
		/// after the move is scored, placed and the rack refilled. The move's score field is set
		/// even when the move is rejected.
		/// </summary>
		public int PlayMove(out string errmsg)
		{
			// One must place at least one tile...
			if (mCurrentMove.TileCount() == 0)
			{
				errmsg = "Do you want to pass?";
				return 0;
			}

			int nScore = 0;
			// ValidateMove works on 0-based coordinates; the move is switched back before
			// board.Place, so the board receives it in its usual form.
			mCurrentMove.Make0Based();
			bool b = ValidateMove(out nScore, out errmsg);
			mCurrentMove.score = nScore;
			mCurrentMove.Make1Based();
			if (b)
			{
				m_myScore += nScore;
				board.Place(mCurrentMove);
				playerRack.Fill();
				return 1;
			}
			return -1;
		}

		/// <summary>
		/// Checks the move in order: tiles in one line, no two on one square, no gaps within the
		/// move's span, and every word formed found by SpellCheckWord. Then the move must touch a
		/// board letter, or, as the first move, cover the center. The first failed check returns
		/// false; messages are given for layout failures, while a spelling failure leaves errmsg
		/// empty. The score is the sum of each accepted word's letters times the letter
		/// multipliers, then times the word multipliers.
		/// </summary>
		private bool ValidateMove(out int score, out string errmsg)
		{
			score = 0;
			errmsg = "";
			// Collects every accepted word. The move is rejected when it stays empty, for example
			// when a single tile is laid with no neighbours.
			StringCollection pWords = new StringCollection();
			int nTempX = -1;
			int nTempY = -1;

			bool bValidH = true;            // Do all tiles share the same column?
			bool bValidV = true;            // Do all tiles share the same row?
			bool bIncludesCenter = false;   // Does this move include the center tile?

			foreach (DTile t in mCurrentMove.Tiles)
			{
				if (t != null)
				{
					// Every tile starts this check with TILE_TAG_0; the word checks below switch
					// it to TILE_TAG_1 when one of its words includes a letter already on the
					// board.
					t.runtimeTag = Const.TILE_TAG_0;

					if (nTempX < 0)
					{
						nTempX = t.x;
						nTempY = t.y;
					}
					else
					{
						if (t.x != nTempX)
							bValidH = false;
						if (t.y != nTempY)
							bValidV = false;
					}
					// Check whether the tile lies on the center square
					if (t.x == 7 && t.y == 7)
						bIncludesCenter = true;
				}
			}

			// Is the tile not on the same row or column?
			if (!bValidH && !bValidV)
			{
				errmsg = "Tiles must be placed on a straight horizontal or vertical line, adjacent to one or more existing tiles.";
				return false;
			}

			// Are there two similar tiles like on top of each other?
			int nCount = mCurrentMove.TileCount();

			// Compares each pair once. For example, two tiles both at (4, 7) are rejected here.
			for (int i = 0; i < nCount; ++i)
			{
				DTile pTile1 = mCurrentMove.ObjectAtIndex(i);

				for (int j = i + 1; j < nCount; ++j)
				{
					DTile pTile2 = mCurrentMove.ObjectAtIndex(j);
					if (pTile2.x == pTile1.x && pTile2.y == pTile1.y)
					{
						errmsg = "Tiles cannot be stacked during the same move.";
						return false;
					}

				}
			}

			// ---------------------------------------------------------------------
			// Check that there are no gaps between the tiles placed during the
			// current move.
			if (nCount > 1)
			{

				// Finds the bounding box of the move. Since the tiles share a row or a column, one
				// of its dimensions is a single square.
				int top = -1;
				int bottom = -1;
				int left = -1;
				int right = -1;

			    foreach (DTile t in mCurrentMove.Tiles)
				{
					if (t != null)
					{
						if (t.x < left || left == -1)
							left = t.x;
						if (t.x > right || right == -1)
							right = t.x;
						if (t.y < top || top == -1)
							top = t.y;
						if (t.y > bottom || bottom == -1)
							bottom = t.y;
					}
				}

				if (left != right)
				{
					// FindTopMostLetterAt counts both move tiles and board letters, so a board
					// letter may fill a gap between placed tiles. The last square is not checked
					// because it holds a move tile.
					for (int x = left; x < right; ++x)
					{
						bool b = true;

						int ret = FindTopMostLetterAt(x, top, out b);
						if (ret == 0)
						{
							errmsg = "Tiles need to be placed adjacent to other tiles during the current move.";
							return false;
						}
					}
				}
				else
				{
					for (int y = top; y < bottom; ++y)
					{
						bool b = true;

						int ret = FindTopMostLetterAt(left, y, out b);
						if (ret == 0)
						{
							errmsg = "Tiles need to be placed adjacent to other tiles during the current move.";
							return false;
						}
					}
				}
			}
			// ---------------------------------------------------------------------


			bool bHorizontalMove = true;

			// With more than one tile, the first two tiles show the direction of the move. Tiles
			// sharing a row make a horizontal main word, so bHorizontalMove stays true.
			if (nCount > 1)
			{
				DTile pTile1 = mCurrentMove.ObjectAtIndex(0);
				DTile pTile2 = mCurrentMove.ObjectAtIndex(1);

				if (pTile1.y != pTile2.y)
					bHorizontalMove = false;
			}

			// These flags make sure the main word, shared by every tile of the move, is checked
			// and scored only once. Cross words in the other direction are checked once for each
			// tile.
			bool bCheckHorizontalWords = true;
			bool bCheckVerticalWords = true;
			int nScore2 = 0;

			foreach (DTile pMoveTile in mCurrentMove.Tiles)
			{
				if (pMoveTile != null)
				{
					int nExpX1 = pMoveTile.x;
					int nExpX2 = pMoveTile.x;
					int nExpY1 = pMoveTile.y;
					int nExpY2 = pMoveTile.y;

					{
						// Gives the full run through this tile in both directions, covering the
						// move's own tiles and the board's letters.
						ExpandWord(pMoveTile, out nExpX1, out nExpX2, out nExpY1, out nExpY2);

					}

					// Find out the horizontal words made

					string str = "";
					int nTempScore = 0;
					int nWordMult = 1;

					Boolean bPartOfCurrentMove = false;
					for (int kx = nExpX1; kx <= nExpX2; ++kx)
					{
						bPartOfCurrentMove = false;

						int temp = FindTopMostLetterAt(kx, pMoveTile.y, out bPartOfCurrentMove);
						if (temp == 0)
							break;
						char ch = Letters.LetterName((char)temp);
						str += ch.ToString();

						// Board multipliers are only applied for letters placed this turn.
						int nLetterMult = 1;
						int nTempWordMult = 1;

						// For example, letters scoring 1, 2 and 3, where only the 2 is new and
						// sits on a double-letter, triple-word square, give (1 + 4 + 3) * 3 = 24.
						if (bPartOfCurrentMove)
						{
							GetMultipliers(kx, pMoveTile.y, out nLetterMult, out nTempWordMult);
						}

						nWordMult *= nTempWordMult;
						nTempScore += GetLetterScore(ch) * nLetterMult;
					}

					// Mark this tile as part of a horizontal word.
					if (str.Length > 1)
					{
						// Looks for any letter in the run that was on the board before this move.
						for (int kx = nExpX1; kx <= nExpX2; ++kx)
						{
							bPartOfCurrentMove = false;

							int nTemp = FindTopMostLetterAt(kx, pMoveTile.y, out bPartOfCurrentMove);

							if (nTemp != 0 && !bPartOfCurrentMove)
							{
								pMoveTile.runtimeTag = Const.TILE_TAG_1;
								break;
							}
						}
					}

					// A one-letter run is not a word and is neither checked nor scored.
					if (str.Length > 1)
					{
						// Check that new horizontal words are valid
						if (bCheckHorizontalWords)
						{
							// Don't check the same word twice
							if (bHorizontalMove)
								bCheckHorizontalWords = false;	// Skip check in next loop.    

							bool val = SpellCheckWord(str);
							if (val)
							{
								nScore2 += nTempScore * nWordMult;
								pWords.Add(str);
							}
							if (!val)
							{
								Android.Util.Log.Debug("tj", "Invalid move. Horiz " + str + " is invalid");
								return false;
							}
						}
					}

					// Find out the vertical words made	
					str = "";
					nTempScore = 0;
					nWordMult = 1;

					// The same procedure as the horizontal word, applied to the tile's column.
					for (int ky = nExpY1; ky <= nExpY2; ++ky)
					{
						bPartOfCurrentMove = false;

						int nTemp = FindTopMostLetterAt(pMoveTile.x, ky, out bPartOfCurrentMove);
						if (nTemp == 0)
							break;
						char ch = Letters.LetterName((char)nTemp);
						str += ch.ToString();

						// Board multipliers are only applied for letters placed this turn.
						int nLetterMult = 1;
						int nTempWordMult = 1;

						if (bPartOfCurrentMove)
						{
							GetMultipliers(pMoveTile.x, ky, out nLetterMult, out nTempWordMult);
						}

						nWordMult *= nTempWordMult;
						nTempScore += GetLetterScore(ch) * nLetterMult;
					}

					// Mark this tile as part of a vertical word.
					if (str.Length > 1)
					{
						for (int ky = nExpY1; ky <= nExpY2; ++ky)
						{
							bPartOfCurrentMove = false;
							if (FindTopMostLetterAt(pMoveTile.x, ky, out bPartOfCurrentMove) != 0 && !bPartOfCurrentMove)
							{
								pMoveTile.runtimeTag = Const.TILE_TAG_1;
								break;
							}
						}
					}
					if (str.Length > 1)
					{
						// Check that new vertical words are valid
						if (bCheckVerticalWords)
						{
							// skip duplicate
							if (!bHorizontalMove)
								bCheckVerticalWords = false; // The same word as before

							bool val = SpellCheckWord(str);
							if (val)
							{
								nScore2 += nTempScore * nWordMult;
								pWords.Add(str);
							}
							if (!val)
							{
								Android.Util.Log.Debug("tj", "Invalid move. Vert " + str + " is invalid");
								return false;
							}
						}
					}
				}
			}

			// ---------------------------------------------------------------------
			// Check that we are not playing all tiles separately 
			int leftMost = 17;
			// Finds the bounding box of the move again, this time to test only the letters that
			// were already on the board.
			int rightMost = -1;
			int topMost = 17;
			int bottomMost = -1;

		    foreach (DTile t in mCurrentMove.Tiles)
			{
				if (t != null)
				{
					if (t.x <= leftMost)
						leftMost = t.x;
					if (t.x >= rightMost)
						rightMost = t.x;
					if (t.y <= topMost)
						topMost = t.y;
					if (t.y >= bottomMost)
						bottomMost = t.y;
				}
			}


			// Tests the squares above, below and on the move's row across its width, the squares
			// on both sides of its column down its height, and the squares just past each end.
			// Only the board is consulted here, so the move's own tiles never count.
			bool bNoBoardLetterNear = true;
			for (int x = leftMost; x <= rightMost; x++)
			{
				if (board.FindTopMostLetterAt(x, topMost - 1) != 0)
					bNoBoardLetterNear = false;

				if (board.FindTopMostLetterAt(x, topMost + 1) != 0)
					bNoBoardLetterNear = false;

				if (board.FindTopMostLetterAt(x, topMost) != 0)
					bNoBoardLetterNear = false;
			}

			if (board.FindTopMostLetterAt(leftMost - 1, topMost) != 0)
				bNoBoardLetterNear = false;

			if (board.FindTopMostLetterAt(rightMost + 1, topMost) != 0)
				bNoBoardLetterNear = false;

			for (int y = topMost; y <= bottomMost; y++)
			{
				if (board.FindTopMostLetterAt(leftMost - 1, y) != 0)
					bNoBoardLetterNear = false;

				if (board.FindTopMostLetterAt(leftMost + 1, y) != 0)
					bNoBoardLetterNear = false;

				if (board.FindTopMostLetterAt(leftMost, y) != 0)
					bNoBoardLetterNear = false;
			}

			if (board.FindTopMostLetterAt(leftMost, topMost - 1) != 0)
				bNoBoardLetterNear = false;

			if (board.FindTopMostLetterAt(leftMost, bottomMost + 1) != 0)
				bNoBoardLetterNear = false;

			// bNoBoardLetterNear stays true when no square next to the move or inside its span holds
			// a board letter. That is only allowed for the first move, which must then cover the
			// center square.
			if (bNoBoardLetterNear)
			{
				if (board.LaidTileCount() > 0)
				{
					errmsg = "Words must include at least one letter from the board.";
					return false;
				}

				if (!bIncludesCenter)
				{
					errmsg = "First word needs to include the middle square on the board..";
					return false;
				}
			}
			// ---------------------------------------------------------------------
			if (pWords.Count == 0)
				return false;

		    foreach (string w in pWords)
			{
				int n = GetWordScore(w);
				score += n;
			}
			score = nScore2;
			return true;
		}


		/// <summary>
		/// Turns the internal codes '[', '\\' and ']' back into the current language's own
		/// letters, as GetLetterId maps them the other way.
		/// </summary>
		private string LocalizeWord(string word)
		{
			// Maps back only the three codes given meaning by GetLetterId for the current
			// language. English, Italian and Dutch words pass through unchanged.
			if (IsSwedish())
				return word.Replace('[', 'Å').Replace('\\', 'Ä').Replace(']', 'Ö');
			if (IsDanish() || IsNorwegian())
				return word.Replace('[', 'Å').Replace('\\', 'Æ').Replace(']', 'Ø');
			if (IsGerman())
				return word.Replace('[', 'Ü').Replace('\\', 'Ä').Replace(']', 'Ö');
			if (IsFrench())
				return word.Replace('[', 'Ç');
			if (IsSpanish())
				return word.Replace('[', 'Ñ');
			return word;
		}

		// Translates any char text to a standard 
		// id based on the current language
		private int GetLetterId(char ch)
		{

			// Covers 'A'..'Z' and the three codes after them: 'A' gives 1, 'Z' gives 26, and '[',
			// '\\' and ']' give 27, 28 and 29.
			if (ch >= 'A' && ch <= ']')
			{
				return ch - 64;
			}

			// The local letters map to the same ids 27 to 29, but only under their own language,
			// so the same character can give 0 under another language.
			if (IsSwedish())
			{
				if (ch == 'Å')
					return 27;
				if (ch == 'Ä')
					return 28;
				if (ch == 'Ö')
					return 29;
			}

			if (IsDanish() || IsNorwegian())
			{
				if (ch == 'Å')
					return 27;
				if (ch == 'Æ')
					return 28;
				if (ch == 'Ø')
					return 29;
			}

			if (IsGerman())
			{
				if (ch == 'Ü')
					return 27;
				if (ch == 'Ä')
					return 28;
				if (ch == 'Ö')
					return 29;
			}

			if (IsFrench())
			{
				if (ch == 'Ç')
					return 27;
			}

			if (IsSpanish())
			{
				if (ch == 'Ñ')
					return 27;
			}

			// Any other character gives 0.
			return 0;
		}

		// ---- Members ------------------------
		private static MyData fInstance = new MyData();

		/// <summary>
		/// Names the shared preferences file that holds the saved game's scores and playable flag,
		/// kept apart from the MAUI Preferences used for settings.
		/// </summary>
		public static String PREFS_NAME = "WDPrefsFile";
	}
}
