// Stand-in for Android, not the real thing: Android.Content, .Content.Res, .Net, .OS and .Util, only
// what the app calls. The files folder is Environment.SpecialFolder.MyDocuments, as on .NET for
// Android; Assets/, Resources/ and R.txt are read from beside the app (AppContext.BaseDirectory).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace Android.Content
{
	public enum FileCreationMode
	{
		Private = 0,
	}

	public abstract class Context : Java.Lang.Object
	{
		// Created when missing: on Linux, GetFolderPath reports "" until the folder exists.
		internal static string FilesDir => Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.Create);

		public virtual Context ApplicationContext => Android.App.Launcher.AppContext ?? this;
		public Res.AssetManager Assets { get; } = new();
		public Res.Resources Resources { get; } = new();
		public Java.IO.File GetFileStreamPath(string name) => new(Path.Combine(FilesDir, name));
		public Java.IO.File GetDir(string name, FileCreationMode mode) => new(Directory.CreateDirectory(Path.Combine(FilesDir, "app_" + name)).FullName);
		public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Open(Path.Combine(FilesDir, name + ".prefs.json"));

		public bool DeleteFile(string name)
		{
			string path = Path.Combine(FilesDir, name);
			bool found = File.Exists(path);
			File.Delete(path);
			return found;
		}
	}

	public class Intent : Java.Lang.Object
	{
		public const string ActionView = "android.intent.action.VIEW";

		public Intent(Context packageContext, Type type)
		{
			ActivityType = type;
		}

		public Intent(string? action, Android.Net.Uri? uri)
		{
			Action = action;
			Data = uri;
		}

		public string? Action { get; set; }
		public Android.Net.Uri? Data { get; set; }

		// The activity class the Intent names; null for an Intent meant for another app.
		internal Type? ActivityType { get; }
	}

	public class DialogClickEventArgs(int which) : EventArgs
	{
		public int Which { get; } = which;
	}

	public interface ISharedPreferences
	{
		int GetInt(string key, int defValue);
		bool GetBoolean(string key, bool defValue);
		string? GetString(string key, string? defValue);
		ISharedPreferencesEditor Edit();
	}

	public interface ISharedPreferencesEditor
	{
		ISharedPreferencesEditor PutInt(string key, int value);
		ISharedPreferencesEditor PutBoolean(string key, bool value);
		ISharedPreferencesEditor PutString(string key, string? value);
		ISharedPreferencesEditor Remove(string key);
		bool Commit();
		void Apply();
	}

	// One instance per file while the process lives, values kept as text. An editor works on a copy;
	// Commit and Apply put the copy in place and write it to the file (JSON).
	internal sealed class SharedPreferences(string path, Dictionary<string, string> values) : ISharedPreferences, ISharedPreferencesEditor
	{
		private static readonly Dictionary<string, SharedPreferences> open = new();
		private Dictionary<string, string> values = values;

		internal static SharedPreferences Open(string path)
		{
			if (!open.TryGetValue(path, out SharedPreferences? prefs))
			{
				open[path] = prefs = new(path, File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))! : new());
			}
			return prefs;
		}

		internal static void Forget() => open.Clear();

		public int GetInt(string key, int defValue) => values.TryGetValue(key, out string? v) ? int.Parse(v) : defValue;
		public bool GetBoolean(string key, bool defValue) => values.TryGetValue(key, out string? v) ? bool.Parse(v) : defValue;
		public string? GetString(string key, string? defValue) => values.TryGetValue(key, out string? v) ? v : defValue;
		public ISharedPreferencesEditor Edit() => new SharedPreferences(path, new(values));
		public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value.ToString());
		public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value.ToString());
		public ISharedPreferencesEditor PutString(string key, string? value) => Put(key, value);
		public ISharedPreferencesEditor Remove(string key) => Put(key, null);
		public void Apply() => Commit();

		// A null value removes the key, as on Android.
		private SharedPreferences Put(string key, string? value)
		{
			if (value == null)
			{
				values.Remove(key);
			}
			else
			{
				values[key] = value;
			}
			return this;
		}

		public bool Commit()
		{
			Open(path).values = new(values);
			File.WriteAllText(path, JsonSerializer.Serialize(values));
			return true;
		}
	}
}

namespace Android.Content.Res
{
	public class AssetManager
	{
		private static string Folder => Path.Combine(AppContext.BaseDirectory, "Assets");

		public Stream Open(string fileName)
		{
			string path = Path.Combine(Folder, fileName);
			return File.Exists(path) ? File.OpenRead(path) : throw new FileNotFoundException("No asset " + fileName, fileName);
		}

		public string[] List(string path)
		{
			string dir = Path.Combine(Folder, path);
			return Directory.Exists(dir) ? Directory.GetFileSystemEntries(dir).Select(e => Path.GetFileName(e)).ToArray() : [];
		}
	}

	public class Resources
	{
		private static Dictionary<int, string>? drawables;

		// The PNG that R.txt (written by aapt at build time) names for a drawable id, or null.
		// R.txt's lines read "int drawable NAME 0x7f07....".
		internal static string? DrawablePath(int id)
		{
			string rtxt = Path.Combine(AppContext.BaseDirectory, "R.txt");
			drawables ??= !File.Exists(rtxt) ? new() : File.ReadLines(rtxt)
				.Select(line => line.Split(' '))
				.Where(f => f.Length == 4 && f[0] == "int" && f[1] == "drawable")
				.ToDictionary(f => Convert.ToInt32(f[3], 16), f => f[2]);
			string? path = drawables.TryGetValue(id, out string? name) ? Path.Combine(AppContext.BaseDirectory, "Resources", "drawable", name + ".png") : null;
			return File.Exists(path) ? path : null;
		}
	}
}

namespace Android.Net
{
	public class Uri : Java.Lang.Object
	{
		private readonly string text;

		private Uri(string text)
		{
			this.text = text;
		}

		public static Uri Parse(string uriString) => new(uriString);
		public override string ToString() => text;
	}
}

namespace Android.OS
{
	public class Bundle : Java.Lang.Object
	{
	}
}

namespace Android.Util
{
	public interface IAttributeSet
	{
	}

	public static class Log
	{
		// Writes to System.Diagnostics.Debug, where a debugger shows it.
		public static int Debug(string tag, string msg)
		{
			System.Diagnostics.Debug.WriteLine(tag + ": " + msg);
			return msg.Length;
		}
	}
}
