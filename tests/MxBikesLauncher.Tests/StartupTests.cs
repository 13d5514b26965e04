/*
 * Tests the launcher's start-up sequence and its home page against a loopback backend. The
 * constructor sets the Steam and documents environment variables, then clears GamePath and ModPath
 * so that start-up has to fill them in again. Each test sets the fields it varies, calls
 * Backend(), subscribes with Raised() and then runs InitializeSteam. Backend's routes read those
 * fields each time a request arrives, so changing a field later still changes the replies.
 */
using Bunit;
using MxBikesLauncher.Components;
using MxBikesLauncher.Components.Pages;
using Xunit;

namespace MxBikesLauncher.Tests;

public class StartupTests : LauncherTest
{
    private const string SteamId = "76561198000000042";

    /// <summary>
    /// Defaults to the client's own version, so the update check finds nothing to do unless a test
    /// changes it.
    /// </summary>
    private string serverVersion = UpdateChecker.ClientVersion;
    private int avatarStatus = 200;
    private int versionStatus = 200;

    public StartupTests()
    {
        Environment.SetEnvironmentVariable("STEAM_USER", "TestRider");
        Environment.SetEnvironmentVariable("STEAM_ID", SteamId);
        Environment.SetEnvironmentVariable("STEAM_GAME_DIR", SteamHandler.GamePath);
        Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", Path.Combine(Temp, "Documents"));
        // Created while ModPath still holds the base path, which is the same folder start-up
        // should derive from XDG_DOCUMENTS_DIR.
        Directory.CreateDirectory(SteamHandler.ModPath);
        // Clearing both means the later path assertions only pass if InitializeSteam assigns them.
        SteamHandler.GamePath = SteamHandler.ModPath = null!;
    }

    /// <summary>
    /// Requests are matched as "METHOD /path?query", so the avatar and admin routes only answer for
    /// this SteamId; anything else gets 404.
    /// </summary>
    private TestServer Backend() => Serve(request => request switch
    {
        "GET /MxBikesLauncher/Updater/version.json" => (versionStatus, $"{{ \"version\": \"{serverVersion}\" }}"),
        "POST /Launcher/user/authorize" => (200, ""),
        $"GET /Steam/getSteamAvatar?steamID={SteamId}" => (avatarStatus, "http://avatars.test/a.png"),
        $"GET /Launcher/isClientAdmin?steamID={SteamId}" => (200, "True"),
        _ => (404, "")
    });

    /// <summary>
    /// The prefix on each message shows which event fired, and the list fills as InitializeSteam
    /// raises them.
    /// </summary>
    private List<string> Raised()
    {
        var raised = new List<string>();
        SteamHandler.OnErrorOccurred += m => raised.Add("error: " + m);
        SteamHandler.OnUpdateRequired += m => raised.Add("update: " + m);
        SteamHandler.OnLauncherError += m => raised.Add("launcher: " + m);
        return raised;
    }

    [Fact]
    public void Home_shows_the_changelog()
    {
        // Marks start-up as done so that rendering Home only needs the changelog route.
        SteamHandler._isInitialized = true; // start-up has its own tests
        Serve(request => request == "GET /MxBikesLauncher/changelog/changelog.json"
            ? (200, "{ \"Logs\": [ { \"Title\": \"1.0.1.7\", \"Content\": \"<b>New</b> mods page\", \"published_date\": \"2026-11-30\" }, { \"Title\": \"1.0.1.6\", \"Content\": \"Servers\", \"published_date\": \"2026-10-12\" } ] }")
            : (404, ""));

        var home = Render<Home>();

        // Retries until the loader is gone, up to the base class's 5-second timeout; before that,
        // no entries exist.
        home.WaitForAssertion(() => Assert.Empty(home.FindAll(".loader")));
        var entries = home.FindAll(".changelog-entry");
        Assert.Equal(new[] { "1.0.1.7", "1.0.1.6" }, entries.Select(e => e.QuerySelector("h2")!.TextContent));
        // Finding a b element inside p shows that Content is rendered as markup, not as escaped
        // text.
        Assert.Equal("New", entries[0].QuerySelector("p b")!.TextContent);
        Assert.Equal("Published at: 2026-11-30", entries[0].QuerySelector(".date")!.TextContent);
    }

