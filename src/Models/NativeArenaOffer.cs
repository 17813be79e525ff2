/*
 * JSON shape of one open game offer, with snake_case names mapped by attributes and absent strings
 * left empty. Time and stake fields keep the raw JSON integers; nothing is converted here.
 */
using System.Text.Json.Serialization;

namespace DorleTro.Windows.Models;

public sealed class NativeArenaOffer
{
    [JsonPropertyName("offer_id")]
    public string OfferId { get; init; } = string.Empty;

    [JsonPropertyName("arbiter_node_id")]
    public string ArbiterNodeId { get; init; } = string.Empty;

    [JsonPropertyName("creator_node_id")]
    public string CreatorNodeId { get; init; } = string.Empty;

    [JsonPropertyName("creator_login")]
    public string CreatorLogin { get; init; } = string.Empty;

    /// <summary>
    /// Read as a double, so fractional values in the JSON are kept.
    /// </summary>
    [JsonPropertyName("creator_ffg")]
    public double CreatorFfg { get; init; }

    [JsonPropertyName("variant")]
    public string Variant { get; init; } = string.Empty;

    [JsonPropertyName("base_time_ms")]
    public long BaseTimeMs { get; init; }

    [JsonPropertyName("increment_ms")]
    public long IncrementMs { get; init; }

    [JsonPropertyName("stake_coins")]
    public int StakeCoins { get; init; }
}
