/*
 * Renders a mod upload page by building its render tree by hand. After a one-second loader, it
 * shows an EditForm whose fields are bound to a ModUploadModel. The two file inputs have their own
 * handlers, which check the file extension and record the chosen file, its name, an error and a
 * base64 preview. The submit button is enabled only when IsFormValid passes, and a valid submit
 * runs HandleUpload. HandleUpload sets isUploading, steps a progress counter through timed delays,
 * then clears the model and every selection field. All of these methods share the component's
 * private fields and re-render through StateHasChanged.
 */
using Microsoft.JSInterop;

namespace MxBikesLauncher.Components.Pages
{
    using System.ComponentModel.DataAnnotations;
    using System.Linq.Expressions;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Forms;
    using Microsoft.AspNetCore.Components.Rendering;

    /// <summary>
    /// The component is served at the /uploadMod path.
    /// </summary>
    [Route("/uploadMod")]
    public class Upload : ComponentBase
    {
        /// <summary>
        /// The container is position relative so that the absolutely positioned disabled-overlay
        /// covers only the form, while progress-container is fixed to the bottom of the viewport.
        /// </summary>
        private const string PageStyles = "<style>\r\n    .upload-container {\r\n        max-width: 600px;\r\n        margin: 20px auto;\r\n        padding: 20px;\r\n        background-color: #2a2a2a;\r\n        border: 1px solid #444;\r\n        border-radius: 5px;\r\n        color: #e0e0e0;\r\n        position: relative;\r\n    }\r\n\r\n    .form-group {\r\n        margin-bottom: 15px;\r\n    }\r\n\r\n    .form-group label {\r\n        display: block;\r\n        margin-bottom: 5px;\r\n        color: #e0e0e0;\r\n    }\r\n\r\n    select, input[type=\"text\"], textarea {\r\n        width: 100%;\r\n        padding: 8px;\r\n        background-color: #3a3a3a;\r\n        border: 1px solid #555;\r\n        border-radius: 4px;\r\n        color: #e0e0e0;\r\n    }\r\n\r\n    select {\r\n        background-color: #3a3a3a;\r\n    }\r\n\r\n    .file-info {\r\n        color: #a0a0a0;\r\n        font-size: 0.9em;\r\n        margin-top: 5px;\r\n    }\r\n\r\n    .error {\r\n        color: #ff5555;\r\n        font-size: 0.9em;\r\n    }\r\n\r\n    button {\r\n        background-color: #1e90ff;\r\n        color: #ffffff;\r\n        padding: 10px 20px;\r\n        border: none;\r\n        border-radius: 4px;\r\n        cursor: pointer;\r\n    }\r\n\r\n    button:disabled {\r\n        background-color: #555;\r\n        cursor: not-allowed;\r\n    }\r\n\r\n    button:hover:not(:disabled) {\r\n        background-color: #4682b4;\r\n    }\r\n\r\n    .preview-image {\r\n        max-width: 200px;\r\n        margin-top: 10px;\r\n        border: 1px solid #444;\r\n    }\r\n\r\n    select option {\r\n        background-color: #3a3a3a;\r\n        color: #e0e0e0;\r\n    }\r\n\r\n    .validation-errors {\r\n        color: #ff5555;\r\n    }\r\n\r\n    .disabled-overlay {\r\n        position: absolute;\r\n        top: 0;\r\n        left: 0;\r\n        width: 100%;\r\n        height: 100%;\r\n        background-color: rgba(0, 0, 0, 0.5);\r\n        z-index: 10;\r\n        pointer-events: auto;\r\n    }\r\n\r\n    .progress-container {\r\n        position: fixed;\r\n        bottom: 0;\r\n        left: 0;\r\n        width: 100%;\r\n        background-color: #1a1a1a;\r\n        padding: 5px 0;\r\n        z-index: 20;\r\n    }\r\n\r\n    .progress-bar {\r\n        width: 0%;\r\n        height: 10px;\r\n        background-color: #1e90ff;\r\n        transition: width 0.1s linear;\r\n        border-radius: 5px;\r\n    }\r\n</style>";

        /// <summary>
        /// Set by the framework's injection before initialization; the null! initializer only
        /// silences the nullable warning.
        /// </summary>
        [Inject] private IJSRuntime JSRuntime { get; set; } = null!;
        /// <summary>
        /// Starts true so the first render, which happens before OnInitializedAsync's delay
        /// finishes, shows only the heading, styles and loader.
        /// </summary>
        private bool isLoading = true;

