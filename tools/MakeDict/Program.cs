using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace WordDominator.MakeDict
{
    // Builds a dictionary file for Dawg.cs (DESIGN.md, "Dictionary files") from a word list, one word a line.
    // Usage: dotnet run --project tools/MakeDict -- <dictionary name> <word list> <output .dat>
    // A line's part before '/' is its word, so a hunspell .dic file works too. A list that is not
    // valid UTF-8 is read as Latin-1 (wswedish and wnorwegian are). Names and abbreviations are
    // left out: entries written with a capital (in German, whose nouns have one, after the first letter).
    class Node
    {
        public int Id;
        public bool Final;
        public int Block = -1;
        public List<char> Letters = new List<char>();
        public List<Node> Children = new List<Node>();
    }

    static class Program
    {
        static int nextId = 0;
        static readonly List<Node> path = new List<Node>();
        static readonly Dictionary<string, Node> register = new Dictionary<string, Node>();
        static readonly List<int> edges = new List<int> { 0 };   // entry 0 unused: index 0 = no children
        static readonly Dictionary<string, int> blocks = new Dictionary<string, int>();

        static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("usage: MakeDict <dictionary name> <word list> <output .dat>");
                return 1;
            }
            string name = args[0];
            // The language's own letters become codes 27, 28, 29 (DESIGN.md, "Letter codes").
            string own = name.StartsWith("se") ? "ÅÄÖ" : name.StartsWith("dk") || name.StartsWith("no") ? "ÅÆØ"
                : name.StartsWith("de") ? "ÜÄÖ" : name.StartsWith("es") ? "Ñ" : name.StartsWith("fr") ? "Ç" : "";
            Match max = Regex.Match(name, @"_max(\d+)");
            int maxLen = max.Success ? int.Parse(max.Groups[1].Value) : 15;

            byte[] bytes = File.ReadAllBytes(args[1]);
            string text;
            try
            {
                text = new UTF8Encoding(false, true).GetString(bytes);
            }
            catch (DecoderFallbackException)
            {
                text = Encoding.Latin1.GetString(bytes);
            }

            var set = new HashSet<string>();
            foreach (string line in text.Split('\n'))
            {
                string entry = line.Split('/')[0].Trim();
                if (entry.Skip(name.StartsWith("de") ? 1 : 0).Any(char.IsUpper))
                    continue;
                string w = Encode(entry, own);
                if (w != null && w.Length >= 2 && w.Length <= maxLen)
                    set.Add(w);
            }
            var words = new List<string>(set);
            words.Sort(string.CompareOrdinal);

            // Incremental construction of the minimal automaton over the sorted words.
            var root = new Node { Id = nextId++ };
            path.Add(root);
            string prev = "";
            foreach (string w in words)
            {
                int common = 0;
                while (common < prev.Length && prev[common] == w[common])
                    common++;
                Minimize(common);
                for (int i = common; i < w.Length; i++)
                {
                    var n = new Node { Id = nextId++ };
                    path[i].Letters.Add(w[i]);
                    path[i].Children.Add(n);
                    path.Add(n);
                }
                path[w.Length].Final = true;
                prev = w;
            }
            Minimize(0);

            edges.Add(Write(root) << 8);   // last int32: the root edge
            using (var output = new BinaryWriter(File.Create(args[2])))
            {
                foreach (int e in edges)
                    output.Write(e);   // little-endian
            }
            Console.WriteLine($"{name}: {words.Count} words, {edges.Count} edges, {edges.Count * 4} bytes");
            return 0;
        }

        // Upper case; own letters to codes 27..29, A..Z to 1..26, other accents dropped; null if any other character.
        static string Encode(string word, string own)
        {
            string w = word.Normalize(NormalizationForm.FormC).ToUpperInvariant();
            for (int k = 0; k < own.Length; k++)
                w = w.Replace(own[k], (char)(27 + k));
            var sb = new StringBuilder();
            foreach (char c in w.Normalize(NormalizationForm.FormD))
            {
                if (c >= 'A' && c <= 'Z')
                    sb.Append((char)(c - 64));
                else if (c >= 27 && c < 27 + own.Length)
                    sb.Append(c);
                else if (char.GetUnicodeCategory(c) != System.Globalization.UnicodeCategory.NonSpacingMark)
                    return null;
            }
            return sb.ToString();
        }

        // Replaces the finished nodes deeper than depth by equal registered ones (shared suffixes).
        static void Minimize(int depth)
        {
            for (int i = path.Count - 1; i > depth; i--)
            {
                Node n = path[i];
                var key = new StringBuilder(n.Final ? "1" : "0");
                for (int j = 0; j < n.Children.Count; j++)
                    key.Append(n.Letters[j]).Append(n.Children[j].Id).Append(',');
                if (register.TryGetValue(key.ToString(), out Node same))
                    path[i - 1].Children[^1] = same;
                else
                    register[key.ToString()] = n;
                path.RemoveAt(i);
            }
        }

        // Writes the node's children as one sibling block (sorted by code, equal blocks shared); returns its index.
        static int Write(Node n)
        {
            if (n.Children.Count == 0)
                return 0;
            if (n.Block >= 0)
                return n.Block;
            var block = new int[n.Children.Count];
            for (int j = 0; j < block.Length; j++)
            {
                Node c = n.Children[j];
                block[j] = Write(c) << 8 | (j == block.Length - 1 ? 0x80 : 0) | (c.Final ? 0x40 : 0) | n.Letters[j];
            }
            string key = string.Join(",", block);
            if (!blocks.TryGetValue(key, out int at))
            {
                at = edges.Count;
                edges.AddRange(block);
                blocks[key] = at;
            }
            return n.Block = at;
        }
    }
}
