/*
 * Builds a standalone HTML viewer for one finished archived game. It reads the game header, then
 * replays every stored sequence step into a board, reserve and move-text snapshot. These snapshots
 * are serialized to JSON, together with player and result details, and inserted into an embedded
 * template. The caller receives the HTML and a file name. The template resource must contain the
 * game-data placeholder, or the data is not inserted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DorleTro.Windows.Models;
using System.Text.Json;

namespace DorleTro.Windows.Services;

/// <summary>Creates one self-contained HTML document from an archived game.</summary>
public static class ArchiveHtmlExporter
{
    public static (string Html, string BaseFileName) Create(string database, ArenaEntry entry)
    {
        if (!NativeChessBridge.TryReadGame(database, entry.GameId, out var game, out var failure) || game is null)
            throw new InvalidOperationException(failure);
        // Rejects games that have no result yet, or whose stored sequence is behind the archive
        // entry's, so the export never holds a partial game.
        if (string.IsNullOrEmpty(game.Result) || game.Sequence < entry.ArchiveSequence)
            throw new InvalidOperationException("The complete archived game has not been received yet.");

        var positions = new List<object>();
        var previous = string.Empty;
        for (ulong sequence = 0; sequence <= game.Sequence; sequence++)
        {
            if (!NativeChessBridge.TryReadGameAt(database, entry.GameId, sequence, out var snapshot, out failure) || snapshot is null)
                throw new InvalidOperationException($"Cannot read game position {sequence}: {failure}");
            var journal = snapshot.Journal.Trim();
            // Each snapshot's journal usually extends the previous one, so only the new suffix is
            // kept as the move text; for example, previous "e4" and journal "e4 e5" give "e5". If
            // the prefix does not match, the whole journal is used.
            var delta = journal.StartsWith(previous, StringComparison.Ordinal) ? journal.Substring(previous.Length).Trim() : journal;
            positions.Add(new
            {
                board = snapshot.Pieces.ToDictionary(p => p.Square, p => new { type = Symbol(p.Piece), color = p.Color == "white" ? "w" : "b" }),
                reserves = new { w = Reserve(snapshot, "white"), b = Reserve(snapshot, "black") },
                ply = sequence == 0 ? null : new { t = "event", n = string.IsNullOrEmpty(delta) ? "·" : delta }
            });
            previous = journal;
        }

        // Falls back to the node id when no login is stored; the result is used both for display
        // and in the file name.
        var white = string.IsNullOrWhiteSpace(game.WhiteLogin) ? game.WhiteNodeId : game.WhiteLogin;
        var black = string.IsNullOrWhiteSpace(game.BlackLogin) ? game.BlackNodeId : game.BlackLogin;
        var games = new[] { new
        {
            id = entry.GameId + " · " + entry.Arena,
            variant = game.Variant,
            tc = entry.TimeControl,
            wp = new { n = white, f = game.WhiteFfg > 0 ? (double?)game.WhiteFfg : null },
            bp = new { n = black, f = game.BlackFfg > 0 ? (double?)game.BlackFfg : null },
            j = game.Journal,
            r = game.Result,
            tr = game.TerminationReason,
            pos = positions
        } };

        using var template = typeof(ArchiveHtmlExporter).Assembly.GetManifestResourceStream("DorleTro.Windows.Assets.ArchiveViewer.html")
            ?? throw new InvalidOperationException("Archive viewer template is missing.");
        using var reader = new StreamReader(template);
        var html = reader.ReadToEnd().Replace("/*__GAME_DATA__*/", JsonSerializer.Serialize(games));
        var fileName = $"{white}-{black}-{entry.GameId}";
        // Replaces characters that are not allowed in file names and caps the base name at 160
        // characters before the extension is added.
        foreach (var c in Path.GetInvalidFileNameChars()) fileName = fileName.Replace(c, '_');
        if (fileName.Length > 160) fileName = fileName.Substring(0, 160);
        return (html, fileName + ".html");
    }

    private static Dictionary<string, int> Reserve(NativeGameSnapshot snapshot, string color)
    {
        var reserve = new Dictionary<string, int> { ["K"] = 0, ["Q"] = 0, ["R"] = 0, ["B"] = 0, ["N"] = 0, ["P"] = 0 };
        if (!snapshot.Remaining.TryGetValue(color, out var pieces)) return reserve;
        foreach (var p in pieces) reserve[Symbol(p.Key)] = p.Value;
        return reserve;
    }

    private static string Symbol(string piece) => piece.ToLowerInvariant() switch
    {
        "king" => "K", "queen" => "Q", "rook" => "R", "bishop" => "B", "knight" => "N", "pawn" => "P", _ => piece.ToUpperInvariant()
    };
}
