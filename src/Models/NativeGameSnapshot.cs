using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace DorleTro.Windows.Models;

/// <summary>
/// One game as the node stores it after a given number of events; Sequence counts those events.
/// </summary>
public sealed class NativeGameSnapshot
{
    [JsonPropertyName("sequence")]
    public ulong Sequence { get; init; }

    [JsonPropertyName("variant")]
    public string Variant { get; init; } = string.Empty;

    [JsonPropertyName("white_node_id")]
    public string WhiteNodeId { get; init; } = string.Empty;

    [JsonPropertyName("black_node_id")]
    public string BlackNodeId { get; init; } = string.Empty;

    [JsonPropertyName("white_login")]
    public string WhiteLogin { get; init; } = string.Empty;

    [JsonPropertyName("black_login")]
    public string BlackLogin { get; init; } = string.Empty;

    [JsonPropertyName("white_ffg")]
    public double WhiteFfg { get; init; }

    [JsonPropertyName("black_ffg")]
    public double BlackFfg { get; init; }

    [JsonPropertyName("journal")]
    public string Journal { get; init; } = string.Empty;

    /// <summary>
    /// Empty while the game is still running.
    /// </summary>
    [JsonPropertyName("result")]
    public string Result { get; init; } = string.Empty;

    [JsonPropertyName("termination_reason")]
    public string TerminationReason { get; init; } = string.Empty;

    [JsonPropertyName("pieces")]
    public List<NativeBoardPiece> Pieces { get; init; } = [];

    /// <summary>
    /// Color ("white", "black") to piece name to the count still held.
    /// </summary>
    [JsonPropertyName("remaining")]
    public Dictionary<string, Dictionary<string, int>> Remaining { get; init; } = [];
}

public sealed class NativeBoardPiece
{
    /// <summary>
    /// A square such as "e4".
    /// </summary>
    [JsonPropertyName("square")]
    public string Square { get; init; } = string.Empty;

    /// <summary>
    /// A piece name such as "pawn".
    /// </summary>
    [JsonPropertyName("piece")]
    public string Piece { get; init; } = string.Empty;

    /// <summary>
    /// "white" or "black".
    /// </summary>
    [JsonPropertyName("color")]
    public string Color { get; init; } = string.Empty;
}
