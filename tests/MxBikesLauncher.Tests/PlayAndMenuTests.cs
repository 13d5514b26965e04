/*
 * Drives NavMenu and MainLayout through the static SteamHandler: starting a game process,
 * reporting a missing game folder and showing admin-only menu items.
 */
using Bunit;
using MxBikesLauncher.Components;
using MxBikesLauncher.Components.Layout;
using Xunit;

namespace MxBikesLauncher.Tests;

public class PlayAndMenuTests : LauncherTest
{
    [Fact]
    public void Play_steps_through_the_texts_while_the_game_runs()
    {
        Environment.SetEnvironmentVariable("STEAM_GAME_DIR", SteamHandler.GamePath);
        string game = Path.Combine(SteamHandler.GamePath, "mxbikes.exe");
        // The game executable is a shell script that runs for six seconds and is given execute
        // permission so it can be started on Unix.
        WriteFile(game, "#!/bin/sh\nsleep 6\n");
        File.SetUnixFileMode(game, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
        var menu = Render<NavMenu>();

        menu.Find(".play-button").Click();

        string Text() => menu.Find(".loading-text").TextContent;
        Assert.Contains("active", menu.Find(".overlay").ClassName);
        Assert.Equal("Starting game...", Text());
        menu.WaitForAssertion(() => Assert.Equal("Loading game data...", Text()));
        menu.WaitForAssertion(() => Assert.Equal("Game started! Waiting for game close...", Text()));
        // The process is still alive while the overlay says it is waiting for the game to close.
        Assert.False(SteamHandler.GameProcess.HasExited);
        // The eight-second timeout covers the script's six-second run.
        menu.WaitForAssertion(() => Assert.Equal("Game closed.", Text()), TimeSpan.FromSeconds(8));
        Assert.True(SteamHandler.GameProcess.HasExited);
        menu.WaitForAssertion(() => Assert.DoesNotContain("active", menu.Find(".overlay").ClassName));
    }

    [Fact]
    public void Game_not_installed_is_shown_by_the_layout()
    {
        Environment.SetEnvironmentVariable("STEAM_GAME_DIR", Path.Combine(Temp, "missing"));
        Render<MainLayout>();

        SteamHandler.LaunchSteamGame("655500");

        // The error raised inside SteamHandler reaches the rendered MainLayout through
        // OnSteamError and ends up as an alert.
        Assert.Equal("MxBikes is not installed!", JSInterop.VerifyInvoke("alert").Arguments[0]);
        Assert.Null(SteamHandler.GameProcess);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void Admin_items_and_footer_note_only_for_admins(bool admin)
    {
        SteamHandler.isClientAdmin = admin;

        var menu = Render<NavMenu>();

        var items = menu.FindAll(".nav-link").Select(a => a.TextContent.Trim());
        var expected = admin
            ? new[] { "Home", "Mods", "Game", "Servers", "Upload a Mod", "Stats", "Settings" }
            : new[] { "Home", "Mods", "Settings" };
        Assert.Equal(expected, items);
        // This is a fixed sleep rather than a wait, so for non-admins the test sees the note still
        // absent after 2.5 seconds.
        Thread.Sleep(2500);
        Assert.Equal(admin, menu.Markup.Contains("Logged in as Admin!"));
    }
}
