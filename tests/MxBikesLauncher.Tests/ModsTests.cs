/*
 * Runs the Mods page against a local test server that answers only the listed requests and gives
 * 404 for the rest. The three mods cover each path through DownloadMod: mod 1 goes to the mod
 * path, mod 2 goes to the game folder with a second file that fails, and mod 3 needs ReShade. The
 * last two tests call LauncherHelper directly for the download status file and ReShade detection.
 */
using Bunit;
using MxBikesLauncher.Components;
using MxBikesLauncher.Components.Pages;
using Newtonsoft.Json;
using Xunit;

namespace MxBikesLauncher.Tests;

public class ModsTests : LauncherTest
{
    private const string ModsJson = """
        { "Mods": [
          { "Id": 1, "Title": "Club MX", "Author": "Sam", "ReleaseDate": "2026-11-02T00:00:00", "ImageUrl": "http://img.test/1.png",
            "IsGameInstallation": 0, "IsReshade": 0, "Description": "A track", "Categories": [ "Tracks", "Motocross" ],
            "Files": [ { "Url": "files/clubmx.pkz", "TargetPath": "mods/tracks/motocross/clubmx.pkz" } ] },
          { "Id": 2, "Title": "Clean HUD", "Author": "Alex", "ReleaseDate": "2026-09-15T00:00:00", "ImageUrl": "http://img.test/2.png",
            "IsGameInstallation": 1, "IsReshade": 0, "Description": "A HUD", "Categories": [ "UI" ],
            "Files": [ { "Url": "http://files.test/hud.cfg", "TargetPath": "ui/hud.cfg" }, { "Url": "files/missing", "TargetPath": "ui/missing" } ] },
          { "Id": 3, "Title": "Vivid", "Author": "Alex", "ReleaseDate": "2026-10-20T00:00:00", "ImageUrl": "http://img.test/3.png",
            "IsGameInstallation": 1, "IsReshade": 1, "Description": "A preset", "Categories": [ "Tools" ],
            "Files": [ { "Url": "files/vivid.ini", "TargetPath": "reshade/vivid.ini" } ] }
        ] }
        """;

    private readonly TestServer server;

    public ModsTests()
    {
        // Only mod 1 has a rating, so the page loading all three entries shows that
        // LauncherHelper.GetRating tolerates the 404s for mods 2 and 3; any exception would leave
        // LoadMods with an empty list.
        server = Serve(request => request switch
        {
            "GET /Launcher/api/GetMods" => (200, ModsJson),
            "GET /Launcher/api/GetModRating?ModId=1" => (200, "{ \"ModId\": 1, \"RatingCount\": 4, \"Rating\": 4.26 }"),
            "GET /files/clubmx.pkz" => (200, "track data"),
            "GET /hud.cfg" => (200, "hud=1"),
            "GET /files/vivid.ini" => (200, "preset"),
            _ => (404, "")
        });
    }

    private IRenderedComponent<Mods> RenderMods()
    {
        var page = Render<Mods>();
        // All three entries appear only once LoadMods has finished and isLoading is false.
        page.WaitForElements(".mod-entry", 3);
        return page;
    }

    [Fact]
    public void Lists_the_mods_with_rating_and_installed_state()
    {
        // Saved before rendering, so LoadMods reads mod 3 as installed.
        LauncherHelper.SaveDownloadStatus(3);

        var page = RenderMods();

        var first = page.FindAll(".mod-entry")[0];
        Assert.Equal("Club MX", first.QuerySelector("h4")!.TextContent);
        Assert.Equal("http://img.test/1.png", first.QuerySelector("img")!.GetAttribute("src"));
        Assert.Contains("by Sam, released 02.11.2026", first.TextContent);
        // The served rating of 4.26 is shown rounded to 4.3.
        Assert.Equal("Rating: 4.3 (4 ratings)", first.QuerySelector(".rating")!.TextContent);
        Assert.Equal("Tracks, Motocross", first.QuerySelector(".categories")!.TextContent);
        Assert.Equal(new[] { "Download", "Download", "Installed" }, page.FindAll(".mod-entry button").Select(b => b.TextContent));
        Assert.True(page.FindAll(".mod-entry button")[2].HasAttribute("disabled"));
    }

