/*
 * Renders the Servers, Settings, Stats, Upload and Game pages with bUnit and checks both what they
 * show and what they send. Servers and Settings talk to a test server from LauncherTest.Serve.
 * Settings also reads Steam fields set directly on the static SteamHandler, and Stats reads
 * profile folders written under the mod path. Upload and Game are driven only through their form
 * controls.
 */
using Bunit;
using Facepunch.Steamworks;
using Microsoft.AspNetCore.Components.Forms;
using MxBikesLauncher.Components;
using MxBikesLauncher.Components.Pages;
using Xunit;

namespace MxBikesLauncher.Tests;

public class PageTests : LauncherTest
{
    [Fact]
    public void Servers_lists_rows_and_opens_one_mod_list_at_a_time()
    {
        // Every other request gets a 404, so the page must fetch exactly this path.
        Serve(request => request == "GET /Server/servers.json"
            ? (200, "{ \"Servers\": [ { \"Id\": 1, \"Game\": \"EU MX\", \"Ping\": 30, \"PlayerCount\": 5, \"MaxPlayers\": 20, \"Mods\": [ \"Track A\" ] }, { \"Id\": 2, \"Game\": \"US SX\", \"Ping\": 110, \"PlayerCount\": 0, \"MaxPlayers\": 16, \"Mods\": [ \"Track B\", \"Bikes\" ] } ] }")
            : (404, ""));
        var page = Render<Servers>();

        // The list loads asynchronously, so the test waits for both rows before reading cells.
        var rows = page.WaitForElements("tbody tr", 2);
        Assert.Equal(new[] { "EU MX", "30 ms", "5/20" }, rows[0].QuerySelectorAll("td").Take(3).Select(td => td.TextContent));
        page.FindAll("tbody button")[0].Click();
        Assert.Equal(new[] { "Track A" }, page.FindAll("li").Select(li => li.TextContent));
        // Opening server 2 replaces server 1's list rather than adding to it, so only one list is
        // open at a time.
        page.FindAll("tbody button")[1].Click();
        Assert.Equal(new[] { "Track B", "Bikes" }, page.FindAll("li").Select(li => li.TextContent));
        // Clicking the open server's button again closes it and leaves no list at all.
        page.FindAll("tbody button")[1].Click();
        Assert.Empty(page.FindAll("ul"));
    }

    /// <summary>
    /// Steam fields are set on the static SteamHandler before rendering, and the server answers
    /// every request with the given status and an empty body.
    /// </summary>
    private (TestServer, IRenderedComponent<Settings>) RenderSettings(int status)
    {
        SteamHandler.UserSteamId = new SteamId { Value = 76561198000000042 };
        SteamHandler.SteamUserName = "TestRider";
        SteamHandler.SteamAvatarURL = "http://avatars.test/a.png";
        var server = Serve(request => (status, ""));
        var page = Render<Settings>();
        page.WaitForElement("textarea");
        return (server, page);
    }

    [Fact]
    public async Task Settings_shows_the_Steam_fields_and_sends_a_bug_report()
    {
        var (server, page) = RenderSettings(200);

        Assert.Equal("http://avatars.test/a.png", page.Find(".steam-avatar img").GetAttribute("src"));
        Assert.Equal("76561198000000042", page.Find(".steam-id span").TextContent);
        Assert.Equal("TestRider", page.Find(".steam-name span").TextContent);
        Assert.Equal(SteamHandler.GamePath, page.Find("#folderPath").TextContent);
        Assert.Equal(SteamHandler.ModPath, page.Find("#modPath").TextContent);
        page.Find("textarea").Change("Bike flips on the first jump");
        await page.Find(".submit-btn").ClickAsync(new());

        // Single also proves the page sent nothing else, such as a fetch on load.
        var report = Assert.Single(server.Received);
        Assert.Equal("POST /Launcher/bugReport/", report.Request);
        // The body uses camelCase keys, so the report arrives with "content" and "username".
        Assert.Contains("\"content\":\"Bike flips on the first jump\"", report.Body);
        Assert.Contains("\"username\":\"TestRider\"", report.Body);
        Assert.Equal(new[] { "success" }, Dialogs());
        Assert.Equal("", page.Find("textarea").GetAttribute("value"));
    }

    [Fact]
    public async Task Settings_sends_no_empty_report_and_keeps_the_text_when_sending_fails()
    {
        var (server, page) = RenderSettings(500);

        // An empty report sends no request; since only one error dialog shows up later, it opened
        // no dialog either.
        await page.Find(".submit-btn").ClickAsync(new());
        Assert.Empty(server.Received);

        page.Find("textarea").Change("Crash on start");
        await page.Find(".submit-btn").ClickAsync(new());
        // A 500 response counts as a failure: the page shows an error dialog and keeps the text
        // for a retry.
        Assert.Single(server.Received);
        Assert.Equal(new[] { "error" }, Dialogs());
        Assert.Equal("Crash on start", page.Find("textarea").GetAttribute("value"));

        // Once the server is gone the request itself fails, and the page still answers with an
        // error dialog instead of throwing.
        server.Dispose(); // the server can no longer be reached
        await page.Find(".submit-btn").ClickAsync(new());
        Assert.Equal(new[] { "error", "error" }, Dialogs());
    }

