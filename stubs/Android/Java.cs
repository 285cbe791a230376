// Stand-in for Android, not the real thing: the Java.* and Android.Runtime types of .NET for Android
// that the app calls, as plain .NET classes (no Java VM behind them).
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Java.Lang
{
	public class Object : Android.Runtime.IJavaObject
	{
		public void Dispose()
		{
		}
	}
}

namespace Java.IO
{
	public class File(string path) : Java.Lang.Object
	{
		public string AbsolutePath { get; } = System.IO.Path.GetFullPath(path);
		public string? Parent => System.IO.Path.GetDirectoryName(AbsolutePath);
		public bool Exists() => System.IO.Path.Exists(AbsolutePath);
	}
}

namespace Android.Runtime
{
	public interface IJavaObject : System.IDisposable
	{
	}

	public static class Extensions
	{
		// Throws InvalidCastException when the object is not a TResult, as the real cast does.
		public static TResult? JavaCast<TResult>(this IJavaObject? instance) where TResult : class, IJavaObject => (TResult?)instance;
	}

	// A dictionary that is also a Java object; a missing key reads as default, as a Java map's get.
	public class JavaDictionary<K, V> : Java.Lang.Object, IDictionary<K, V> where K : notnull
	{
		private readonly Dictionary<K, V> items = new();
		private ICollection<KeyValuePair<K, V>> Pairs => items;

		public V this[K key]
		{
			get => items.TryGetValue(key, out V? value) ? value : default!;
			set => items[key] = value;
		}

		public ICollection<K> Keys => items.Keys;
		public ICollection<V> Values => items.Values;
		public int Count => items.Count;
		public bool IsReadOnly => false;
		public void Add(K key, V value) => items.Add(key, value);
		public void Add(KeyValuePair<K, V> item) => Pairs.Add(item);
		public void Clear() => items.Clear();
		public bool Contains(KeyValuePair<K, V> item) => Pairs.Contains(item);
		public bool ContainsKey(K key) => items.ContainsKey(key);
		public void CopyTo(KeyValuePair<K, V>[] array, int arrayIndex) => Pairs.CopyTo(array, arrayIndex);
		public bool Remove(K key) => items.Remove(key);
		public bool Remove(KeyValuePair<K, V> item) => Pairs.Remove(item);
		public bool TryGetValue(K key, [MaybeNullWhen(false)] out V value) => items.TryGetValue(key, out value);
		public IEnumerator<KeyValuePair<K, V>> GetEnumerator() => items.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}
}