    [Fact]
    public async Task A_download_writes_the_files_into_the_mod_path_and_marks_the_mod()
    {
        var page = RenderMods();

        // Awaiting the click waits for DownloadMod to finish, so the file and status can be
        // checked straight away.
        await page.FindAll(".mod-entry button")[0].ClickAsync(new());

        Assert.Equal("track data", File.ReadAllText(Path.Combine(SteamHandler.ModPath, "mods/tracks/motocross/clubmx.pkz")));
        Assert.True(await LauncherHelper.CheckIfModDownloaded(1));
        Assert.Equal("Installed", page.FindAll(".mod-entry button")[0].TextContent);
        Assert.Equal(new[] { "success" }, Dialogs());
    }

    [Fact]
    public async Task A_failed_download_shows_an_error_and_leaves_the_mod_unmarked()
    {
        var page = RenderMods();

        await page.FindAll(".mod-entry button")[1].ClickAsync(new());

        // The first file went to the game folder before the second one failed.
        Assert.Equal("hud=1", File.ReadAllText(Path.Combine(SteamHandler.GamePath, "ui/hud.cfg")));
        // DownloadMod threw on the 404 for files/missing before reaching SaveDownloadStatus, so
        // mod 2 stays unmarked.
        Assert.False(await LauncherHelper.CheckIfModDownloaded(2));
        Assert.Equal("Download", page.FindAll(".mod-entry button")[1].TextContent);
        Assert.Equal(new[] { "error" }, Dialogs());
    }

    [Fact]
    public async Task A_ReShade_mod_is_refused_without_ReShade()
    {
        var page = RenderMods();

        await page.FindAll(".mod-entry button")[2].ClickAsync(new());

        // With no request for the preset and no game folder, the refusal must have come before any
        // download; the missing folder is also why ReShade counts as absent.
        Assert.DoesNotContain(server.Received, r => r.Request.Contains("vivid"));
        Assert.False(Directory.Exists(SteamHandler.GamePath));
        Assert.Equal(new[] { "error" }, Dialogs());
    }

    [Fact]
    public async Task Download_status_survives_a_missing_or_empty_file_but_not_a_corrupt_one()
    {
        // A missing status file and an empty one both read as not downloaded.
        Assert.False(await LauncherHelper.CheckIfModDownloaded(1));
        File.WriteAllText(LauncherHelper.DownloadStatusFile, "");
        Assert.False(await LauncherHelper.CheckIfModDownloaded(1));

        // Saving the same id twice keeps one entry, and ids stay in the order they were saved.
        LauncherHelper.SaveDownloadStatus(1);
        LauncherHelper.SaveDownloadStatus(1);
        LauncherHelper.SaveDownloadStatus(7);
        Assert.Equal(new[] { 1, 7 }, JsonConvert.DeserializeObject<int[]>(File.ReadAllText(Path.Combine(Temp, "mod_downloads.json"))));
        Assert.True(await LauncherHelper.CheckIfModDownloaded(7));

        // With corrupt content the check quietly returns false, while saving throws; ThrowsAny
        // also accepts Newtonsoft's derived reader exceptions.
        File.WriteAllText(LauncherHelper.DownloadStatusFile, "{ not json");
        Assert.False(await LauncherHelper.CheckIfModDownloaded(1));
        Assert.ThrowsAny<JsonException>(() => LauncherHelper.SaveDownloadStatus(1));
    }

    [Fact]
    public void ReShade_counts_only_with_both_files_in_the_game_folder()
    {
        // A null GamePath gives false rather than an exception.
        SteamHandler.GamePath = null!;
        Assert.False(LauncherHelper.IsReshadeInstalled());

        SteamHandler.GamePath = Path.Combine(Temp, "game");
        // ReShade.ini alone is not enough; opengl32.dll must sit beside it.
        WriteFile(Path.Combine(SteamHandler.GamePath, "ReShade.ini"), "");
        Assert.False(LauncherHelper.IsReshadeInstalled());

        WriteFile(Path.Combine(SteamHandler.GamePath, "opengl32.dll"), "");
        Assert.True(LauncherHelper.IsReshadeInstalled());
    }
}
