using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.Json;
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using MxBikesLauncher.Components;

namespace MxBikesLauncher.Tests;

/// <summary>
/// Each test starts with the launcher's static state reset, its own working and documents folder,
/// the real LoadingService, and loose JS interop that records every call.
/// </summary>
public abstract class LauncherTest : BunitContext
{
    protected readonly string Temp = Directory.CreateTempSubdirectory().FullName;
    private readonly List<TestServer> servers = new();

    protected LauncherTest()
    {
        DefaultWaitTimeout = TimeSpan.FromSeconds(5);
        JSInterop.Mode = JSRuntimeMode.Loose;
        Services.AddSingleton<LoadingService>();
        Directory.SetCurrentDirectory(Temp);
        // A handler left on these static events by an earlier test could call Environment.Exit.
        foreach (var name in new[] { "OnSteamError", "OnErrorOccurred", "OnUpdateRequired", "OnLauncherError" })
            typeof(SteamHandler).GetField(name, BindingFlags.Static | BindingFlags.NonPublic)!.SetValue(null, null);
        SteamHandler._isInitialized = false;
        SteamHandler.isClientAdmin = false;
        SteamHandler.blockingPlayButton = false;
        SteamHandler.GameProcess = null!;
        SteamHandler.GamePath = Path.Combine(Temp, "game");
        SteamHandler.ModPath = Path.Combine(Temp, "Documents", "PiBoSo", "MX Bikes");
        Environment.SetEnvironmentVariable("XDG_RUNTIME_DIR", Temp);
    }

    /// <summary>
    /// Starts a loopback server and points the launcher's HTTP client at it through MXB_SERVER.
    /// </summary>
    protected TestServer Serve(Func<string, (int Status, string Body)> respond)
    {
        var server = new TestServer(respond);
        servers.Add(server);
        Environment.SetEnvironmentVariable("MXB_SERVER", server.Url);
        HttpClient.InitializeHttpClient();
        return server;
    }

    protected void WriteFile(string path, string content)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        File.WriteAllText(path, content);
    }

    /// <summary>The icons of the Swal.fire dialogs shown so far.</summary>
    protected List<string> Dialogs() => JSInterop.Invocations["Swal.fire"]
        .Select(i => JsonDocument.Parse(JsonSerializer.Serialize(i.Arguments[0])).RootElement.GetProperty("icon").GetString()!)
        .ToList();

    protected override void Dispose(bool disposing)
    {
        servers.ForEach(s => s.Dispose());
        base.Dispose(disposing);
    }
}

/// <summary>
/// A loopback HTTP server that answers each "METHOD /path?query" with what the test's function
/// returns, and keeps what it received.
/// </summary>
public sealed class TestServer : IDisposable
{
    private readonly HttpListener listener = new();

    public string Url { get; }

    public List<(string Request, string Body)> Received { get; } = new();

    public TestServer(Func<string, (int Status, string Body)> respond)
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
        probe.Stop();
        listener.Prefixes.Add(Url);
        listener.Start();
        _ = Task.Run(async () =>
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                string request = context.Request.HttpMethod + " " + context.Request.Url!.PathAndQuery;
                string body = await new StreamReader(context.Request.InputStream).ReadToEndAsync();
                lock (Received) Received.Add((request, body));
                var (status, reply) = respond(request);
                context.Response.StatusCode = status;
                await context.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes(reply));
                context.Response.Close();
            }
        });
    }

    public void Dispose() => listener.Close();
}