    [Fact]
    public void Stats_lists_profiles_and_shows_the_chosen_profiles_records()
    {
        // Rider One gets one record. Rider Two has a folder but no records.ini, so it should show
        // the empty message.
        WriteFile(Path.Combine(SteamHandler.ModPath, "profiles", "Rider One", "records.ini"), "[Club MX]\nyz250f=83.456 1764504000\n");
        Directory.CreateDirectory(Path.Combine(SteamHandler.ModPath, "profiles", "Rider Two"));
        var page = Render<Stats>();

        // Sorted so the check does not depend on the order in which the page lists the profiles.
        var options = page.FindAll("#profileSelect option").Select(o => o.TextContent).Order();
        Assert.Equal(new[] { "-- Select a Profile --", "Rider One", "Rider Two" }, options);

        page.Find("#profileSelect").Change("Rider One");
        var card = page.Find(".p-4");
        Assert.Equal("Club MX", card.QuerySelector("h2")!.TextContent);
        Assert.Equal(new[] { "Bike: yz250f", "Time: 01:23.456", "Date: 30.11.2025 12:00:00" }, card.QuerySelectorAll("p").Select(p => p.TextContent));

        page.Find("#profileSelect").Change("Rider Two");
        // A profile without records and an empty choice each show their own message.
        Assert.Contains("No records found for this profile.", page.Markup);
        page.Find("#profileSelect").Change("");
        Assert.Contains("Please select a profile to view stats.", page.Markup);
    }

    private IRenderedComponent<Upload> RenderUpload()
    {
        var page = Render<Upload>();
        page.WaitForElement("form");
        return page;
    }

    [Fact]
    public void Upload_refuses_wrong_file_types()
    {
        var page = RenderUpload();

        // The first InputFile takes the .pkz mod and the second the preview image.
        page.FindComponents<InputFile>()[0].UploadFiles(InputFileContent.CreateFromText("x", "mod.zip"));
        page.FindComponents<InputFile>()[1].UploadFiles(InputFileContent.CreateFromText("x", "preview.gif"));

        Assert.Equal(new[] { "Only .pkz files are accepted!", "Only .jpg, .jpeg, and .png files are accepted!" }, page.FindAll(".error").Select(e => e.TextContent));
        // Rejected files are not kept, so neither "Selected" line appears and the submit button
        // stays disabled.
        Assert.DoesNotContain("Selected", page.Markup);
        Assert.True(page.Find("button[type=submit]").HasAttribute("disabled"));
    }

    [Fact]
    public void Upload_sends_a_valid_form_and_resets_it()
    {
        var page = RenderUpload();
        page.Find("#title").Change("Club MX");
        page.Find("#category").Change("motocross");
        page.Find("#description").Change("A track");
        // The upper-case .PKZ is accepted, so the extension check ignores case.
        page.FindComponents<InputFile>()[0].UploadFiles(InputFileContent.CreateFromText("track", "clubmx.PKZ"));
        // The bytes 01 02 03 encode to base64 "AQID", which the preview shows as a data URL.
        page.FindComponents<InputFile>()[1].UploadFiles(InputFileContent.CreateFromBinary(new byte[] { 1, 2, 3 }, "preview.png"));

        Assert.Equal("data:image/png;base64,AQID", page.Find(".preview-image").GetAttribute("src"));
        Assert.False(page.Find("button[type=submit]").HasAttribute("disabled"));
        page.Find("form").Submit();

        // While sending, a progress bar shows and the fields are disabled; once the progress
        // container is gone, the form is reset.
        page.WaitForElement(".progress-bar");
        Assert.True(page.Find("#title").HasAttribute("disabled"));
        page.WaitForAssertion(() => Assert.Empty(page.FindAll(".progress-container")));
        Assert.Equal("", page.Find("#title").GetAttribute("value"));
        Assert.DoesNotContain("Selected", page.Markup);
        Assert.True(page.Find("button[type=submit]").HasAttribute("disabled"));
    }

    [Fact]
    public void Game_updates_the_header_temperature_and_deformation()
    {
        var page = Render<Game>();
        var selects = page.FindAll("select");
        selects[0].Change("supercross-ktm-sx");
        page.FindAll("select")[3].Change("enduro-desert");
        var sliders = page.FindAll("input.slider");
        sliders[0].Input("20");

        Assert.Equal("KTM 450 SX-F", page.Find(".header-left h2").TextContent);
        Assert.Equal("https://cdn.example/MxBikesLauncher/UpcomingPatch/ktm450sx.png", page.Find(".header-left img").GetAttribute("src"));
        Assert.Equal("Desert Sands", page.Find(".header-left p").TextContent);
        // 20 °C converts as 20 × 9 / 5 + 32 = 68, shown with one decimal.
        Assert.Contains("20°C / 68.0°F", page.Markup);

        page.FindAll("input.slider")[2].Input("50");
        Assert.Contains("Deformation: 0.50x", page.Markup);
        page.FindAll("input.slider")[2].Input("129");
        Assert.Contains("Deformation: 1.2x", page.Markup);
    }
}
