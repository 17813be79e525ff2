using System;
using System.IO;
using DorleTro.Windows.Services;
using Xunit;

namespace DorleTro.Windows.Tests;

public class LaunchOptionsTests
{
    // The options are parsed once per process, so this is the only test that reads them.
    [Fact]
    public void EnvironmentFillsWhatTheCommandLineLeavesOpen()
    {
        Environment.SetEnvironmentVariable("DORLETRO_DB", Path.Combine("data", "chess.sqlite"));
        Environment.SetEnvironmentVariable("DORLETRO_BUS", " ");
        Environment.SetEnvironmentVariable("DORLETRO_GAME", "game-42");

        var options = ChessLaunchOptions.Current;

        Assert.Equal(Path.Combine(Environment.CurrentDirectory, "data", "chess.sqlite"), options.DatabasePath);
        Assert.Equal(Path.Combine(AppContext.BaseDirectory, "program_bus.sqlite"), options.ProgramBusPath);
        Assert.Equal("game-42", options.GameIdOverride);
    }
}
