// Stand-in for .NET MAUI, not the real thing: Microsoft.Maui.Storage.Preferences and
// Microsoft.Maui.ApplicationModel.Platform as on Android, only what the app calls. As MAUI does on
// Android, Preferences keeps its values in the app context's SharedPreferences.
using System;
using Android.App;
using Android.Content;
using Android.OS;

namespace Microsoft.Maui.ApplicationModel
{
	public static class Platform
	{
		public static Context AppContext => Launcher.AppContext ?? throw new InvalidOperationException("No activity has started yet.");
		public static void Init(Activity activity, Bundle? bundle) => Launcher.AppContext ??= activity;
	}
}

namespace Microsoft.Maui.Storage
{
	public static class Preferences
	{
		private static ISharedPreferences Store => ApplicationModel.Platform.AppContext.GetSharedPreferences("default_preferences", FileCreationMode.Private);

		public static string? Get(string key, string? defaultValue) => Store.GetString(key, defaultValue);
		public static bool Get(string key, bool defaultValue) => Store.GetBoolean(key, defaultValue);
		public static int Get(string key, int defaultValue) => Store.GetInt(key, defaultValue);
		public static void Set(string key, string? value) => Store.Edit().PutString(key, value).Apply();
		public static void Set(string key, bool value) => Store.Edit().PutBoolean(key, value).Apply();
		public static void Set(string key, int value) => Store.Edit().PutInt(key, value).Apply();
	}
}
