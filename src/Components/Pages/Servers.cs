/*
 * Fetches a server list as JSON when the page starts, shows a loader until the fetch and a
 * one-second pause have both finished, and then renders one table row per server. Each row has a
 * button that calls ToggleMods with that server's Id. ToggleMods writes the shared
 * expandedServerId, so at most one row at a time shows its mod list under the button.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Net.Http.Json;

namespace MxBikesLauncher.Components.Pages;

[Route("/servers")]
public partial class Servers : ComponentBase
{
    /// <summary>
    /// Root object that GetFromJsonAsync fills from the response body, with the servers array under
    /// Servers.
    /// </summary>
    public class ServerList
{
    public List<ServerInfo> Servers { get; set; } = new List<ServerInfo>();
}

public class ServerInfo
{
        public int Id { get; set; }
        public string Game { get; set; }
    public int Ping { get; set; }
    public int PlayerCount { get; set; }
    public int MaxPlayers { get; set; }
    /// <summary>
    /// Can stay null if the JSON has no mods entry, so the render loop falls back to an empty list.
    /// </summary>
    public List<string> Mods { get; set; }
}

    private bool isLoading = true;
    
    private List<ServerInfo> servers = new List<ServerInfo>();
    /// <summary>
    /// Id of the single server whose mods are shown; null means every row is collapsed.
    /// </summary>
    private int? expandedServerId = null;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<h3>Server List</h3>\r\n<link rel=\"stylesheet\" href=\"css/ServerlistStyle.css\">\r\n<link rel=\"stylesheet\" href=\"css/LoaderStyle.css\">");
        // Until OnInitializedAsync clears the flag, only the heading and loader are rendered, and
        // the return skips the whole table.
        if (isLoading)
        {
            builder.AddMarkupContent(1, "<div class=\"loader\"></div>");
            return;
        }

        builder.OpenElement(2, "table");
        builder.AddAttribute(3, "class", "table");
        builder.AddMarkupContent(4, "<thead><tr><th>Servername</th>\r\n<th>Ping</th>\r\n<th>Players</th>\r\n<th>Mods</th></tr></thead>\r\n");
        builder.OpenElement(5, "tbody");
        foreach (var server in servers)
        {
            builder.OpenElement(6, "tr");

            builder.OpenElement(7, "td");
            builder.AddContent(8, server.Game);
            builder.CloseElement();
            builder.AddMarkupContent(9, "\r\n");

            builder.OpenElement(10, "td");
            builder.AddContent(11, server.Ping);
            builder.AddContent(12, " ms");
            builder.CloseElement();
            builder.AddMarkupContent(13, "\r\n");

            builder.OpenElement(14, "td");
            builder.AddContent(15, server.PlayerCount);
            builder.AddContent(16, "/");
            builder.AddContent(17, server.MaxPlayers);
            builder.CloseElement();
            builder.AddMarkupContent(18, "\r\n");

            builder.OpenElement(19, "td");
            builder.OpenElement(20, "button");
            // The foreach variable is fresh on each iteration, so each lambda captures its own
            // server, and every button toggles its own row.
            builder.AddAttribute(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ToggleMods(server.Id)));
            // Minus marks the expanded row and plus marks a collapsed one.
            builder.AddContent(22, expandedServerId == server.Id ? "➖" : "➕");
            builder.AddMarkupContent(23, " Mods\r\n");
            builder.CloseElement();

            if (expandedServerId == server.Id)
            {
                builder.OpenElement(24, "ul");
                foreach (var mod in server.Mods ?? new List<string>())
                {
                    builder.OpenElement(25, "li");
                    builder.AddContent(26, mod);
                    builder.CloseElement();
                }
                builder.CloseElement();
            }

            // Closes the mods cell, then the row.
            builder.CloseElement();
            builder.CloseElement();
        }
        // Closes tbody, then table.
        builder.CloseElement();
        builder.CloseElement();
    }
    
    protected override async Task OnInitializedAsync()
    {
        // The delay runs after the load, so the loader stays up for the fetch time plus one
        // second. Blazor re-renders once this method completes.
        await LoadServers();
        await Task.Delay(1000);
        isLoading = false;
    }
    
    private async Task LoadServers()
    {
        try
        {
            // On an exception the message is only logged, and servers keeps its empty list, so the
            // table shows headers with no rows.
            var serverList = await HttpClient.clientHttp.GetFromJsonAsync<ServerList>("http://servers.example/Server/servers.json");
            if (serverList != null)
            {
                servers = serverList.Servers;
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine("Fehler beim Laden der Server: " + ex.Message);
        }
    }
    
    private void ToggleMods(int serverId)
    {
        // Example: with 3 expanded, toggling 3 gives null and collapses it; toggling 5 gives 5,
        // which also collapses 3.
        expandedServerId = expandedServerId == serverId ? null : serverId;
    }
}