        /// <summary>
        /// While true, every input and the submit button are disabled, the overlay covers the form
        /// and the progress bar is drawn.
        /// </summary>
        private bool isUploading;
        /// <summary>
        /// Used directly as a CSS width percentage in BuildRenderTree.
        /// </summary>
        private int uploadProgress; // 0-100
        /// <summary>
        /// IsFormValid checks these file references, not the names, so a rejected file must clear
        /// both.
        /// </summary>
        private IBrowserFile? selectedModFile;
        private IBrowserFile? selectedPreviewFile;
        private string? selectedModFileName;
        private string? selectedPreviewFileName;
        /// <summary>
        /// Null and empty string both mean no error, because rendering tests them with
        /// IsNullOrEmpty.
        /// </summary>
        private string? modErrorMessage;
        private string? previewErrorMessage;
        /// <summary>
        /// Holds a data URL built from the preview file's bytes, or null when there is no usable
        /// preview.
        /// </summary>
        private string? previewImageUrl;
        /// <summary>
        /// Replaced with a fresh instance after an upload, which hands the EditForm a new Model and
        /// empties the bound inputs.
        /// </summary>
        private ModUploadModel modModel = new();

        /// <summary>
        /// Sequence numbers are fixed constants per source position so the renderer's diff can
        /// match frames between renders; the loader branch returns before any of the form is built.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h3>Upload a Mod</h3>\r\n\r\n<link rel=\"stylesheet\" href=\"css/LoaderStyle.css\">\r\n");
            builder.AddMarkupContent(1, PageStyles);

