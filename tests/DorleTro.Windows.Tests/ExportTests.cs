/*
 * Tests ArchiveHtmlExporter.Create against a temporary SQLite file that each test instance builds
 * from the chess-node.sql script. The setup adds a game "running" whose only snapshot has no
 * result. The first test cuts the embedded games JSON out of the generated page and checks the
 * players, the result and the positions. The second test checks the failure messages. Dispose
 * clears the connection pools before deleting the file.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using DorleTro.Windows.Models;
using DorleTro.Windows.Services;
using Microsoft.Data.Sqlite;
using Xunit;

namespace DorleTro.Windows.Tests;

public class ExportTests : IDisposable
{
    /// <summary>
    /// A new GUID per instance gives each test its own database file, so tests share no rows.
    /// </summary>
    private readonly string _database = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".sqlite");

    public ExportTests()
    {
        // The node's store as the stand-in script makes it, plus one game that is still running.
        using var connection = new SqliteConnection("Data Source=" + _database);
        connection.Open();
        using var command = connection.CreateCommand();
        // The schema script and the appended INSERT run as one batch in a single command.
        command.CommandText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "chess-node.sql"))
            + "INSERT INTO game_snapshots (game_id, sequence, snapshot) VALUES ($game, 0, $snapshot);";
        command.Parameters.AddWithValue("$game", "running");
        // This snapshot carries no result, and the second test expects its export to be refused as
        // incomplete.
        command.Parameters.AddWithValue("$snapshot", """{"sequence": 0, "white_login": "ana", "black_login": "bo"}""");
        command.ExecuteNonQuery();
    }

    public void Dispose()
    {
        // Pooled connections can keep the file open, and clearing them first lets File.Delete
        // succeed.
        SqliteConnection.ClearAllPools();
        File.Delete(_database);
    }

    /// <summary>
    /// Only GameId and ArchiveSequence vary between tests; the other fields just fill the entry.
    /// </summary>
    private static ArenaEntry Entry(string gameId, ulong archiveSequence = 0) => new()
    {
        GameId = gameId, Action = "Export", PlayerOrGame = gameId, Rating = "", Status = "", TimeControl = "5+3", Arena = "Archive",
        IsArchive = true, ArchiveSequence = archiveSequence
    };

    [Fact]
    public void ExportsTheStoredGameIntoTheTemplate()
    {
        var (html, fileName) = ArchiveHtmlExporter.Create(_database, Entry("7f3a9c"));

        // The name joins the two player names the page shows (wp.n "ana", bp.n "node-b7c2") with
        // the game id.
        Assert.Equal("ana-node-b7c2-7f3a9c.html", fileName);
        Assert.DoesNotContain("/*__GAME_DATA__*/", html);
        // The page embeds the games as a JSON array between "const games = " and the next ";\n",
        // and slicing there lets the first game be parsed.
        var start = html.IndexOf("const games = ", StringComparison.Ordinal) + "const games = ".Length;
        var game = JsonDocument.Parse(html[start..html.IndexOf(";\n", start, StringComparison.Ordinal)]).RootElement[0];
        Assert.Equal(("ana", 1512.5), (game.GetProperty("wp").GetProperty("n").GetString(), game.GetProperty("wp").GetProperty("f").GetDouble()));
        // Black's rating is written as JSON null rather than a number.
        Assert.Equal(JsonValueKind.Null, game.GetProperty("bp").GetProperty("f").ValueKind);
        Assert.Equal(("node-b7c2", "1-0", "checkmate"), (game.GetProperty("bp").GetProperty("n").GetString(), game.GetProperty("r").GetString(), game.GetProperty("tr").GetString()));
        var positions = game.GetProperty("pos").EnumerateArray().ToList();
        // Position 0 is the start and has no ply, so the move list is read from index 1 onward.
        Assert.Equal(JsonValueKind.Null, positions[0].GetProperty("ply").ValueKind);
        Assert.Equal(["1. Ra8+", "Nb8", "2. Rxb8#"], positions.Skip(1).Select(p => p.GetProperty("ply").GetProperty("n").GetString()));
        Assert.Equal("""{"type":"R","color":"w"}""", positions[3].GetProperty("board").GetProperty("b8").GetRawText());
        // Reserves are counts per color keyed by one-letter piece. After 2. Rxb8# black's N count
        // is 0, while the next assert shows it was 1 at position 2.
        Assert.Equal("""{"K":1,"Q":0,"R":0,"B":0,"N":0,"P":3}""", positions[3].GetProperty("reserves").GetProperty("b").GetRawText());
        Assert.Equal(1, positions[2].GetProperty("reserves").GetProperty("b").GetProperty("N").GetInt32());
    }

    [Fact]
    public void RefusesGamesThatAreMissingOrIncomplete()
    {
        // Both an unknown game id and a database that cannot be opened surface as
        // InvalidOperationException carrying the read failure's text.
        var unknown = Assert.Throws<InvalidOperationException>(() => ArchiveHtmlExporter.Create(_database, Entry("nope")));
        Assert.Contains("nope", unknown.Message);
        var unreadable = Assert.Throws<InvalidOperationException>(() => ArchiveHtmlExporter.Create(_database + ".missing", Entry("7f3a9c")));
        Assert.Contains("Cannot read", unreadable.Message);

        // The game without a result and the finished game requested at ArchiveSequence 4 both
        // yield exactly this message.
        const string partial = "The complete archived game has not been received yet.";
        Assert.Equal(partial, Assert.Throws<InvalidOperationException>(() => ArchiveHtmlExporter.Create(_database, Entry("running"))).Message);
        Assert.Equal(partial, Assert.Throws<InvalidOperationException>(() => ArchiveHtmlExporter.Create(_database, Entry("7f3a9c", 4))).Message);
    }
}
