/*
 * Shows the current Steam user's avatar, ID, name, game path and mod path, which are read from
 * SteamHandler on every render, and a bug report form. Nothing is shown until a one-second startup
 * delay has passed. The textarea is bound to bugDescription through an onchange binder.
 * SubmitBugReport posts that text together with the Steam name and ID as JSON, then reports the
 * result in a popup through JS interop. The text is cleared only when the post succeeds.
 */
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace MxBikesLauncher.Components.Pages;

[Route("/settings")]
public partial class Settings : ComponentBase
{
    /// <summary>
    /// Used to call Swal.fire, so that global must exist in the browser page when a report is
    /// submitted.
    /// </summary>
    [Inject] private IJSRuntime JSRuntime { get; set; }
    
    /// <summary>
    /// Holds the textarea text; an empty value makes SubmitBugReport return without sending.
    /// </summary>
    private string bugDescription = "";
    
    private bool isLoading = true;
    
    /// <summary>
    /// Request body for the bug report. PostAsJsonAsync uses the web serializer defaults, so the
    /// properties go out camelCased.
    /// </summary>
    public class BugReport
    {
        public string Username { get; set; }
        public string SteamId { get; set; }
        public string Content { get; set; }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<h3>Settings</h3>\r\n\r\n<link rel=\"stylesheet\" href=\"css/SettingsStyle.css\">\r\n<link rel=\"stylesheet\" href=\"css/LoaderStyle.css\">");
        // While loading, only the heading and loader appear, and the return skips the profile
        // section and the form.
        if (isLoading)
        {
            builder.AddMarkupContent(1, "<div class=\"loader\"></div>");
            return;
        }

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "settings-overview");

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "steam-avatar");
        builder.OpenElement(6, "img");
        // Read from SteamHandler at render time, so the component stores no copy of its own.
        builder.AddAttribute(7, "src", SteamHandler.SteamAvatarURL);
        builder.AddAttribute(8, "alt", "Steam Avatar");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(9, "\r\n");

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "steam-id");
        builder.AddMarkupContent(12, "<strong>Steam ID:</strong>\r\n");
        builder.OpenElement(13, "span");
        builder.AddContent(14, SteamHandler.UserSteamId);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(15, "\r\n");

        builder.OpenElement(16, "div");
        builder.AddAttribute(17, "class", "steam-name");
        builder.AddMarkupContent(18, "<strong>Steam Name:</strong>\r\n");
        builder.OpenElement(19, "span");
        builder.AddContent(20, SteamHandler.SteamUserName);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(21, "\r\n");

        builder.OpenElement(22, "div");
        builder.AddAttribute(23, "class", "folder-path");
        builder.AddMarkupContent(24, "<strong>Game path:</strong>\r\n");
        builder.OpenElement(25, "span");
        builder.AddAttribute(26, "id", "folderPath");
        builder.AddContent(27, SteamHandler.GamePath);
        builder.CloseElement();
        builder.AddMarkupContent(28, "\r\n<br> \r\n");
        builder.AddMarkupContent(29, "<strong>Mod path:</strong>\r\n");
        builder.OpenElement(30, "span");
        builder.AddAttribute(31, "id", "modPath");
        builder.AddContent(32, SteamHandler.ModPath);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(33, "\r\n");

        builder.OpenElement(34, "div");
        builder.AddAttribute(35, "class", "bug-report-container");
        builder.AddMarkupContent(36, "<h4>Report a Bug</h4>\r\n");
        builder.OpenElement(37, "div");
        builder.AddAttribute(38, "class", "bug-report");

        builder.OpenElement(39, "textarea");
        builder.AddAttribute(40, "placeholder", "Describe the bug...");
        builder.AddAttribute(41, "rows", "5");
        // The browser stops input at 500 characters.
        builder.AddAttribute(42, "maxlength", "500");
        // Two-way binding: the value is formatted into the attribute, and the binder writes the
        // change back into bugDescription. SetUpdatesAttributeName tells the renderer that the
        // browser itself updates value, which keeps its diff consistent. The change event fires
        // when the textarea loses focus, not on each keystroke.
        builder.AddAttribute(43, "value", BindConverter.FormatValue(bugDescription));
        builder.AddAttribute(44, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => bugDescription = value, bugDescription));
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
        builder.AddMarkupContent(45, "\r\n");

        builder.OpenElement(46, "button");
        // The Task-returning handler is awaited by Blazor, which re-renders once it completes.
        builder.AddAttribute(47, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SubmitBugReport));
        builder.AddAttribute(48, "class", "submit-btn");
        builder.AddContent(49, "Submit Report");
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {
        // Only keeps the loader visible for a second; there is no data to load.
        await Task.Delay(1000);
        isLoading = false;
    }

    private async Task SubmitBugReport()
    {
        // Empty text returns with no request and no popup; whitespace-only text still passes.
        if (string.IsNullOrEmpty(bugDescription)) return;
        
        // The Steam ID is converted to a string to fill the string-typed SteamId.
        var bugReport = new BugReport
        {
            Username = SteamHandler.SteamUserName,
            SteamId = SteamHandler.UserSteamId.ToString(),
            Content = bugDescription
        };

        // The path is relative, so it resolves against the BaseAddress of the shared
        // HttpClient.clientHttp. A network failure leaves response null and, like a non-success
        // status code, reaches the else branch.
        HttpResponseMessage? response = null;
        try
        {
            // Any exception is swallowed here, so response stays null.
            response = await HttpClient.clientHttp.PostAsJsonAsync("Launcher/bugReport/", bugReport);
        }
        catch (Exception)
        {
        }
        
        if (response != null && response.IsSuccessStatusCode)
        {
            // The anonymous object is serialized into the options object that Swal.fire receives.
            await JSRuntime.InvokeVoidAsync("Swal.fire", new {
                title = "Bug Report",
                text = "Successfully Submited!",
                icon = "success",
                background = "#121212",
                color = "#fff",
                confirmButtonColor = "#3085d6",
                confirmButtonText = "OK",
                customClass = new { popup = "swal2-popup-dark" }
            });
            // After the handler returns, the re-render writes the empty value back into the
            // textarea.
            bugDescription = ""; // Reset Formular
        }
        else
        {
            // Shown for both a failed request and a non-success status; the text is kept so the
            // user can submit again.
            await JSRuntime.InvokeVoidAsync("Swal.fire", new {
                title = "Error",
                text = "Error while submiting the bug! Please try again later",
                icon = "error",
                background = "#121212",
                color = "#fff",
                confirmButtonColor = "#3085d6",
                confirmButtonText = "OK",
                customClass = new { popup = "swal2-popup-dark" }
            });
        }
    }
}
