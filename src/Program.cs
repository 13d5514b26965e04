/*
 * Hosts App with interactive server rendering and static files, with one LoadingService shared by
 * the whole process.
 */
using MxBikesLauncher.Components;

var builder = WebApplication.CreateBuilder(args);

builder.Services.AddRazorComponents().AddInteractiveServerComponents();
builder.Services.AddSingleton<LoadingService>();
builder.WebHost.UseStaticWebAssets();

var app = builder.Build();

app.UseStaticFiles();
app.UseAntiforgery();
app.MapRazorComponents<App>().AddInteractiveServerRenderMode();

app.Run();
