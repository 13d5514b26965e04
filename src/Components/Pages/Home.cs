/*
 * Shows changelog entries fetched as JSON, with a loader until startup finishes, and turns errors
 * reported through SteamHandler events into dialogs that end the process. Initialization
 * subscribes three handlers, loads the changelog, awaits SteamHandler.InitializeSteam, waits one
 * second and only then clears isLoading, so no entry appears before that. Dispose removes the same
 * handlers.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using System.Diagnostics;
using System.Net.Http.Json;

namespace MxBikesLauncher.Components.Pages
{
    [Route("/")]
    public class Home : ComponentBase, IDisposable
    {
        [Inject]
        private IJSRuntime JSRuntime { get; set; }
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.AddMarkupContent(0, "<h3>Changelog</h3>\r\n\r\n<link rel=\"stylesheet\" href=\"css/HomeStyle.css\">\r\n<link rel=\"stylesheet\" href=\"css/LoaderStyle.css\">\r\n\r\n\r\n<script src=\"https://cdn.jsdelivr.net/npm/sweetalert2@11\"></script> \r\n<script src=\"https://cdn.jsdelivr.net/gh/fcmam5/nightly.js@v1.0/dist/nightly.min.js\"></script>\r\n\r\n");
            __builder.OpenElement(1, "div");
            __builder.AddAttribute(2, "class", "container");

            // While isLoading is true only the loader is drawn, even if entries already arrived;
            // once it is false, an empty list draws nothing inside the container.
            if (isLoading)
            {
                __builder.AddMarkupContent(3, "<div class=\"loader\"></div>");
            }
            else if (changelogEntries != null && changelogEntries.Count > 0)
            {
                // The same sequence numbers repeat for every entry; with no keys set, entries are
                // matched by position between renders.
                foreach (var entry in changelogEntries)
                {
                    __builder.OpenElement(4, "div");
                    __builder.AddAttribute(5, "class", "changelog-entry");
                    __builder.OpenElement(6, "h2");
                    __builder.AddContent(7, entry.Title);
                    __builder.CloseElement();
                    __builder.AddMarkupContent(8, "\r\n                    ");
                    __builder.OpenElement(9, "p");
                    // The cast to MarkupString inserts Content as HTML rather than escaped text,
                    // unlike Title and the date.
                    __builder.AddContent(10, (MarkupString)entry.Content);
                    __builder.CloseElement();
                    __builder.AddMarkupContent(11, "\r\n                    ");
                    __builder.OpenElement(12, "div");
                    __builder.AddAttribute(13, "class", "date");
                    __builder.AddContent(14, "Published at: ");
                    __builder.AddContent(15, entry.published_date);
                    __builder.CloseElement();
                    __builder.CloseElement();
                }
            }

            __builder.CloseElement(); // Schließt das äußere div
        }
        /// <summary>
        /// Starts true, so the render that happens at the first await in OnInitializedAsync shows
        /// the loader.
        /// </summary>
        private bool isLoading = true;



        private List<ChangelogEntry> changelogEntries = new List<ChangelogEntry>();

        // Klasse für die JSON-Daten
        private class ChangelogData
        {
            public List<ChangelogEntry> Logs { get; set; } = new List<ChangelogEntry>();
        }

        // Klasse für jeden Eintrag im Changelog
        private class ChangelogEntry
        {
            public string Title { get; set; } = string.Empty;
            public string Content { get; set; } = string.Empty;
            public string published_date { get; set; } = string.Empty;
        }

        /// <summary>
        /// The handlers are attached before any await, so events raised during InitializeSteam
        /// already reach this page.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            SteamHandler.OnLauncherError += LauncherError;
            SteamHandler.OnUpdateRequired += UpdateRequired;
            SteamHandler.OnErrorOccurred += OnError;
            await LoadChangelogAsync();
            await SteamHandler.InitializeSteam();

            // Keeps the loader up for one more second after InitializeSteam returns.
            await Task.Delay(1000);


            isLoading = false;
        }
        private bool isLoaded = false;

        /// <summary>
        /// Runs a second fetch after the first render. isLoaded limits it to once per component
        /// instance, and its result simply replaces the list.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender && !isLoaded)
            {
                isLoaded = true;
                await LoadChangelogAsync();
            }
        }

        private async Task LoadChangelogAsync()
        {
            try
            {
                // GetFromJsonAsync uses web defaults, so names match case-insensitively: a "logs"
                // array of objects with "title", "content" and "published_date". HTTP errors or
                // malformed JSON throw into the catch.
                ChangelogData data = await HttpClient.clientHttp.GetFromJsonAsync<ChangelogData>("https://cdn.example/MxBikesLauncher/changelog/changelog.json");
                // A JSON null body gives null, and the previous list stays in place.
                if (data != null)
                {
                    changelogEntries = data.Logs;
                    // Asks for a re-render once entries arrive, though the loader branch hides
                    // them while isLoading is true.
                    StateHasChanged();
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged; the list keeps its previous contents until a later
                // load succeeds.
                Console.WriteLine("Fehler beim Laden des Changelogs: " + ex.Message);
            }
        }



        /// <summary>
        /// async void so it matches the string event signature; the exit runs only after the
        /// awaited alert call returns.
        /// </summary>
        private async void OnError(string message)
        {
            await JSRuntime.InvokeVoidAsync("alert", message);
            Environment.Exit(0);
        }
        /// <summary>
        /// Opens a dark-themed SweetAlert2 dialog through the global Swal.fire, with the anonymous
        /// object serialized as its options, then exits once the call completes.
        /// </summary>
        private async void LauncherError(string message)
        {
            await JSRuntime.InvokeVoidAsync(
     "Swal.fire",
     new
     {
         title = "Launcher Error",
         text = message,
         icon = "error",
         background = "#121212",
         color = "#fff",
         confirmButtonColor = "#3085d6",
         confirmButtonText = "OK",
         customClass = new
         {
             popup = "swal2-popup-dark"
         }
     }
 );
            Environment.Exit(0);
        }
        private async void UpdateRequired(string message)
        {
            await JSRuntime.InvokeVoidAsync(
      "Swal.fire",
      new
      {
          title = "Launcher Error",
          text = message,
          icon = "error",
          background = "#121212",
          color = "#fff",
          confirmButtonColor = "#3085d6",
          confirmButtonText = "OK",
          customClass = new
          {
              popup = "swal2-popup-dark"
          }
      }
  );
            // Starts the updater executable from the application's base directory before exiting,
            // so it keeps running after this process ends.
            Process.Start(Path.Combine(AppContext.BaseDirectory, "LauncherUpdater.exe"));
            Environment.Exit(0);
        }

        /// <summary>
        /// The events are reached through the SteamHandler type rather than an instance, so without
        /// this removal they would keep calling into this disposed page.
        /// </summary>
        public void Dispose()
        {
            SteamHandler.OnLauncherError -= LauncherError;
            SteamHandler.OnUpdateRequired -= UpdateRequired;
            SteamHandler.OnErrorOccurred -= OnError;
        }
    }
}
