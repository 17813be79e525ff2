/*
 * Checks small model pieces in isolation, with no database involved. The first test covers
 * RelayCommand's action, predicate and change event, and the second covers how ArenaChatLine
 * prints. The third checks that snake_case JSON from the node fills NativeArenaSnapshot,
 * NativeArchiveSnapshot and NativeRuntimeSnapshot.
 */
using System;
using System.Text.Json;
using DorleTro.Windows.Models;
using DorleTro.Windows.ViewModels;
using Xunit;

namespace DorleTro.Windows.Tests;

public class ModelTests
{
    [Fact]
    public void RelayCommandRunsTheActionAndFollowsItsPredicate()
    {
        // Captures the parameter passed to Execute, which shows the action ran with it.
        object? executed = null;
        var command = new RelayCommand(parameter => executed = parameter);
        command.Execute("e4");
        Assert.Equal("e4", executed);
        // A command built without a predicate reports that it can run, even for a null parameter.
        Assert.True(command.CanExecute(null));

        var guarded = new RelayCommand(_ => { }, parameter => parameter is "yes");
        Assert.True(guarded.CanExecute("yes"));
        Assert.False(guarded.CanExecute("no"));
        var raised = 0;
        // The handler counts only events sent by the command itself, so raised reaching 1 shows
        // that RaiseCanExecuteChanged fired once with that sender.
        guarded.CanExecuteChanged += (sender, _) => raised += sender == guarded ? 1 : 0;
        guarded.RaiseCanExecuteChanged();
        Assert.Equal(1, raised);
    }

    [Fact]
    public void ChatLineNamesTheLocalPlayerYou()
    {
        // An empty sender name prints as "You", and any other name is printed as given before the
        // colon.
        Assert.Equal("You: hello", new ArenaChatLine("", "hello").ToString());
        Assert.Equal("node-7: gg", new ArenaChatLine("node-7", "gg").ToString());
    }

    [Fact]
    public void NodeSnapshotsReadTheirSnakeCaseFields()
    {
        // The numbers land in different types: 1510.5 in a double, the millisecond times in longs
        // and the stake in an int, as the tuples below show.
        var arena = JsonSerializer.Deserialize<NativeArenaSnapshot>("""
            {"ok": true, "games": [{"game_id": "g1"}],
             "offers": [{"offer_id": "o1", "arbiter_node_id": "arb", "creator_node_id": "n1", "creator_login": "ana",
                         "creator_ffg": 1510.5, "variant": "standard", "base_time_ms": 300000, "increment_ms": 3000, "stake_coins": 5}]}
            """)!;
        Assert.True(arena.Ok);
        Assert.Equal("g1", Assert.Single(arena.Games).GameId);
        var offer = Assert.Single(arena.Offers);
        Assert.Equal(("o1", "arb", "n1", "ana", 1510.5, "standard"), (offer.OfferId, offer.ArbiterNodeId, offer.CreatorNodeId, offer.CreatorLogin, offer.CreatorFfg, offer.Variant));
        Assert.Equal((300000L, 3000L, 5), (offer.BaseTimeMs, offer.IncrementMs, offer.StakeCoins));

        // finished_at is a bare number here and is read into a long.
        var archive = JsonSerializer.Deserialize<NativeArchiveSnapshot>("""
            {"ok": true, "games": [{"sequence": 4, "game_id": "g2", "white_node_id": "w", "black_node_id": "b", "variant": "standard",
             "initial_time_ms": 60000, "increment_ms": 1000, "result": "1-0", "termination_reason": "checkmate", "finished_at": 17}]}
            """)!;
        var archived = Assert.Single(archive.Games);
        Assert.Equal((4UL, "g2", "w", "b", "standard"), (archived.Sequence, archived.GameId, archived.WhiteNodeId, archived.BlackNodeId, archived.Variant));
        Assert.Equal((60000L, 1000L, "1-0", "checkmate", 17L), (archived.InitialTimeMs, archived.IncrementMs, archived.Result, archived.TerminationReason, archived.FinishedAt));

        // With no arbiters key in the JSON, Arbiters still comes back as an empty collection that
        // Assert.Empty accepts, not as null.
        var runtime = JsonSerializer.Deserialize<NativeRuntimeSnapshot>("""{"ok": false, "error": "offline", "local_node_id": "me"}""")!;
        Assert.Equal(("offline", "me"), (runtime.Error, runtime.LocalNodeId));
        Assert.Empty(runtime.Arbiters);
    }
}
