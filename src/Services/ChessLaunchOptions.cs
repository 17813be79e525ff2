/*
 * Parses the launch settings once, lazily, on first access to Current. Each value comes from a
 * command-line flag, else an environment variable, else (for the two paths only) a file next to
 * the executable. The paths are then made absolute.
 */
using System;
using System.IO;

namespace DorleTro.Windows.Services;

/// <summary>Resolves the database and program bus paths and the optional game id from the command line or environment.</summary>
public sealed class ChessLaunchOptions
{
    private static readonly Lazy<ChessLaunchOptions> CurrentOptions = new(Parse);
    public static ChessLaunchOptions Current => CurrentOptions.Value;
    public string DatabasePath { get; private init; } = null!;
    public string ProgramBusPath { get; private init; } = null!;
    public string? GameIdOverride { get; private init; }

    private static ChessLaunchOptions Parse()
    {
        var args = Environment.GetCommandLineArgs();
        string? databasePath = null, programBusPath = null, gameId = null;
        for (var index = 1; index < args.Length; index++)
        {
            // A flag given twice keeps its last value. A flag with no following argument is
            // ignored, and a consumed value is never read as a flag.
            if (args[index] == "--chess-db" && index + 1 < args.Length) databasePath = args[++index];
            else if (args[index] == "--chess-game" && index + 1 < args.Length) gameId = args[++index];
            else if (args[index] == "--program-bus" && index + 1 < args.Length) programBusPath = args[++index];
        }
        databasePath ??= Environment.GetEnvironmentVariable("DORLETRO_DB");
        programBusPath ??= Environment.GetEnvironmentVariable("DORLETRO_BUS");
        gameId ??= Environment.GetEnvironmentVariable("DORLETRO_GAME");
        // A whitespace-only path from the command line or environment counts as missing and gets
        // the default.
        if (string.IsNullOrWhiteSpace(databasePath)) databasePath = Path.Combine(AppContext.BaseDirectory, "chess.sqlite");
        if (string.IsNullOrWhiteSpace(programBusPath)) programBusPath = Path.Combine(AppContext.BaseDirectory, "program_bus.sqlite");
        if (!string.IsNullOrWhiteSpace(databasePath)) databasePath = Path.GetFullPath(databasePath);
        if (!string.IsNullOrWhiteSpace(programBusPath)) programBusPath = Path.GetFullPath(programBusPath);
        return new()
        {
            DatabasePath = databasePath,
            ProgramBusPath = programBusPath,
            GameIdOverride = string.IsNullOrWhiteSpace(gameId) ? null : gameId
        };
    }
}
