/*
 * Holds global ad flags; WaitForAdInitialization polls AdsInitialized every 250 ms up to ten times
 * and returns once it is true or after about 2.5 s, without reporting which.
 */
using System;
using System.Threading.Tasks;
using Serilog;

namespace WordDominator.Core
{
    public class CoreGlobal
    {
        public static bool UseAds { get; set; } = true;
        public static bool AdsInitialized { get; set; } = false;

        public static async Task WaitForAdInitialization()
        {
            // Wait X milliseconds between attempts for maximum 10 times (2.5s)
            int nAttempts = 10;
            while (!AdsInitialized && (nAttempts-- > 0))
            {
                Log.Debug("-[admob]-      CoreGlobal.WaitForAdInitialization() - Ads not initialized yet. Waiting a bit...");
                await Task.Delay(250);
            }
        }

    }
}
