/*
 * JSON shape of a runtime status reply: ok flag, error text, the local node id and a list of
 * arbiter entries that each carry only a node id; absent values stay empty.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace DorleTro.Windows.Models;

public sealed class NativeRuntimeSnapshot
{
    [JsonPropertyName("ok")]
    public bool Ok { get; init; }

    [JsonPropertyName("error")]
    public string Error { get; init; } = string.Empty;

    [JsonPropertyName("local_node_id")]
    public string LocalNodeId { get; init; } = string.Empty;

    [JsonPropertyName("arbiters")]
    public List<NativeArbiterService> Arbiters { get; init; } = [];
}

public sealed class NativeArbiterService
{
    [JsonPropertyName("node_id")]
    public string NodeId { get; init; } = string.Empty;
}
