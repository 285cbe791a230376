/*
 * Connects the platform-neutral Dawg engine to Android by giving it two delegates, one that finds
 * the documents folder and one that opens a dictionary stored as an app asset. Dawg can only use
 * these callbacks after InitCallbacks has run.
 */
using System;
using System.IO;
using Android.Content;
using WordDominator.Core;
using Environment=System.Environment;

namespace WordDominator;

internal class NativePluggers
{
    public static void InitCallbacks(Context context)
    {
        context.Assets.List("");
        // Dawg keeps these delegates and calls them later, so the static methods they point to run
        // whenever the engine needs a path or a dictionary.
        Dawg.Instance.Func_DocumentsPath = GetDocumentsPath;
        Dawg.Instance.Func_OpenDictionaryStream = OpenDictionaryStream;
    }

    private static string? GetDocumentsPath()
    {
        return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
    }

    private static string GetDictionaryPath(string filename)
    {
        return Path.Combine(AppDomain.CurrentDomain.BaseDirectory + "dict/" + filename + ".dat");
    }

    private static Stream? OpenDictionaryStream(string filename)
    {
        try
        {
            // The name gets a .dat suffix and is looked up in the packaged assets through the
            // static app context, not the context given to InitCallbacks. For example, "en" opens
            // "en.dat".
            return WDActivity.getAppContext().Assets!.Open(filename + ".dat");
        }
        catch (Exception)
        {
            // Any failure, such as a missing asset, becomes null, so callers must treat null as
            // "dictionary not available".
            return null;
        }
    }
}
