/*
 * Plays short sound files for game events and keeps an on/off preference stored as JSON under the
 * user's local application data folder. The preference loads when the class is first used and
 * defaults to on; changing it saves the file and raises EnabledChanged. Each playback uses its own
 * MediaPlayer, which is held in a shared list until it ends or fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Windows.Media;

namespace DorleTro.Windows.Services;

/// <summary>Plays the chess protocol sounds and owns the persisted master toggle.</summary>
public static class ChessSoundService
{
    private const string SettingsFileName = "sound_settings.json";
    private static readonly object Sync = new();
    private static readonly List<MediaPlayer> ActivePlayers = [];
    private static bool _enabled = LoadEnabled();

    public static event Action? EnabledChanged;
    public static bool Enabled
    {
        get => _enabled;
        set
        {
            // Setting the same value does nothing, so no file write or event happens.
            if (_enabled == value) return;
            _enabled = value;
            SaveEnabled();
            EnabledChanged?.Invoke();
        }
    }
    public static string ToggleIconUri => "pack://application:,,,/Assets/Sounds/" + (Enabled ? "on" : "off") + ".png";
    public static void Toggle() => Enabled = !Enabled;

    public static void Play(ChessSound sound)
    {
        if (!Enabled) return;
        var fileName = sound switch
        {
            ChessSound.GameStart => "game_start.mp3",
            ChessSound.GameFinish => "game_finish.mp3",
            ChessSound.Take => "take.mp3",
            _ => "move.mp3"
        };
        var path = Path.Combine(AppContext.BaseDirectory, "Assets", "Sounds", fileName);
        // A missing sound file is skipped silently rather than raising an error.
        if (!File.Exists(path)) return;

        try
        {
            var player = new MediaPlayer();
            player.MediaEnded += (_, _) => Release(player);
            player.MediaFailed += (_, _) => Release(player);
            // Keeps a reference to each playing player until Release removes it; the lock guards
            // the shared list.
            lock (Sync) ActivePlayers.Add(player);
            player.Open(new Uri(path, UriKind.Absolute));
            player.Play();
        }
        catch { /* A player that cannot start should not interfere with the board event. */ }
    }

    private static void Release(MediaPlayer player)
    {
        lock (Sync) ActivePlayers.Remove(player);
        player.Close();
    }

    private static bool LoadEnabled()
    {
        try
        {
            var path = SettingsPath();
            if (!File.Exists(path)) return true;
            var settings = JsonSerializer.Deserialize<SoundSettings>(File.ReadAllText(path));
            // A missing, unreadable, malformed or null settings file leaves sound enabled.
            return settings?.Enabled ?? true;
        }
        catch { return true; }
    }

    private static void SaveEnabled()
    {
        try
        {
            var path = SettingsPath();
            // Creates the DorleTro folder first, because writing the file fails if the folder is
            // absent.
            Directory.CreateDirectory(Path.GetDirectoryName(path)!);
            File.WriteAllText(path, JsonSerializer.Serialize(new SoundSettings(Enabled)));
        }
        catch { /* Sound preference persistence is optional. */ }
    }

    private static string SettingsPath() => Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
        "DorleTro", SettingsFileName);
    private sealed record SoundSettings(bool Enabled);
}
