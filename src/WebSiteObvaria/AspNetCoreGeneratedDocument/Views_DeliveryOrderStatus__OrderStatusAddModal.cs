/*
 * Renders the body of a modal form for adding a delivery order status, with text inputs for name,
 * description and icon, a number input for optimal minutes, and three dropdowns. The static markup
 * is written first. An embedded script then runs on document ready and fills the dropdowns in a
 * fixed order, awaiting each step. The "previous state" list comes from a server endpoint whose
 * URL is resolved while the page renders. The "main" and "final" lists get fixed yes/no options.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using Microsoft.AspNetCore.Mvc;
    /// <summary>
    /// Each attribute pairs a SHA-256 hash with a view path, so the Razor host can tell whether
    /// that source view still matches this class.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"b0a9348f644386ab192dd55bf7aa3cfe95ec1f944196a6ec93277d4e7b6252a9", @"/Views/DeliveryOrderStatus/_OrderStatusAddModal.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"9cfd9d6a2f587c5fe964bdf54b0cc3c633ec8a6e47b88eb7537208dec9ec656e", @"/Views/_ViewImports.cshtml")]
    internal sealed class Views_DeliveryOrderStatus__OrderStatusAddModal : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        #line hidden
        #pragma warning restore 1998
        #nullable restore
        /// <summary>
        /// The view activator fills the RazorInject properties from dependency injection before
        /// ExecuteAsync runs; of these, only Url is read in this page.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; } = default!;
        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; } = default!;
        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; } = default!;
        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<dynamic> Html { get; private set; } = default!;
        #nullable disable
        /// <summary>
        /// Writes the output strictly top to bottom, so the inline script always follows the
        /// elements it looks up by id.
        /// </summary>
        public override async global::System.Threading.Tasks.Task ExecuteAsync()
        {
#nullable restore
#line 2 "/Views/DeliveryOrderStatus/_OrderStatusAddModal.cshtml"
  
    // With no layout, the response is only this fragment, ready to be placed inside a modal on
    // another page instead of being wrapped in a full page.
    Layout = null;

#line default
#line hidden
#nullable disable
            WriteLiteral(@"<div class=""col-xs-12"">
    <span id=""hdStatusId"" style=""display: none;"">0</span>
    <div class=""row"">
        <div");
            // This call has zero value parts, so it emits an empty class attribute (class="") on
            // the div; the numbers are source offsets used for attribute tracking.
            BeginWriteAttribute("class", " class=\"", 119, "\"", 127, 0);
            EndWriteAttribute();
            WriteLiteral(@">
            <div class=""col-lg-12"">
                <div class=""form-group"">
                    <div style=""display: flex; width: 100%; margin-bottom: 5px;"">
                        <label>Nombre</label>
                    </div>
                    <input id=""add-status-name"" type=""text"" placeholder=""Ingrese el nombre del estado"" maxlength=""255"" class=""form-control"" required />
                </div>
                <div class=""form-group"">
                    <div style=""display: flex; width: 100%; margin-bottom: 5px;"">
                        <label>Descripción</label>
                    </div>
                    <input id=""add-status-description"" type=""text"" placeholder=""Ingrese la descripción del estado"" maxlength=""255"" class=""form-control"" />
                </div>
                <div class=""form-group"">
                    <div style=""display: flex; width: 100%; margin-bottom: 5px;"">
                        <label>Estado principal</label>
                    </div>
            ");
            // The chosen-select-modal selects start empty; the script below fills them, and
            // data-placeholder supplies the text the widget shows before a choice is made.
            WriteLiteral(@"        <select class=""form-control chosen-select-modal"" id=""cmbAddMainOrderStatus"" name=""mainAddOrderStatus"" data-placeholder=""SELECCIONE""></select>
                </div>
                <div class=""form-group"">
                    <div style=""display: flex; width: 100%; margin-bottom: 5px;"">
                        <label>Icono</label>
                    </div>
                    <input id=""add-status-icon"" type=""text"" placeholder=""Ingrese el icono asociado al estado"" maxlength=""255"" class=""form-control"" />
                </div>
                <div class=""form-group"">
                    <div style=""display: flex; width: 100%; margin-bottom: 5px;"">
                        <label>Estado previo</label>
                    </div>
                    <select class=""form-control chosen-select-modal"" id=""cmbAddBeforeState"" name=""addBeforeState"" data-placeholder=""SELECCIONE""></select>
                </div>
                <div class=""form-group"">
                    <div style=""display: flex; ");
            // The min and max bounds hold the time input to 0–60 minutes only in the browser's own
            // validation; nothing here checks the value again.
            WriteLiteral(@"width: 100%; margin-bottom: 5px;"">
                        <label>Tiempo óptimo (minutos)</label>
                    </div>
                    <input id=""add-status-time"" type=""number"" placeholder=""Ingrese el tiempo óptimo"" min=""0"" max=""60"" class=""form-control"" />
                </div>
                <div class=""form-group"">
                    <div style=""display: flex; width: 100%; margin-bottom: 5px;"">
                        <label>Estado Final</label>
                    </div>
                    <select class=""form-control chosen-select-modal"" id=""cmbAddFinalOrderStatus"" name=""finalAddOrderStatus"" data-placeholder=""SELECCIONE""></select>
                </div>
            </div>
        </div>
    </div>
</div>

<script type=""text/javascript"">
    $(document).ready(function () {
        initAddModal();

        async function initAddModal() {
            await setOrderStatusList();
            await setOrderStatusMain();
            await setOrderStatusFinal();
        };

");
            // Expects the GET to resolve to an array of objects, each carrying iOrdenEstatus (used
            // as the option value) and vDescripcion (used as the label).
            WriteLiteral(@"        async function setOrderStatusList() {
            try {
                let status = await $.get(""");
#nullable restore
#line 57 "/Views/DeliveryOrderStatus/_OrderStatusAddModal.cshtml"
                          // Url.Action resolves the GetOrderStatus action on DeliveryOrderStatus
                          // at render time, and the result is written straight into the JavaScript
                          // string literal.
                          Write(Url.Action("GetOrderStatus", "DeliveryOrderStatus"));

#line default
#line hidden
#nullable disable
            // If the request fails, control jumps to the catch before the list is cleared, so the
            // select keeps its earlier contents. On success the options are rebuilt from scratch:
            // first a selected placeholder with value 0, then one option per status. For example,
            // [{iOrdenEstatus: 3, vDescripcion: "X"}] yields options 0 and 3. Triggering
            // chosen:updated makes the Chosen widget redraw from the new options.
            WriteLiteral(@""");
                $(""#cmbAddBeforeState"").html("""");

                $(""#cmbAddBeforeState"").append('<option value=' + '0' + ' selected = ' + 'selected' + ' >' + 'SELECCIONE' + '</option>');

                for (var i = 0; i < status.length; i++) {
                    $(""#cmbAddBeforeState"").append($('<option></option>').val(status[i].iOrdenEstatus).text(status[i].vDescripcion));
                }

                $(""#cmbAddBeforeState"").trigger(""chosen:updated"");

            } catch (error) {
                console.error(error);
                ShowNotificationError(""No se han podido cargar los estados disponibles."");
            }
        };

        async function setOrderStatusMain() {
            try {
                $(""#cmbAddMainOrderStatus"").html("""");
                $(""#cmbAddMainOrderStatus"").append('<option value=' + 1 + '>Sí</option>');
                $(""#cmbAddMainOrderStatus"").append('<option value=' + 0 + '>No</option>');

                $(""#cmbAddMainOrde");
            // The main and final lists get no placeholder, so the first option, "Sí" with value 1,
            // is the one selected by default. Clearing with html("") before appending keeps
            // repeated calls from duplicating the two options.
            WriteLiteral(@"rStatus"").trigger(""chosen:updated"");

            } catch (error) {
                console.error(error);
                ShowNotificationError(""No se han podido cargar las opciones principales."");
            }
        }

        async function setOrderStatusFinal() {
            try {
                $(""#cmbAddFinalOrderStatus"").html("""");
                $(""#cmbAddFinalOrderStatus"").append('<option value=' + 1 + '>Sí</option>');
                $(""#cmbAddFinalOrderStatus"").append('<option value=' + 0 + '>No</option>');

                $(""#cmbAddFinalOrderStatus"").trigger(""chosen:updated"");

            } catch (error) {
                console.error(error);
                ShowNotificationError(""No se han podido cargar las opciones finales."");
            }
        }
    });
</script>");
        }
        #pragma warning restore 1998
    }
}
#pragma warning restore 1591
