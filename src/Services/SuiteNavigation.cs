/*
 * Finds and drives companion executables that live in AppContext.BaseDirectory. A process counts
 * as found only when its main module path equals that folder's exe, so same-named programs
 * elsewhere are ignored. The chess window gets a window property holding the transport process id,
 * the transport is signalled through a named event keyed by its process id, and the transport and
 * finance GUIs are raised or started.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.IO;
using System.ComponentModel;
using System.Threading;
using WpfWindow = System.Windows.Window;

namespace DorleTro.Windows.Services;

internal static class SuiteNavigation
{
    [DllImport("user32.dll")] private static extern bool SetForegroundWindow(IntPtr window);
    [DllImport("user32.dll")] private static extern bool ShowWindow(IntPtr window, int command);
    [DllImport("user32.dll")] private static extern bool AllowSetForegroundWindow(int processId);
    [DllImport("user32.dll", CharSet = CharSet.Unicode)] private static extern bool SetProp(IntPtr window, string name, IntPtr value);
    public static void RegisterChessWindow(WpfWindow window)
    {
        // The process is needed only for its id and is disposed when the method ends; with no
        // transport running, no property is set.
        using var transport = FindProcess("nodes");
        if (transport is not null)
            SetProp(new System.Windows.Interop.WindowInteropHelper(window).Handle, "NooChess.TransportPid", new IntPtr(transport.Id));
    }

    private static Process? FindProcess(string name)
    {
        var expected = Path.Combine(AppContext.BaseDirectory, name + ".exe");
        foreach (var candidate in Process.GetProcessesByName(name))
        {
            try
            {
                // Reading MainModule can throw when access is denied or the process has exited;
                // both are caught and treated as a non-match.
                if (!candidate.HasExited && string.Equals(candidate.MainModule?.FileName, expected, StringComparison.OrdinalIgnoreCase))
                    return candidate;
            }
            catch (Win32Exception)
            {
            }
            catch (InvalidOperationException)
            {
            }
            // Each non-matching candidate is disposed here; only the returned match is left for
            // the caller to dispose.
            candidate.Dispose();
        }

        return null;
    }

    private static void SignalNode(string action)
    {
        using var transport = FindProcess("nodes") ?? throw new InvalidOperationException("The transport node is not running.");
        try
        {
            // The event name joins the action and the transport's process id, e.g. FindArbiters
            // for pid 1234 gives Local\NooNode.FindArbiters.1234; the Local prefix scopes it to
            // the current session.
            using var signal = EventWaitHandle.OpenExisting($"Local\\NooNode.{action}.{transport.Id}");
            // Granting foreground rights before setting the event lets the transport bring its own
            // window forward when it reacts.
            AllowSetForegroundWindow(transport.Id);
            signal.Set();
        }
        catch (WaitHandleCannotBeOpenedException)
        {
            throw new InvalidOperationException("Update and restart the transport node to use this feature.");
        }
    }

    public static void ShowTransport()
    {
        ShowApplication("nodes_gui", "Transport");
    }

    public static void RequestArbiterSearch()
    {
        SignalNode("FindArbiters");
    }

    public static void ShowFinance()
    {
        ShowApplication("noo_finance_gui", "Finance");
    }

    private static void ShowApplication(string processName, string displayName)
    {
        using var existing = FindProcess(processName);
        if (existing is not null)
        {
            var window = existing.MainWindowHandle;
            // A running process with no main window yet is reported as still starting instead of
            // launching a second copy.
            if (window == IntPtr.Zero)
                throw new InvalidOperationException($"{displayName} is starting. Please try again shortly.");
            // Command 9 is SW_RESTORE, which un-minimizes the window before it is brought to the
            // foreground.
            ShowWindow(window, 9);
            SetForegroundWindow(window);
            return;
        }
        var executable = Path.Combine(AppContext.BaseDirectory, processName + ".exe");
        if (!File.Exists(executable))
            throw new FileNotFoundException($"{displayName} is not installed. Place {processName}.exe beside DorleTro.exe.");
        // The Process object is disposed at once; this releases only the handle and leaves the
        // started program running.
        using var process = Process.Start(new ProcessStartInfo(executable) { WorkingDirectory = AppContext.BaseDirectory, UseShellExecute = false, WindowStyle = ProcessWindowStyle.Normal }) ?? throw new InvalidOperationException($"{displayName} could not be started.");
    }
}
