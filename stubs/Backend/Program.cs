// Stand-in for the launcher's backend and its file hosts (updates, changelog, server list).
// Serves what the launcher asks for from the data files in data/ and wwwroot/ under its content
// root; users and bug reports it receives are written to its working folder.
using System.Text.Json;
using System.Text.Json.Nodes;

var builder = WebApplication.CreateBuilder(args);
var app = builder.Build();

string dataDir = Path.Combine(app.Environment.ContentRootPath, "data");
string usersFile = Path.GetFullPath("users.json");
string bugReportsFile = Path.GetFullPath("bugreports.jsonl");
var fileLock = new object();

T Read<T>(string path) where T : new() =>
    File.Exists(path) ? JsonSerializer.Deserialize<T>(File.ReadAllText(path)) ?? new T() : new T();

// Relative URLs in the data point at files served here.
string Absolute(HttpRequest request, string url) =>
    Uri.IsWellFormedUriString(url, UriKind.Absolute) ? url : $"{request.Scheme}://{request.Host}/{url}";

app.UseStaticFiles(new StaticFileOptions { ServeUnknownFileTypes = true });

app.MapPost("Launcher/user/authorize", (JsonObject user) =>
{
    string? steamId = user["SteamId"]?.ToString();
    if (string.IsNullOrEmpty(steamId)) return Results.BadRequest();
    lock (fileLock)
    {
        var users = Read<Dictionary<string, string>>(usersFile);
        users[steamId] = user["Username"]?.ToString() ?? "";
        File.WriteAllText(usersFile, JsonSerializer.Serialize(users));
    }
    return Results.Ok();
});

app.MapGet("Steam/getSteamAvatar", (string steamID, HttpRequest request) =>
    Read<Dictionary<string, string>>(usersFile).ContainsKey(steamID)
        ? Results.Text(Absolute(request, "avatars/avatar.svg"))
        : Results.NotFound());

app.MapGet("Launcher/isClientAdmin", (string steamID) =>
    Read<List<string>>(Path.Combine(dataDir, "admins.json")).Contains(steamID) ? "True" : "False");

app.MapPost("Launcher/bugReport/", (JsonObject report) =>
{
    if (string.IsNullOrEmpty(report["Content"]?.ToString())) return Results.BadRequest();
    lock (fileLock) File.AppendAllText(bugReportsFile, report.ToJsonString() + Environment.NewLine);
    return Results.Ok();
});

app.MapGet("Launcher/api/GetModRating", (int ModId) =>
{
    var votes = Read<Dictionary<int, List<int>>>(Path.Combine(dataDir, "votes.json")).GetValueOrDefault(ModId) ?? [];
    return new { ModId, RatingCount = votes.Count, Rating = votes.Count == 0 ? 0 : votes.Average() };
});

app.MapGet("Launcher/api/GetMods", (HttpRequest request) =>
{
    var mods = JsonNode.Parse(File.ReadAllText(Path.Combine(dataDir, "mods.json")))!.AsArray();
    foreach (var mod in mods)
    {
        mod!["ImageUrl"] = Absolute(request, mod["ImageUrl"]!.ToString());
        foreach (var file in mod["Files"]!.AsArray())
            file!["Url"] = Absolute(request, file["Url"]!.ToString());
    }
    return new JsonObject { ["Mods"] = mods };
});

app.Run();
