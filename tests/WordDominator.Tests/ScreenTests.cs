/*
 * Checks the level, language and ad-free screens opened from the main screen, and when the banner
 * ad loads. The list screens are ListActivity pages whose rows carry an img_chk image, and
 * CheckedRow finds the ticked row by that image. A choice is made with PickRow and confirmed or
 * dropped with OK or Cancel; a change that ends the game asks first in a dialog. The language test
 * keeps the value Start returns and passes it back, so saved preferences are read again.
 */
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Widget;
using Com.Google.Android.Gms.Ads;
using Microsoft.Maui.Storage;
using WordDominator.Core;
using Xunit;
using static WordDominator.Tests.App;

namespace WordDominator.Tests
{
    public class ScreenTests
    {
        /// <summary>
        /// Returns the first row whose img_chk is the selected checkbox drawable, or -1 when no row
        /// is ticked; each row item is cast to a Java dictionary to read that key.
        /// </summary>
        private static int CheckedRow()
        {
            ListView list = ((ListActivity)Launcher.Top).ListView;
            for (int i = 0; i < list.Count; i++)
            {
                if ((int)list.GetItemAtPosition(i).JavaCast<JavaDictionary<string, object>>()["img_chk"] == Resource.Drawable.checkbox_sel)
                    return i;
            }
            return -1;
        }

        [Fact]
        public void ChangingTheLevelEndsTheGameAndKeepingItDoesNot()
        {
            Start();
            Data.m_difficultyLevel = Const.LEVEL_EXTREME;
            Data.m_myScore = 5;
            Launcher.Click(Resource.Id.btnLevel);
            // Row 3 is ticked for LEVEL_EXTREME, and row 0 for LEVEL_EASY below.
            Assert.Equal(3, CheckedRow());

            // OK with the level unchanged closes and leaves the game.
            Launcher.Click(Resource.Id.btnOK);
            Assert.IsType<WDActivity>(Launcher.Top);
            Assert.Equal(5, Data.m_myScore);

            Launcher.Click(Resource.Id.btnLevel);
            Launcher.PickRow(0);
            Assert.Equal(0, CheckedRow());
            Launcher.Click(Resource.Id.btnOK);
            Assert.Equal("Changing level will end the current game.", Launcher.Dialog.Message);
            // Button 2 on the warning keeps the level screen open and the game running; OK again,
            // confirmed with button 1, applies the change.
            Launcher.PressDialogButton(2);
            Assert.IsType<SetLevelActivity>(Launcher.Top);
            Launcher.Click(Resource.Id.btnOK);
            Launcher.PressDialogButton(1);

            Assert.IsType<WDActivity>(Launcher.Top);
            // The new level is set both on Data and in Preferences, and the score of 5 is gone
            // with the ended game.
            Assert.Equal(Const.LEVEL_EASY, Data.m_difficultyLevel);
            Assert.Equal(Const.LEVEL_EASY, Preferences.Get("difficultyLevel", 0));
            Assert.Equal(0, Data.m_myScore);
        }

        [Fact]
        public void ChangingTheLanguageDealsItsTilesAndSticksAfterARestart()
        {
            string home = Start();
            Launcher.Click(Resource.Id.btnLanguage);
            // English (SOWPODS) is ticked in row 2; Spanish is row 4.
            Assert.Equal(2, CheckedRow());
            Launcher.PickRow(4);   // Spanish
            // Cancel drops the picked row, so the language stays English.
            Launcher.Click(Resource.Id.btnCancel);
            Assert.Equal("English (SOWPODS)", Data.m_currentLanguage);

            Launcher.Click(Resource.Id.btnLanguage);
            Launcher.PickRow(4);
            Launcher.Click(Resource.Id.btnOK);
            Launcher.PressDialogButton(1);
            Assert.IsType<WDActivity>(Launcher.Top);
            Assert.Equal("Spanish", Data.m_currentLanguage);
            // Fourteen fewer than the 95 tiles that a fresh Spanish bag holds in SockTests.
            Assert.Equal(95 - 14, Sock.Instance.Count());
            Assert.True(Dawg.Instance.Checkword("NI[O"));   // NIÑO
            SetRack("NI[OXZQ");
            // In rack and word strings, a language's own letter is the character 64 above its
            // code, here '['; the dialog spells it as Ñ.
            Place("NI[O", 6, 7, false);
            Launcher.Click(Resource.Id.btnPlay);
            Assert.StartsWith("You played NIÑO for", Launcher.Dialog.Message);

            Launcher.Close();
            Start(home, null);
            Assert.Equal("Spanish", Preferences.Get("language", ""));
        }

        [Fact]
        public void AdFreeScreenOffersTheStoreAndNoCloses()
        {
            Start();
            Launcher.Click(Resource.Id.btnNoAd);
            Launcher.Click(Resource.Id.BtnYesNoAd);
            Assert.IsType<NoAdActivity>(Launcher.Top);
            Intent sent = Assert.Single(Launcher.SentIntents);
            Assert.Equal(Intent.ActionView, sent.Action);
            Assert.Contains("id=com.zalnodex.worddominator", sent.Data.ToString());

            Launcher.Click(Resource.Id.BtnNoNoAd);
            Assert.IsType<WDActivity>(Launcher.Top);
        }

        [Fact]
        public void TheBannerLoadsOnlyWhenAdsAreUsed()
        {
            // The count is compared with its value before the test, not with 0.
            int initialized = MobileAds.InitializeCount;
            CoreGlobal.UseAds = false;
            Start();
            Assert.Null(Launcher.Top.FindViewById<AdView>(Resource.Id.adView).LoadedRequest);
            Assert.Equal(initialized, MobileAds.InitializeCount);

            CoreGlobal.UseAds = true;
            // A second Start with UseAds set initializes ads exactly once more and loads a banner
            // request.
            Start();
            Assert.Equal(initialized + 1, MobileAds.InitializeCount);
            Assert.True(CoreGlobal.AdsInitialized);
            Assert.NotNull(Launcher.Top.FindViewById<AdView>(Resource.Id.adView).LoadedRequest);
        }
    }
}
