/*
 * JSON shape of an arena reply: ok flag, error text, a list of games and a list of open offers;
 * absent lists stay empty, and each game carries only its id.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace DorleTro.Windows.Models;

public sealed class NativeArenaSnapshot
{
    [JsonPropertyName("ok")]
    public bool Ok { get; init; }

    [JsonPropertyName("error")]
    public string Error { get; init; } = string.Empty;

    [JsonPropertyName("games")]
    public List<NativeArenaGame> Games { get; init; } = [];

    [JsonPropertyName("offers")]
    public List<NativeArenaOffer> Offers { get; init; } = [];
}

public sealed class NativeArenaGame
{
    [JsonPropertyName("game_id")]
    public string GameId { get; init; } = string.Empty;
}
