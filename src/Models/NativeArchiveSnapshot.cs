/*
 * JSON shape of an archive reply: an ok flag, error text and a list of finished games, each mapped
 * from snake_case fields by System.Text.Json attributes. Strings and the list keep their empty
 * initial values when a field is absent from the JSON, so readers need no null checks for missing
 * fields.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace DorleTro.Windows.Models;

public sealed class NativeArchiveSnapshot
{
    [JsonPropertyName("ok")]
    public bool Ok { get; init; }

    [JsonPropertyName("error")]
    public string Error { get; init; } = string.Empty;

    [JsonPropertyName("games")]
    public List<NativeArchivedGame> Games { get; init; } = [];
}

public sealed class NativeArchivedGame
{
    [JsonPropertyName("sequence")]
    public ulong Sequence { get; init; }

    [JsonPropertyName("game_id")]
    public string GameId { get; init; } = string.Empty;

    [JsonPropertyName("white_node_id")]
    public string WhiteNodeId { get; init; } = string.Empty;

    [JsonPropertyName("black_node_id")]
    public string BlackNodeId { get; init; } = string.Empty;

    [JsonPropertyName("variant")]
    public string Variant { get; init; } = string.Empty;

    [JsonPropertyName("initial_time_ms")]
    public long InitialTimeMs { get; init; }

    [JsonPropertyName("increment_ms")]
    public long IncrementMs { get; init; }

    [JsonPropertyName("result")]
    public string Result { get; init; } = string.Empty;

    [JsonPropertyName("termination_reason")]
    public string TerminationReason { get; init; } = string.Empty;

    /// <summary>
    /// Kept as the raw number from the JSON; no time conversion happens here.
    /// </summary>
    [JsonPropertyName("finished_at")]
    public long FinishedAt { get; init; }
}
