// Does Android's part for the app, through the stand-in's launcher and no more: it starts
// WDActivity, gives the main screen's views their frames on a 480x800 screen, passes on the
// gestures read from standard input, one a line, and prints what the screen shows after each.
using System.Globalization;
using System.Reflection;
using Android.App;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using WordDominator;
using WordDominator.Core;

const string Usage = "gestures: drag X1 Y1 X2 Y2 | tap NAME | row N | dialog 1|2 | back";

// The app's files: ~/.worddominator unless a folder is given (read before UseHome changes HOME).
string folder = Path.GetFullPath(args.Length > 0 ? args[0]
    : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".worddominator"));
Launcher.UseHome(folder);
Console.WriteLine($"App files (saved game, settings) in {Path.Combine(folder, "Documents")}");

Dictionary<string, int> ids = typeof(Resource.Id).GetFields(BindingFlags.Public | BindingFlags.Static)
    .ToDictionary(f => f.Name, f => (int)f.GetValue(null)!);
Dictionary<int, string> names = ids.ToDictionary(p => p.Value, p => p.Key);

Launcher.Start<WDActivity>();

// The main screen on a 480x800 phone; drag_view lays itself out while dragging.
(string name, int l, int t, int r, int b)[] frames =
[
    ("score_text", 0, 0, 480, 40), ("board_view", 0, 40, 480, 520), ("rack_view", 0, 520, 480, 590),
    ("btnPlay", 0, 600, 120, 650), ("btnPass", 120, 600, 240, 650), ("btnClear", 240, 600, 360, 650),
    ("btnNew", 360, 600, 480, 650), ("btnLanguage", 0, 660, 160, 710), ("btnLevel", 160, 660, 320, 710),
    ("btnNoAd", 320, 660, 480, 710), ("adView", 0, 730, 480, 800),
];
Console.WriteLine("Frames (left,top - right,bottom):");
foreach ((string name, int l, int t, int r, int b) in frames)
{
    if (Launcher.Views.Any(v => v.id == ids[name]))
    {
        Launcher.Layout(ids[name], l, t, r, b);
        Console.WriteLine($"  {name,-12} {l},{t} - {r},{b}");
    }
}

// Rack tiles as RackView places them (7 slots), board squares of 32 px: column c, row r from 0.
float tileAndSpace = 480 / 7, spacing = tileAndSpace / 20f, tileWidth = tileAndSpace * 0.95f * 0.95f;
string tiles = string.Join(" ", Enumerable.Range(0, 7).Select(i => $"{i}:({spacing + (tileWidth + spacing) * i + tileWidth / 2:0},{520 + 70 / 2})"));
Console.WriteLine($"Rack tile centres: {tiles}");
Console.WriteLine("Board square (c,r) centre: (16 + 32c, 56 + 32r); the centre square (7,7) is at (240,280).");
Console.WriteLine(Usage);

int sent = 0;
Show();
string? line;
while (Launcher.Top != null && (line = Console.ReadLine()) != null)
{
    string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (w.Length == 0)
    {
        continue;
    }
    Console.WriteLine($"> {string.Join(' ', w)}");
    try
    {
        switch (w[0], w.Length)
        {
        case ("drag", 5):
            float[] p = w[1..].Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            Launcher.Drag(p[0], p[1], p[2], p[3]);
            break;
        case ("tap", 2):
            Launcher.Click(ids.TryGetValue(w[1], out int id) ? id : throw new InvalidOperationException($"No id named {w[1]}."));
            break;
        case ("row", 2):
            Launcher.PickRow(int.Parse(w[1]));
            break;
        case ("dialog", 2) when w[1] is "1" or "2":
            Launcher.PressDialogButton(int.Parse(w[1]));
            break;
        case ("back", 1):
            Launcher.Back();
            break;
        default:
            Console.WriteLine(Usage);
            continue;
        }
    }
    catch (Exception e) when (e is InvalidOperationException or FormatException or ArgumentOutOfRangeException)
    {
        Console.WriteLine($"  {e.Message}");
        continue;
    }
    Show();
}
// The process ends as the OS ends it: the top activity pauses, and the main screen saves the game.
Launcher.Close();

// What the screen shows, as text.
void Show()
{
    Console.WriteLine($"  on top: {Launcher.Top?.GetType().Name ?? "nothing (the app has finished)"}");
    foreach ((int id, View view) in Launcher.Views)
    {
        if (view is TextView text and not Button)
        {
            Console.WriteLine($"  {names.GetValueOrDefault(id, id.ToString())}: {text.Text}");
        }
    }
    if (Launcher.Top is WDActivity)
    {
        // The board's and the rack's tile images, as letters: lower case for the current move.
        MyData data = MyData.Instance();
        for (int r = 0; r < 15; r++)
        {
            string squares = string.Concat(Enumerable.Range(0, 15).Select(c =>
            {
                char laid = (char)data.board.FindTopMostLetterAt(c, r);
                DTile? tile = data.mCurrentMove.Tiles.Find(t => t.x == c + 1 && t.y == r + 1);
                return tile != null ? char.ToLower(tile.PrintLetter()) : laid == 0 ? '.' : Letters.LetterName(laid);
            }));
            Console.WriteLine($"  row {r,2}: {squares}");
        }
        Console.WriteLine($"  rack: {string.Join(" ", data.playerRack.ToByteArray().Select(c => Letters.LetterName(c)))}");
    }
    if (Launcher.Top is ListActivity list)
    {
        for (int i = 0; i < list.ListView.Count; i++)
        {
            var row = list.ListView.GetItemAtPosition(i).JavaCast<JavaDictionary<string, object>>();
            bool check = row != null && row.TryGetValue("img_chk", out object? img) && img is int d && d == Resource.Drawable.checkbox_sel;
            Console.WriteLine($"  row {i}: {(check ? "[x]" : "[ ]")} {row?["line1"]}");
        }
    }
    if (Launcher.Dialog?.Message is string message)
    {
        Console.WriteLine($"  dialog: {message.Replace("\n", "\n          ")}");
    }
    for (; sent < Launcher.SentIntents.Count; sent++)
    {
        Console.WriteLine($"  intent sent: {Launcher.SentIntents[sent].Action} {Launcher.SentIntents[sent].Data}");
    }
}