    [Fact]
    public async Task Start_up_fills_user_paths_avatar_and_admin_flag()
    {
        var backend = Backend();
        var raised = Raised();

        await SteamHandler.InitializeSteam();

        Assert.Empty(raised);
        Assert.Equal("TestRider", SteamHandler.SteamUserName);
        Assert.Equal(SteamId, SteamHandler.UserSteamId.ToString());
        Assert.Equal(Environment.GetEnvironmentVariable("STEAM_GAME_DIR"), SteamHandler.GamePath);
        Assert.Equal(Path.Combine(Temp, "Documents", "PiBoSo", "MX Bikes"), SteamHandler.ModPath);
        Assert.Equal("http://avatars.test/a.png", SteamHandler.SteamAvatarURL);
        Assert.True(SteamHandler.isClientAdmin);
        // Single also checks that authorization was posted exactly once.
        var authorize = Assert.Single(backend.Received, r => r.Request == "POST /Launcher/user/authorize");
        Assert.Contains($"\"steamId\":\"{SteamId}\"", authorize.Body);
        Assert.NotNull(DiscordHandler.client);
    }

    [Fact]
    public async Task Another_server_version_asks_for_an_update()
    {
        serverVersion = "1.0.1.6";
        Backend();
        var raised = Raised();

        await SteamHandler.InitializeSteam();

        // Comparing the whole list also proves that no error or launcher event fired.
        Assert.Equal(new[] { "update: Launcher Update required! Press ok to install new version: 1.0.1.6" }, raised);
    }

    [Fact]
    public async Task A_failed_update_check_does_not_stop_start_up()
    {
        versionStatus = 404;
        Backend();
        var raised = Raised();

        await SteamHandler.InitializeSteam();

        Assert.Empty(raised);
        Assert.Equal(Environment.GetEnvironmentVariable("STEAM_GAME_DIR"), SteamHandler.GamePath);
        Assert.True(SteamHandler.isClientAdmin);
    }

    [Fact]
    public async Task Steam_not_running_is_an_error()
    {
        Environment.SetEnvironmentVariable("STEAM_USER", null);
        Backend();
        var raised = Raised();

        await SteamHandler.InitializeSteam();

        // Only the first message is checked, and start-up still counts as initialized after this
        // error.
        Assert.Equal("error: Steam isn't running or inactive steam session!", raised[0]);
        Assert.True(SteamHandler._isInitialized);
    }

    [Fact]
    public async Task An_avatar_reply_other_than_200_is_a_launcher_error()
    {
        avatarStatus = 429;
        Backend();
        var raised = Raised();

        await SteamHandler.InitializeSteam();

        Assert.Equal(new[] { "launcher: Too many requests. Please try again later." }, raised);
        // The "Error" text from a non-200 reply becomes the avatar URL, matching what Send returns
        // below.
        Assert.Equal("Error", SteamHandler.SteamAvatarURL);
    }

    [Fact]
    public async Task Send_gives_the_body_on_200_and_Error_otherwise()
    {
        Serve(request => request == "GET /ok" ? (200, "fine") : (500, "boom"));

        Assert.Equal("fine", await HttpClient.Send("ok"));
        // "broken" falls through to the 500 reply.
        Assert.Equal("Error", await HttpClient.Send("broken"));
    }

    [Fact]
    public async Task Only_the_same_version_needs_no_update()
    {
        Backend();
        Assert.False(await UpdateChecker.isUpdateRequired());

        // Set after Backend(); the route reads the field per request, so a newer server version
        // also counts as needing an update.
        serverVersion = "1.0.1.8";
        Assert.True(await UpdateChecker.isUpdateRequired());
        Assert.Equal("1.0.1.8", UpdateChecker.ServerVersion);
    }
}
