// Stand-in for the phone's platform: what MAUI's platform layer gives an app, and no more. There is
// no screen here; Host.cs plays the screen and the finger as text.
using System.Collections.Concurrent;
using System.Net.NetworkInformation;
using System.Reflection;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;

namespace HeadlessHost;

/// <summary>
/// The app's main thread: work sent from other threads (the sync timer) waits in a queue until
/// the host runs it on the main thread.
/// </summary>
public class HostDispatcher : IDispatcher, IDispatcherProvider
{
    readonly ConcurrentQueue<Action> queue = new();

    public Thread MainThread { get; set; } = Thread.CurrentThread;

    public bool IsDispatchRequired => Thread.CurrentThread != MainThread;

    public bool Dispatch(Action action)
    {
        queue.Enqueue(action);
        return true;
    }

    public bool DispatchDelayed(TimeSpan delay, Action action)
    {
        Task.Delay(delay).ContinueWith(_ => queue.Enqueue(action));
        return true;
    }

    public IDispatcherTimer CreateTimer() => throw new NotSupportedException("No dispatcher timers on this platform");

    public IDispatcher GetForCurrentThread() => this;

    /// <summary>
    /// Runs the work queued so far.
    /// </summary>
    public void RunPending()
    {
        while (queue.TryDequeue(out Action? action))
            action();
    }
}

/// <summary>
/// The app's two folders, under TALVOLIN_DATA (by default the user's local application data
/// folder + TALVOLIN).
/// </summary>
public class HostFileSystem : IFileSystem
{
    public HostFileSystem(string root)
    {
        AppDataDirectory = Directory.CreateDirectory(Path.Combine(root, "AppData")).FullName;
        CacheDirectory = Directory.CreateDirectory(Path.Combine(root, "Cache")).FullName;
    }

    public string AppDataDirectory { get; }
    public string CacheDirectory { get; }

    public Task<Stream> OpenAppPackageFileAsync(string filename) => throw new FileNotFoundException(filename);

    public Task<bool> AppPackageFileExistsAsync(string filename) => Task.FromResult(false);
}

/// <summary>
/// Internet while the machine has a network interface up; a test, or the host's lines "offline"
/// and "online", set Access to take the app off the network and back.
/// </summary>
public class HostConnectivity : IConnectivity
{
    public NetworkAccess Access { get; set; } = NetworkInterface.GetIsNetworkAvailable() ? NetworkAccess.Internet : NetworkAccess.None;

    public NetworkAccess NetworkAccess => Access;

    public IEnumerable<ConnectionProfile> ConnectionProfiles => [];

    public event EventHandler<ConnectivityChangedEventArgs>? ConnectivityChanged { add { } remove { } }
}

/// <summary>
/// Point sizes for FontSize="Title", "Large" and the other named sizes.
/// </summary>
public class HostFontSizes : IFontNamedSizeService
{
    public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
    {
        NamedSize.Micro => 10,
        NamedSize.Small => 12,
        NamedSize.Medium => 16,
        NamedSize.Large => 20,
        NamedSize.Header or NamedSize.Title => 24,
        NamedSize.Subtitle => 18,
        NamedSize.Caption => 11,
        _ => 14,
    };
}

/// <summary>
/// The window's handler: it gives the window its MauiContext; there is no platform view.
/// </summary>
public class HostWindowHandler : ElementHandler<IWindow, object>
{
    public HostWindowHandler() : base(new PropertyMapper<IWindow, HostWindowHandler>())
    {
    }

    protected override object CreatePlatformElement() => new object();
}

public static class HostPlatform
{
    public static HostDispatcher Dispatcher { get; } = new();
    public static HostConnectivity Network { get; } = new();

    static bool set;

    /// <summary>
    /// Gives MAUI the platform's parts, once a process.
    /// </summary>
    public static void Set()
    {
        if (set)
            return;
        set = true;
        string root = Environment.GetEnvironmentVariable("TALVOLIN_DATA")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TALVOLIN");
        DispatcherProvider.SetCurrent(Dispatcher);
        SetCurrent(typeof(FileSystem), new HostFileSystem(root));
        SetCurrent(typeof(Connectivity), Network);
        DependencyService.RegisterSingleton<IFontNamedSizeService>(new HostFontSizes());
    }

    // FileSystem.SetCurrent and Connectivity.SetCurrent are internal to Microsoft.Maui.Essentials.
    static void SetCurrent(Type type, object implementation) =>
        type.GetMethod("SetCurrent", BindingFlags.Static | BindingFlags.NonPublic)!.Invoke(null, [implementation]);
}
