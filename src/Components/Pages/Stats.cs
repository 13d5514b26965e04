/*
 * Lets the user pick a game profile and shows that profile's records as cards with a placeholder
 * image, track name, bike, time and date. On initialisation the profile names come from
 * GameHelper.GetAvailableProfiles and fill the select. When the select changes, OnProfileSelected
 * loads that profile's records through GameHelper.GetClientRecords, or resets them when the empty
 * option is picked. Records being null or empty chooses between a prompt and a "no records"
 * message.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.JSInterop;

namespace MxBikesLauncher.Components.Pages;

[Route("/stats")]
public partial class Stats : ComponentBase
{
    [Inject] private IJSRuntime JSRuntime { get; set; }
    
    /// <summary>
    /// Per component, so coming back to the page starts with no profile chosen, like the select.
    /// </summary>
    private List<GameHelper.RecordInfo> Records { get; set; }
    /// <summary>
    /// Static. It is refilled on each initialisation, so new profiles appear when the page is
    /// opened again.
    /// </summary>
    private static List<string> AvailableProfiles { get; set; } = new List<string>();

    /// <summary>
    /// Used both as the card image and as the onerror fallback, so every card shows this image.
    /// </summary>
    private const string PlaceholderImage = "https://placehold.co/200x200?text=Placeholder&bg=000&fg=fff";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<h3>Stats</h3>\r\n\r\n<link rel=\"stylesheet\" href=\"css/LoaderStyle.css\">\r\n<link rel=\"stylesheet\" href=\"css/StatsStyle.css\">\r\n\r\n\r\n<script src=\"https://cdn.jsdelivr.net/npm/sweetalert2@11\"></script>\r\n<script src=\"https://cdn.jsdelivr.net/gh/fcmam5/nightly.js@v1.0/dist/nightly.min.js\"></script>\r\n\r\n");

        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "container");

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "header");
        builder.AddMarkupContent(5, "<label for=\"profileSelect\" class=\"block text-lg font-medium text-gray-700 mb-2\">Select Profile:</label>\r\n");
        builder.OpenElement(6, "select");
        builder.AddAttribute(7, "id", "profileSelect");
        // The select is not bound to a field; it only raises change events, and the browser keeps
        // the chosen option between re-renders.
        builder.AddAttribute(8, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnProfileSelected));
        builder.AddAttribute(9, "class", "block w-full max-w-xs p-2 border border-gray-300 rounded-md shadow-sm focus:outline-none focus:ring-2 focus:ring-blue-500");
        builder.OpenElement(10, "option");
        // This option has an empty value, so picking it makes OnProfileSelected set Records to
        // null and bring back the prompt.
        builder.AddAttribute(11, "value");
        builder.AddContent(12, "-- Select a Profile --");
        builder.CloseElement();
        foreach (var profile in AvailableProfiles)
        {
            builder.OpenElement(13, "option");
            builder.AddAttribute(14, "value", profile);
            builder.AddContent(15, profile);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();

        // Three states: a non-empty list renders cards, null means no profile is chosen yet, and
        // an empty list means the chosen profile has no records.
        if (Records != null && Records.Any())
        {
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "grid grid-cols-1 md:grid-cols-2 lg:grid-cols-3 gap-6");
            foreach (var record in Records)
            {
                builder.OpenElement(18, "div");
                builder.AddAttribute(19, "class", "bg-white rounded-lg overflow-hidden");

                builder.OpenElement(20, "img");
                builder.AddAttribute(21, "src", PlaceholderImage);
                builder.AddAttribute(22, "alt", record.TrackName);
                builder.AddAttribute(23, "class", "w-full h-48 object-cover");
                builder.AddAttribute(24, "onerror", "this.src='" + PlaceholderImage + "'");
                builder.CloseElement();
                builder.AddMarkupContent(25, "\r\n");

                builder.OpenElement(26, "div");
                builder.AddAttribute(27, "class", "p-4");

                builder.OpenElement(28, "h2");
                builder.AddAttribute(29, "class", "text-xl font-semibold text-gray-800 mb-2");
                builder.AddContent(30, record.TrackName);
                builder.CloseElement();
                builder.AddMarkupContent(31, "\r\n");

                builder.OpenElement(32, "p");
                builder.AddAttribute(33, "class", "text-gray-600 mb-1");
                builder.AddMarkupContent(34, "<span class=\"font-medium\">Bike:</span> ");
                builder.AddContent(35, record.Bike);
                builder.CloseElement();
                builder.AddMarkupContent(36, "\r\n");

                builder.OpenElement(37, "p");
                builder.AddAttribute(38, "class", "text-gray-600 mb-1");
                builder.AddMarkupContent(39, "<span class=\"font-medium\">Time:</span> ");
                builder.AddContent(40, record.Time);
                builder.CloseElement();
                builder.AddMarkupContent(41, "\r\n");

                builder.OpenElement(42, "p");
                builder.AddAttribute(43, "class", "text-gray-600");
                builder.AddMarkupContent(44, "<span class=\"font-medium\">Date:</span> ");
                // Renders as day.month.year followed by 24-hour hours, minutes and seconds.
                builder.AddContent(45, record.RecordDate.ToString("dd.MM.yyyy HH:mm:ss"));
                builder.CloseElement();

                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
        }
        else if (Records == null)
        {
            builder.AddMarkupContent(46, "<p class=\"text-center text-gray-500 mt-4\">Please select a profile to view stats.</p>");
        }
        else
        {
            builder.AddMarkupContent(47, "<p class=\"text-center text-gray-500 mt-4\">No records found for this profile.</p>");
        }

        builder.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {
        // There is no await, so this completes synchronously and the first render already lists
        // the profiles.
        AvailableProfiles = GameHelper.GetAvailableProfiles();
    }
    
    private async Task OnProfileSelected(ChangeEventArgs e)
    {
        // A null Value gives a null string, which is handled like the empty placeholder option.
        string? selectedProfile = e.Value?.ToString();
        if (!string.IsNullOrEmpty(selectedProfile))
        {
            // Whatever GetClientRecords returns decides the view: an empty list shows "No records
            // found" and null shows the selection prompt.
            Records = GameHelper.GetClientRecords(selectedProfile);
        }
        else
        {
            Records = null;
        }
        // Completes immediately. Blazor re-renders after the handler returns, which shows the new
        // Records.
        await Task.CompletedTask;
    }
}
