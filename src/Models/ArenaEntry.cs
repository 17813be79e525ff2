/*
 * Immutable description of one arena list row: required display strings set at creation, plus
 * optional flags, ids and timing values that default to false, zero or empty.
 */
namespace DorleTro.Windows.Models;

public sealed class ArenaEntry
{
    public required string GameId { get; init; }
    public required string Action { get; init; }
    public required string PlayerOrGame { get; init; }
    public required string Rating { get; init; }
    public required string Status { get; init; }
    public required string TimeControl { get; init; }
    public required string Arena { get; init; }
    public bool IsDatabaseGame { get; init; }
    public bool IsOffer { get; init; }
    public bool IsArchive { get; init; }
    public bool IsRemoteArchive { get; init; }
    public bool IsRemoteLiveGame { get; init; }
    public ulong ArchiveSequence { get; init; }
    public long InitialTimeMs { get; init; }
    public string ArbiterNodeId { get; init; } = string.Empty;
    /// <summary>
    /// Defaults to true, so the row's action stays enabled unless an initializer turns it off.
    /// </summary>
    public bool IsActionEnabled { get; init; } = true;
    public string ChatNodeId { get; init; } = string.Empty;
}
