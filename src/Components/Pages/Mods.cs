/*
 * Lists the mod catalogue from the backend and installs a chosen mod on click. OnInitializedAsync
 * awaits LoadMods, which fetches the list and then asks LauncherHelper for each mod's rating and
 * downloaded flag; only then is isLoading cleared, so the render swaps the loader for the entries.
 * Each entry's button runs DownloadMod. DownloadMod checks the ReShade prerequisite, writes every
 * file, records the mod id with LauncherHelper.SaveDownloadStatus and reports the outcome through
 * a SweetAlert2 dialog.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System.Net.Http.Json;

namespace MxBikesLauncher.Components.Pages;

[Route("/mods")]
public partial class Mods : ComponentBase
{
    [Inject] private IJSRuntime JSRuntime { get; set; } = null!;

    /// <summary>
    /// Starts true so the first render shows only the loader; it is cleared after LoadMods returns,
    /// even when loading failed.
    /// </summary>
    private bool isLoading = true;

    private List<LauncherHelper.ModInfo> mods = new List<LauncherHelper.ModInfo>();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<h3>Mods</h3>\r\n<link rel=\"stylesheet\" href=\"css/ModsStyle.css\">\r\n<link rel=\"stylesheet\" href=\"css/LoaderStyle.css\">");
        if (isLoading)
        {
            builder.AddMarkupContent(1, "<div class=\"loader\"></div>");
            return;
        }

        foreach (var mod in mods)
        {
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "mod-entry");

            builder.OpenElement(4, "img");
            builder.AddAttribute(5, "src", mod.ImageUrl);
            builder.AddAttribute(6, "alt", mod.Title);
            builder.CloseElement();

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "mod-info");
            builder.OpenElement(9, "h4");
            builder.AddContent(10, mod.Title);
            builder.CloseElement();
            builder.OpenElement(11, "p");
            // A ReleaseDate of 2026-11-02 renders as "released 02.11.2026"; the dots are literal
            // characters in this format.
            builder.AddContent(12, $"by {mod.Author}, released {mod.ReleaseDate:dd.MM.yyyy}");
            builder.CloseElement();
            builder.OpenElement(13, "p");
            builder.AddAttribute(14, "class", "rating");
            // F1 rounds to one decimal and uses the current culture's separator, so Rating 4.26
            // with RatingCount 4 gives "Rating: 4.3 (4 ratings)".
            builder.AddContent(15, $"Rating: {mod.Rating:F1} ({mod.RatingCount} ratings)");
            builder.CloseElement();
            builder.OpenElement(16, "p");
            builder.AddAttribute(17, "class", "categories");
            builder.AddContent(18, string.Join(", ", mod.Categories ?? new List<string>()));
            builder.CloseElement();
            builder.OpenElement(19, "p");
            builder.AddContent(20, mod.Description);
            builder.CloseElement();

            builder.OpenElement(21, "button");
            // Each loop pass has its own `mod` variable, so every button downloads its own mod.
            builder.AddAttribute(22, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DownloadMod(mod)));
            // Blazor leaves the disabled attribute out when the value is false, so only installed
            // mods get an inert button.
            builder.AddAttribute(23, "disabled", mod.IsModDownloaded);
            builder.AddContent(24, mod.IsModDownloaded ? "Installed" : "Download");
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }
    }

    protected override async Task OnInitializedAsync()
    {
        await LoadMods();
        isLoading = false;
    }

    private async Task LoadMods()
    {
        try
        {
            var modsResponse = await HttpClient.clientHttp.GetFromJsonAsync<LauncherHelper.ModsResponse>("Launcher/api/GetMods");
            if (modsResponse?.Mods != null)
            {
                foreach (var mod in modsResponse.Mods)
                {
                    // Ratings and download flags are fetched one mod at a time, and mods is
                    // replaced only after the loop, so an exception for any mod leaves the page
                    // with no entries.
                    await LauncherHelper.GetRating(mod);
                    mod.IsModDownloaded = await LauncherHelper.CheckIfModDownloaded(mod.Id);
                }
                mods = modsResponse.Mods;
            }
        }
        catch (Exception ex)
        {
            // Errors are only written to the console. The page then shows no mods.
            Console.WriteLine("Error loading the mods: " + ex.Message);
        }
    }

    /// <summary>
    /// Writes each file under the game folder or the mod path, then marks the mod as downloaded.
    /// </summary>
    private async Task DownloadMod(LauncherHelper.ModInfo mod)
    {
        // IsReshade is an int flag. Only the value 1 triggers the check, and a refusal happens
        // before any file is fetched.
        if (mod.IsReshade == 1 && !LauncherHelper.IsReshadeInstalled())
        {
            await ShowDialog("Error", "ReShade must be installed before this mod!", "error");
            return;
        }

        try
        {
            foreach (var file in mod.Files)
            {
                // IsGameInstallation 1 picks the game folder and any other value the mod path; for
                // example, TargetPath "ui/hud.cfg" on a game installation goes to
                // GamePath/ui/hud.cfg.
                string targetPath = Path.Combine(mod.IsGameInstallation == 1 ? SteamHandler.GamePath : SteamHandler.ModPath, file.TargetPath);
                LauncherHelper.EnsureDirectoryExists(targetPath);
                // Each file is read fully into memory and written before the next one is fetched,
                // so a failure partway leaves the earlier files on disk.
                await File.WriteAllBytesAsync(targetPath, await HttpClient.clientHttp.GetByteArrayAsync(file.Url));
            }
            // The status is saved only after every file was written, so a partial install stays
            // marked as not downloaded.
            LauncherHelper.SaveDownloadStatus(mod.Id);
            mod.IsModDownloaded = true;
            StateHasChanged();
            await ShowDialog("Download", mod.Title + " installed!", "success");
        }
        catch (Exception ex)
        {
            Console.WriteLine($"Error downloading mod {mod.Id}: {ex.Message}");
            await ShowDialog("Error", "Error while downloading the mod! Please try again later", "error");
        }
    }

    private async Task ShowDialog(string title, string text, string icon)
    {
        await JSRuntime.InvokeVoidAsync("Swal.fire", new {
            title,
            text,
            icon,
            background = "#121212",
            color = "#fff",
            confirmButtonColor = "#3085d6",
            confirmButtonText = "OK",
            customClass = new { popup = "swal2-popup-dark" }
        });
    }
}
