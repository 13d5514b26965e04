/*
 * Frames every routed page with a sidebar holding NavMenu and a main area holding the page body.
 * While mounted, it turns each SteamHandler.OnSteamError message into a browser alert.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace MxBikesLauncher.Components.Layout
{
    public class MainLayout : LayoutComponentBase, IDisposable
    {
        [Inject]
        private IJSRuntime JSRuntime { get; set; } = null!;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "page");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "sidebar");
            builder.OpenComponent<NavMenu>(4);
            builder.CloseComponent();
            builder.CloseElement();
            builder.OpenElement(5, "main");
            builder.AddContent(6, Body);
            builder.CloseElement();
            builder.CloseElement();
        }

        protected override void OnInitialized()
        {
            // OnSteamError is static, so the handler stays attached, and the layout stays
            // referenced, until Dispose removes it.
            SteamHandler.OnSteamError += SteamError;
        }

        /// <summary>
        /// Shows game start errors, as Home does for start-up errors, but keeps the launcher open.
        /// </summary>
        private async void SteamError(string message)
        {
            // InvokeAsync runs the JS call on this component's dispatcher, whatever thread raised
            // the event.
            await InvokeAsync(() => JSRuntime.InvokeVoidAsync("alert", message).AsTask());
        }

        public void Dispose()
        {
            SteamHandler.OnSteamError -= SteamError;
        }
    }
}
