/*
 * Side navigation component whose render tree is built by hand: a menu toggler, a nav list with
 * extra links only for admins, a Play button, a loading overlay and a footer. It reads the
 * injected LoadingService instance for the overlay, the static LoadingService.IsNavbarClickable to
 * disable the nav, and static SteamHandler flags. OnInitialized subscribes to loading changes so
 * the overlay rerenders, then fills in the admin footer line after a delay. Clicking Play returns
 * to the home route and launches the game behind the loading screen.
 */
using System.Threading.Tasks;
using Facepunch.Steamworks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using MxBikesLauncher.Components;

namespace MxBikesLauncher.Components.Layout
{
    public class NavMenu : ComponentBase
    {
        /// <summary>
        /// Added as a valueless attribute to the elements and markup this component writes, so
        /// style rules scoped to that attribute match them.
        /// </summary>
        private const string ScopeAttribute = "b-9kgrkj8rfp";

        /// <summary>
        /// Set once, two seconds after initialization, from SteamHandler.isClientAdmin; it controls
        /// only the footer message.
        /// </summary>
        private bool showAdminMessage;

        [Inject]
        private NavigationManager Navigation { get; set; }

        [Inject]
        private LoadingService LoadingService { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0,
                $"<link rel=\"stylesheet\" href=\"css/play.css\" {ScopeAttribute}>\r\n\r\n" +
                $"<input type=\"checkbox\" title=\"Navigation menu\" class=\"navbar-toggler\" {ScopeAttribute}>\r\n\r\n\r\n");

            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "nav-scrollable");
            // Plain JavaScript in the attribute: a click anywhere in this area clicks the toggler
            // checkbox, flipping its checked state.
            builder.AddAttribute(3, "onclick", "document.querySelector('.navbar-toggler').click()");
            builder.AddAttribute(4, ScopeAttribute);

            // Navigation
            builder.OpenElement(5, "nav");
            // The global:: prefix reaches the static IsNavbarClickable on the LoadingService type
            // rather than the injected property of the same name; when it is false the
            // disabled-nav class is added.
            builder.AddAttribute(6, "class", "flex-column " + (global::LoadingService.IsNavbarClickable ? "" : "disabled-nav"));
            builder.AddAttribute(7, ScopeAttribute);

            AddNavItem(builder, 8, "", "bi-house-door-fill-nav-menu", "Home", matchAll: true);
            AddNavItem(builder, 9, "mods", "bi-plus-square-fill-nav-menu", "Mods");

            // Read on each render, so the admin links show on the first render after the flag
            // turns true; their sequence numbers stay fixed whether or not they are emitted, which
            // keeps diffing stable.
            if (SteamHandler.isClientAdmin)
            {
                AddNavItem(builder, 10, "game", "bi-plus-square-fill-nav-menu", "Game");
                AddNavItem(builder, 11, "servers", "bi-list-nested-nav-menu", "Servers");
                AddNavItem(builder, 12, "uploadMod", "bi-uploadMod", "Upload a Mod");
                AddNavItem(builder, 13, "stats", "bi-stats", "Stats");
            }

            AddNavItem(builder, 14, "settings", "bi-settings", "Settings");
            builder.CloseElement();

            // Play-Button
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "play-button");
            // Created with this component as receiver, so the component rerenders after
            // ShowLoadingScreen finishes.
            builder.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowLoadingScreen));
            builder.AddAttribute(18, ScopeAttribute);
            builder.AddMarkupContent(19, $"<span class=\"play-text\" {ScopeAttribute}>Play</span>");
            builder.CloseElement();

            // Ladebildschirm
            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "overlay " + (LoadingService.IsLoading ? "active" : ""));
            builder.AddAttribute(22, ScopeAttribute);
            builder.AddMarkupContent(23, $"<img class=\"loading-gif\" src=\"/loading/ezgif.com-loop-count.gif\" alt=\"Loading GIF\" {ScopeAttribute}>\r\n        ");
            builder.OpenElement(24, "p");
            builder.AddAttribute(25, "class", "loading-text");
            builder.AddAttribute(26, ScopeAttribute);
            // AddContent inserts the text encoded, not as markup.
            builder.AddContent(27, LoadingService.LoadingText);
            builder.CloseElement();
            builder.AddMarkupContent(28, $" \r\n        <div class=\"loading-spinner\" {ScopeAttribute}></div>");
            builder.CloseElement();

            // Fußzeile
            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "navbar-footer");
            builder.AddAttribute(31, ScopeAttribute);
            builder.AddMarkupContent(32, $"<a href=\"https://profile.example/\" target=\"_blank\" {ScopeAttribute}>Made by Alex & Sam</a>");
            if (showAdminMessage)
            {
                builder.AddMarkupContent(33, $"<h6 {ScopeAttribute}>Logged in as Admin!</h6>");
            }
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// Wraps each item in its own region so the inner sequence numbers 0 to 8 repeat across
        /// items without clashing with the caller's numbers.
        /// </summary>
        private static void AddNavItem(RenderTreeBuilder builder, int sequence, string href, string icon, string text, bool matchAll = false)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "nav-item px-3");
            builder.AddAttribute(2, ScopeAttribute);
            builder.OpenComponent<NavLink>(3);
            builder.AddComponentParameter(4, "class", "nav-link");
            builder.AddComponentParameter(5, "href", href);
            if (matchAll)
            {
                // Home points to the root, which every route starts with; exact matching keeps it
                // from being marked active on other pages.
                builder.AddComponentParameter(6, "Match", NavLinkMatch.All);
            }
            // Icon class and text go in as raw markup, not encoded.
            builder.AddComponentParameter(7, "ChildContent", (RenderFragment)(content =>
                content.AddMarkupContent(8, $"<span class=\"bi {icon}\" aria-hidden=\"true\" {ScopeAttribute}></span> {text}")));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Subscribing first means loading changes trigger a rerender from the start; the admin
        /// flag is copied only after the wait, so the footer shows whatever value it holds at that
        /// moment.
        /// </summary>
        protected override async void OnInitialized()
        {
            LoadingService.RegisterOnLoadingStateChanged(StateHasChanged); // Subscribe to loading state changes
            await Task.Delay(2000);
            showAdminMessage = SteamHandler.isClientAdmin;
            StateHasChanged();
        }



        private async Task ShowLoadingScreen()
        {
            // While this flag is set, clicks on Play do nothing.
            if (SteamHandler.blockingPlayButton)
                return;

            Navigation.NavigateTo("/", forceLoad: false);
            // LaunchSteamGame is synchronous, so the delegate just returns a completed task after
            // it.
            await LoadingService.ShowLoadingScreen(async () =>
            {
                SteamHandler.LaunchSteamGame(SteamHandler.AppID.ToString());
                await Task.CompletedTask;
            });
        }
    }
}
