/*
 * Builds an archive entry for the game named by the launch options, has ArchiveHtmlExporter render
 * it as a page, writes that page under the current directory and prints its full path.
 */
using System;
using System.IO;
using DorleTro.Windows.Models;
using DorleTro.Windows.Services;

// Exports one archived game from the node's chess database as a standalone HTML page.
var options = ChessLaunchOptions.Current;
// Without a game id there is nothing to export, so it exits with code 2 before opening the
// database.
if (options.GameIdOverride is null)
{
    Console.Error.WriteLine("Usage: ArchiveExport [--chess-db PATH] --chess-game GAME_ID (or DORLETRO_DB and DORLETRO_GAME)");
    return 2;
}

var entry = new ArenaEntry
{
    GameId = options.GameIdOverride,
    IsArchive = true,
    Action = "Export",
    PlayerOrGame = options.GameIdOverride,
    Rating = "-",
    Status = "Archived",
    TimeControl = "not recorded",
    Arena = "Archive"
};
try
{
    // Export failures such as an unknown or unfinished game arrive as InvalidOperationException
    // and become exit code 1.
    var (html, fileName) = ArchiveHtmlExporter.Create(options.DatabasePath, entry);
    var path = Path.GetFullPath(fileName);
    File.WriteAllText(path, html);
    Console.WriteLine(path);
    return 0;
}
catch (InvalidOperationException exception)
{
    Console.Error.WriteLine($"Cannot export game {entry.GameId}: {exception.Message}");
    return 1;
}
