using Bunit;
using MxBikesLauncher.Components;
using MxBikesLauncher.Components.Pages;
using Xunit;

namespace MxBikesLauncher.Tests;

public class StatsTests : BunitContext
{
    [Fact]
    public void Lists_the_profiles_of_the_documents_folder()
    {
        var docs = Directory.CreateTempSubdirectory().FullName;
        Directory.CreateDirectory(Path.Combine(docs, "profiles", "Rider One"));
        Directory.CreateDirectory(Path.Combine(docs, "profiles", "Rider Two"));
        SteamHandler.ModPath = docs;

        var page = Render<Stats>();

        var options = page.FindAll("#profileSelect option").Select(o => o.TextContent).Order();
        Assert.Equal(new[] { "-- Select a Profile --", "Rider One", "Rider Two" }, options);
        Assert.Contains("Please select a profile", page.Markup);
    }
}
