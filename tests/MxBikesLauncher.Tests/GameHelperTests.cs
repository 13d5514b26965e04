/*
 * Checks GameHelper's records.ini parsing and lap time formatting on files written under the test
 * mod path.
 */
using MxBikesLauncher.Components;
using Xunit;

namespace MxBikesLauncher.Tests;

public class GameHelperTests : LauncherTest
{
    [Fact]
    public void Records_are_read_per_track_section()
    {
        WriteFile(Path.Combine(SteamHandler.ModPath, "profiles", "Rider", "records.ini"), """
            orphan=50.0 1764504000
            [Club MX]
            yz250f=95.5 1764504000
            bad=60.0 1764504000=x
            crf450r=notatime 1764504000

            [Stadium SX]
              kx450 = 61.402 1765022400
            notime=61.0
            """);

        // Only "bike=seconds timestamp" lines under a section count. The line before any section,
        // the line with an extra "=", the non-numeric time and the line without a timestamp are
        // all skipped, and spaces around the key are trimmed.
        var records = GameHelper.GetClientRecords("Rider");

        Assert.Equal(new[]
        {
            new GameHelper.RecordInfo("Club MX", "yz250f", "01:35.500", new DateTime(2025, 11, 30, 12, 0, 0)),
            new GameHelper.RecordInfo("Stadium SX", "kx450", "01:01.402", new DateTime(2025, 12, 6, 12, 0, 0)),
        }, records);
        Assert.Empty(GameHelper.GetClientRecords("Nobody"));
    }

    [Fact]
    public void FormatTime_truncates_the_fraction_and_does_not_cap_minutes()
    {
        // 83.4569 s is 1 min 23.4569 s; the fraction is cut to .456, not rounded to .457.
        Assert.Equal("01:23.456", GameHelper.FormatTime(83.4569));
        Assert.Equal("60:00.000", GameHelper.FormatTime(3600));
    }
}
