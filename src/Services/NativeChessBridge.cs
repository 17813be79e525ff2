using System;
using System.Text.Json;
using DorleTro.Windows.Models;
using Microsoft.Data.Sqlite;

namespace DorleTro.Windows.Services;

/// <summary>
/// Reads games from the node's chess database, where each row of game_snapshots holds the game's
/// JSON after that many events. The file is opened read-only; failures are returned, not thrown.
/// </summary>
public static class NativeChessBridge
{
    public static bool TryReadGame(string database, string gameId, out NativeGameSnapshot? game, out string failure) =>
        TryRead(database, gameId, null, out game, out failure);

    public static bool TryReadGameAt(string database, string gameId, ulong sequence, out NativeGameSnapshot? snapshot, out string failure) =>
        TryRead(database, gameId, sequence, out snapshot, out failure);

    private static bool TryRead(string database, string gameId, ulong? sequence, out NativeGameSnapshot? game, out string failure)
    {
        game = null;
        try
        {
            using var connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = database, Mode = SqliteOpenMode.ReadOnly }.ToString());
            connection.Open();
            using var command = connection.CreateCommand();
            // Without a sequence the game is read as last stored, at its highest sequence.
            command.CommandText = sequence is null
                ? "SELECT snapshot FROM game_snapshots WHERE game_id = $game ORDER BY sequence DESC LIMIT 1"
                : "SELECT snapshot FROM game_snapshots WHERE game_id = $game AND sequence = $sequence";
            command.Parameters.AddWithValue("$game", gameId);
            if (sequence is not null) command.Parameters.AddWithValue("$sequence", (long)sequence.Value);
            if (command.ExecuteScalar() is not string json)
            {
                failure = sequence is null ? $"Game {gameId} is not stored in {database}." : $"Position {sequence} of game {gameId} is not stored in {database}.";
                return false;
            }
            game = JsonSerializer.Deserialize<NativeGameSnapshot>(json);
            failure = game is null ? $"Game {gameId} has an empty snapshot in {database}." : string.Empty;
            return game is not null;
        }
        catch (Exception exception) when (exception is SqliteException or JsonException)
        {
            failure = $"Cannot read {database}: {exception.Message}";
            return false;
        }
    }
}
