/*
 * Renders the whole host document: a head whose base href makes relative paths such as
 * css/ModsStyle.css resolve from the site root, and a body that holds Routes followed by the two
 * scripts the pages rely on.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace MxBikesLauncher.Components
{
    /// <summary>
    /// The host page. Routes runs interactively without prerendering, as in the MAUI web view.
    /// </summary>
    public class App : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<!DOCTYPE html>\r\n");
            builder.OpenElement(1, "html");
            builder.AddAttribute(2, "lang", "en");
            builder.AddMarkupContent(3, "<head><meta charset=\"utf-8\">\r\n<meta name=\"viewport\" content=\"width=device-width, initial-scale=1.0\">\r\n<base href=\"/\">\r\n<title>Launcher</title></head>\r\n");
            builder.OpenElement(4, "body");
            builder.OpenComponent<Routes>(5);
            builder.AddComponentRenderMode(new InteractiveServerRenderMode(prerender: false));
            builder.CloseComponent();
            // blazor.web.js starts the interactive server connection that Routes needs, and
            // sweetalert2 defines the Swal object that Mods calls through Swal.fire.
            builder.AddMarkupContent(6, "<script src=\"_framework/blazor.web.js\"></script>\r\n<script src=\"lib/sweetalert2.all.min.js\"></script>");
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