            if (isLoading)
            {
                builder.AddMarkupContent(2, "<div class=\"loader\"></div>");
                return;
            }

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "upload-container");
            builder.OpenComponent<EditForm>(5);
            builder.AddAttribute(6, "Model", modModel);
            // The form raises OnValidSubmit only after the data-annotation rules on ModUploadModel
            // pass.
            builder.AddAttribute(7, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleUpload));
            // The EditContext argument is ignored; the lambda just hands back BuildFormContent as
            // the form's child fragment.
            builder.AddAttribute(8, "ChildContent", (RenderFragment<EditContext>)(context => BuildFormContent));
            builder.CloseComponent();
            builder.CloseElement();

            // Drawn outside the upload container, so the fixed progress bar appears only while an
            // upload is running.
            if (isUploading)
            {
                builder.OpenElement(9, "div");
                builder.AddAttribute(10, "class", "progress-container");
                builder.OpenElement(11, "div");
                builder.AddAttribute(12, "class", "progress-bar");
                // After the third step of SimulateUploadProgress this is "width: 40%".
                builder.AddAttribute(13, "style", $"width: {uploadProgress}%");
                builder.CloseElement();
                builder.CloseElement();
            }
        }

        /// <summary>
        /// Each form group uses its own block of ten sequence numbers. The helper calls consume
        /// several numbers each, so the numbers after a helper call skip ahead, and any new
        /// attribute must avoid the ones already taken.
        /// </summary>
        private void BuildFormContent(RenderTreeBuilder builder)
        {
            // Enables the Required attributes of ModUploadModel for this form, and
            // ValidationSummary lists their messages.
            builder.OpenComponent<DataAnnotationsValidator>(0);
            builder.CloseComponent();
            builder.AddMarkupContent(1, "\r\n                ");
            builder.OpenComponent<ValidationSummary>(2);
            builder.CloseComponent();
            builder.AddMarkupContent(3, "\r\n\r\n                ");

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "form-group");
            builder.AddMarkupContent(12, "<label for=\"title\">Title *</label>\r\n                    ");
            builder.OpenComponent<InputText>(13);
            builder.AddAttribute(14, "id", "title");
            builder.AddAttribute(15, "disabled", isUploading);
            // Takes sequence numbers 16, 17 and 18, so the next frame uses 19.
            AddBoundValue(builder, 16, modModel.Title, value => modModel.Title = value, () => modModel.Title);
            builder.CloseComponent();
            builder.AddMarkupContent(19, "\r\n                    ");
            // Takes 20 and 21.
            AddValidationMessage(builder, 20, () => modModel.Title);
            builder.CloseElement();
            builder.AddMarkupContent(22, "\r\n\r\n                ");

            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "class", "form-group");
            builder.AddMarkupContent(32, "<label for=\"category\">Category *</label>\r\n                    ");
            builder.OpenComponent<InputSelect<string>>(33);
            builder.AddAttribute(34, "id", "category");
            builder.AddAttribute(35, "disabled", isUploading);
            // Takes 36 to 38; the option list follows at 39.
            AddBoundValue(builder, 36, modModel.Category, value => modModel.Category = value, () => modModel.Category);
            builder.AddAttribute(39, "ChildContent", (RenderFragment)BuildCategoryOptions);
            builder.CloseComponent();
            builder.AddMarkupContent(40, "\r\n                    ");
            AddValidationMessage(builder, 41, () => modModel.Category);
            builder.CloseElement();
            builder.AddMarkupContent(43, "\r\n\r\n                ");

            builder.OpenElement(50, "div");
            builder.AddAttribute(51, "class", "form-group");
            builder.AddMarkupContent(52, "<label for=\"modFile\">Mod File (.pkz) *</label>\r\n                    ");
            builder.OpenComponent<InputFile>(53);
            builder.AddAttribute(54, "id", "modFile");
            // This input has no accept filter, so the .pkz rule is enforced only in
            // HandleModFileSelection.
            builder.AddAttribute(55, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, HandleModFileSelection));
            builder.AddAttribute(56, "disabled", isUploading);
            builder.CloseComponent();
            // The name appears only after the file passed the extension check, since the handler
            // nulls it otherwise.
            if (!string.IsNullOrEmpty(selectedModFileName))
            {
                builder.OpenElement(57, "div");
                builder.AddAttribute(58, "class", "file-info");
                builder.AddContent(59, "Selected mod: ");
                builder.AddContent(60, selectedModFileName);
                builder.CloseElement();
            }
            builder.AddMarkupContent(61, "<div class=\"file-info\">\r\n                        Accepted format: .pkz only\r\n                        <br>\r\n                        Not accepted: .zip, .rar, .exe, .dll, .txt, .jpg, .png, etc.\r\n                    </div>");
            if (!string.IsNullOrEmpty(modErrorMessage))
            {
                builder.OpenElement(62, "div");
                builder.AddAttribute(63, "class", "error");
                builder.AddContent(64, modErrorMessage);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.AddMarkupContent(65, "\r\n\r\n                ");

            builder.OpenElement(70, "div");
            builder.AddAttribute(71, "class", "form-group");
            builder.AddMarkupContent(72, "<label for=\"previewFile\">Preview Image *</label>\r\n                    ");
            builder.OpenComponent<InputFile>(73);
            builder.AddAttribute(74, "id", "previewFile");
            builder.AddAttribute(75, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, HandlePreviewFileSelection));
            // The accept list only narrows the browser's file picker; HandlePreviewFileSelection
            // still checks the extension itself.
            builder.AddAttribute(76, "accept", ".jpg,.jpeg,.png");
            builder.AddAttribute(77, "disabled", isUploading);
            builder.CloseComponent();
            if (!string.IsNullOrEmpty(selectedPreviewFileName))
            {
                builder.OpenElement(78, "div");
                builder.AddAttribute(79, "class", "file-info");
                builder.AddContent(80, "Selected preview: ");
                builder.AddContent(81, selectedPreviewFileName);
                builder.CloseElement();
                // The image is shown only when the bytes were read and encoded without an
                // exception.
                if (previewImageUrl != null)
                {
                    builder.OpenElement(82, "img");
                    builder.AddAttribute(83, "src", previewImageUrl);
                    builder.AddAttribute(84, "class", "preview-image");
                    builder.AddAttribute(85, "alt", "Preview");
                    builder.CloseElement();
                }
            }
            builder.AddMarkupContent(86, "<div class=\"file-info\">Accepted formats: .jpg, .jpeg, .png</div>");
            if (!string.IsNullOrEmpty(previewErrorMessage))
            {
                builder.OpenElement(87, "div");
                builder.AddAttribute(88, "class", "error");
                builder.AddContent(89, previewErrorMessage);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.AddMarkupContent(90, "\r\n\r\n                ");

            builder.OpenElement(100, "div");
            builder.AddAttribute(101, "class", "form-group");
            builder.AddMarkupContent(102, "<label for=\"description\">Description *</label>\r\n                    ");
            builder.OpenComponent<InputTextArea>(103);
            builder.AddAttribute(104, "id", "description");
            builder.AddAttribute(105, "rows", "5");
            builder.AddAttribute(106, "disabled", isUploading);
            // Takes 107 to 109, so the following markup is 110.
            AddBoundValue(builder, 107, modModel.Description, value => modModel.Description = value, () => modModel.Description);
            builder.CloseComponent();
            builder.AddMarkupContent(110, "\r\n                    ");
            AddValidationMessage(builder, 111, () => modModel.Description);
            builder.CloseElement();
            builder.AddMarkupContent(113, "\r\n\r\n                ");

            builder.OpenElement(120, "button");
            builder.AddAttribute(121, "type", "submit");
            // Evaluated on each render, so the button's state follows every re-render caused by
            // typing, file selection or upload progress.
            builder.AddAttribute(122, "disabled", !IsFormValid() || isUploading);
            builder.AddContent(123, "Upload Mod");
            builder.CloseElement();

            if (isUploading)
            {
                // Rendered inside the positioned container, so it blocks clicks on the form during
                // an upload.
                builder.AddMarkupContent(124, "<div class=\"disabled-overlay\"></div>");
            }
        }

        /// <summary>
        /// The first option has an empty value, which binds Category to an empty string, and
        /// Required rejects that.
        /// </summary>
        private static void BuildCategoryOptions(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<option value>Select a category...</option>\r\n                        ");
            builder.AddMarkupContent(1, "<optgroup label=\"Tracks\"><option value=\"motocross\">Motocross</option>\r\n                            <option value=\"supermoto\">Supermoto</option>\r\n                            <option value=\"enduro\">Enduro</option></optgroup>\r\n                        ");
            builder.AddMarkupContent(2, "<optgroup label=\"Other\"><option value=\"ui\">UI</option>\r\n                            <option value=\"tools\">Tools</option></optgroup>\r\n                        ");
            builder.AddMarkupContent(3, "<optgroup label=\"Bikes\"><option value=\"newbikes\">New Bikes</option>\r\n                            <option value=\"liveries\">Liveries</option></optgroup>");
        }

        /// <summary>
        /// Reproduces a two-way binding. Value supplies the current text, and ValueChanged runs
        /// setValue and re-renders this component. ValueExpression names the model field so the
        /// validator can link messages to it. It uses sequence, sequence + 1 and sequence + 2.
        /// </summary>
        private void AddBoundValue(RenderTreeBuilder builder, int sequence, string value, Action<string> setValue, Expression<Func<string>> valueExpression)
        {
            builder.AddAttribute(sequence, "Value", value);
            builder.AddAttribute(sequence + 1, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
            builder.AddAttribute(sequence + 2, "ValueExpression", valueExpression);
        }

        /// <summary>
        /// Uses sequence and sequence + 1; the For expression must point at the same property as
        /// the input's ValueExpression for its messages to appear there.
        /// </summary>
        private static void AddValidationMessage(RenderTreeBuilder builder, int sequence, Expression<Func<string>> field)
        {
            builder.OpenComponent<ValidationMessage<string>>(sequence);
            builder.AddAttribute(sequence + 1, "For", field);
            builder.CloseComponent();
        }

        /// <summary>
        /// When the delay completes, the framework renders again and the form replaces the loader.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await Task.Delay(1000);
            isLoading = false;
        }

        /// <summary>
        /// Takes the single file from the event. Matching ignores case, so "Track.PKZ" is accepted
        /// and "track.pkz.zip" is rejected, which clears the selection and sets the error.
        /// </summary>
        private async Task HandleModFileSelection(InputFileChangeEventArgs e)
        {
            selectedModFile = e.File;
            selectedModFileName = selectedModFile.Name;
            modErrorMessage = string.Empty;


            // A name that fails the check leaves no file stored, so IsFormValid keeps the submit
            // button disabled.
            if (!selectedModFileName.EndsWith(".pkz", StringComparison.OrdinalIgnoreCase))
            {
                modErrorMessage = "Only .pkz files are accepted!";
                selectedModFile = null;
                selectedModFileName = null;
            }

            StateHasChanged();
        }

        /// <summary>
        /// Checks the extension the same way as the mod handler, then reads the whole image into
        /// memory to build an inline preview.
        /// </summary>
        private async Task HandlePreviewFileSelection(InputFileChangeEventArgs e)
        {
            selectedPreviewFile = e.File;
            selectedPreviewFileName = selectedPreviewFile.Name;
            previewErrorMessage = string.Empty;

            // For example "shot.JPEG" matches ".jpeg", while "shot.gif" matches none of the three.
            if (!new[] {".jpg", ".jpeg", ".png"}.Any(ext =>
                    selectedPreviewFileName.EndsWith(ext, StringComparison.OrdinalIgnoreCase)))
            {
                previewErrorMessage = "Only .jpg, .jpeg, and .png files are accepted!";
                selectedPreviewFile = null;
                selectedPreviewFileName = null;
                previewImageUrl = null;
            }
            else
            {
                try
                {
                    // The buffer is sized from the reported file size.
                    var buffer = new byte[selectedPreviewFile.Size];
                    // With a 512000-byte limit, a larger file makes opening or reading throw, and
                    // that lands in the catch below.
                    await using var stream = selectedPreviewFile.OpenReadStream(512000);
                    // Fills the whole buffer, and throws if the stream ends before Size bytes
                    // arrive.
                    await stream.ReadExactlyAsync(buffer);
                    previewImageUrl = $"data:image/png;base64,{Convert.ToBase64String(buffer)}";
                }
                catch (Exception)
                {
                    // Only the preview URL is cleared here; the selected file and its name stay
                    // set.
                    previewErrorMessage = "Error loading preview image";
                    previewImageUrl = null;
                }
            }

            StateHasChanged();
        }

        /// <summary>
        /// Requires the same three text fields as ModUploadModel plus both files. A value made only
        /// of spaces passes IsNullOrEmpty.
        /// </summary>
        private bool IsFormValid()
        {
            return !string.IsNullOrEmpty(modModel.Title) &&
                   !string.IsNullOrEmpty(modModel.Category) &&
                   !string.IsNullOrEmpty(modModel.Description) &&
                   selectedModFile != null &&
                   selectedPreviewFile != null;
        }

        /// <summary>
        /// Checks IsFormValid again because OnValidSubmit only validates the model's text fields,
        /// not the file selections.
        /// </summary>
        private async Task HandleUpload()
        {
            if (IsFormValid())
            {
                try
                {
                    isUploading = true;
                    uploadProgress = 0;
                    // Renders once so the inputs are disabled and the bar appears before the first
                    // delay.
                    StateHasChanged();

                    await SimulateUploadProgress();

                    // Resetear el formulario después de la carga
                    modModel = new ModUploadModel();
                    selectedModFile = null;
                    selectedModFileName = null;
                    selectedPreviewFile = null;
                    selectedPreviewFileName = null;
                    previewImageUrl = null;
                    modErrorMessage = null;
                    previewErrorMessage = null;
                }
                finally
                {
                    // Runs even if the progress steps throw, so the form is never left locked; the
                    // field reset above happens only on success.
                    isUploading = false;
                    uploadProgress = 0;
                    StateHasChanged();
                }
            }
        }

        /// <summary>
        /// The loop runs for i from 0 to 5, so with integer math the bar shows 0, 20, 40, 60, 80
        /// and 100 percent. Each value is held for 400 ms, about 2.4 seconds in all, including a
        /// pause at 100.
        /// </summary>
        private async Task SimulateUploadProgress()
        {
            int totalSteps = 5;
            int delayMs = 400;

            for (int i = 0; i <= totalSteps; i++)
            {
                uploadProgress = i * 100 / totalSteps;
                StateHasChanged();
                await Task.Delay(delayMs);
            }
        }

        /// <summary>
        /// Each property starts as an empty string, so its Required rule fails until the user
        /// enters text. Its messages appear in the ValidationSummary and next to the matching
        /// field.
        /// </summary>
        private class ModUploadModel
        {
            [Required(ErrorMessage = "Title is required")]
            public string Title { get; set; } = string.Empty;

            [Required(ErrorMessage = "Category is required")]
            public string Category { get; set; } = string.Empty;

            [Required(ErrorMessage = "Description is required")]
            public string Description { get; set; } = string.Empty;
        }
    }
}
