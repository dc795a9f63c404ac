/*
 * Renders DeliveryOrderStatus records as a table in which every cell span and action button gets
 * an id ending in the row's IOrdenEstatus, so script can reach any cell of a status by id. Below
 * the table come two Bootstrap modals, each wrapped in a post form whose native submit is
 * cancelled. A script then turns the table into a DataTable and sends create, update and delete
 * requests with $.post. After a successful save the modal is hidden and, once it has closed, the
 * list is requested again and injected into the page. The two forms reuse the same tag helper
 * fields in turn.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    #line default
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
#nullable restore
#line 1 "C:\Users\dev\Source\Repos\WebSiteObvaria\WebSiteObvaria\Views\_ViewImports.cshtml"
using System;

#line default
#line hidden
#nullable disable
#nullable restore
#line 2 "C:\Users\dev\Source\Repos\WebSiteObvaria\WebSiteObvaria\Views\_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
#nullable restore
#line 3 "C:\Users\dev\Source\Repos\WebSiteObvaria\WebSiteObvaria\Views\_ViewImports.cshtml"
using System.Collections.Generic;

#line default
#line hidden
#nullable disable
#nullable restore
#line 4 "C:\Users\dev\Source\Repos\WebSiteObvaria\WebSiteObvaria\Views\_ViewImports.cshtml"
using System.Linq;

#line default
#line hidden
#nullable disable
#nullable restore
#line 5 "C:\Users\dev\Source\Repos\WebSiteObvaria\WebSiteObvaria\Views\_ViewImports.cshtml"
using System.Threading.Tasks;

#line default
#line hidden
#nullable disable
#nullable restore
#line 6 "C:\Users\dev\Source\Repos\WebSiteObvaria\WebSiteObvaria\Views\_ViewImports.cshtml"
using System.Data;

#line default
#line hidden
#nullable disable
#nullable restore
#line 7 "C:\Users\dev\Source\Repos\WebSiteObvaria\WebSiteObvaria\Views\_ViewImports.cshtml"
using System.Data.SqlClient;

#line default
#line hidden
#nullable disable
#nullable restore
#line 8 "C:\Users\dev\Source\Repos\WebSiteObvaria\WebSiteObvaria\Views\_ViewImports.cshtml"
using Microsoft.AspNetCore.Mvc.Razor;

#line default
#line hidden
#nullable disable
#nullable restore
#line 9 "C:\Users\dev\Source\Repos\WebSiteObvaria\WebSiteObvaria\Views\_ViewImports.cshtml"
using Microsoft.AspNetCore.Mvc.Rendering;

#line default
#line hidden
#nullable disable
#nullable restore
#line 10 "C:\Users\dev\Source\Repos\WebSiteObvaria\WebSiteObvaria\Views\_ViewImports.cshtml"
using Microsoft.AspNetCore.Mvc.ViewFeatures;

#line default
#line hidden
#nullable disable
#nullable restore
#line 11 "C:\Users\dev\Source\Repos\WebSiteObvaria\WebSiteObvaria\Views\_ViewImports.cshtml"
using Obvaria.Core.FrameWork.Models;

#line default
#line hidden
#nullable disable
#nullable restore
#line 12 "C:\Users\dev\Source\Repos\WebSiteObvaria\WebSiteObvaria\Views\_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
    // Checksums of the view and _ViewImports sources let the runtime detect whether this page
    // class still matches them.
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"0a0ac332f7a9de1c00dd4d8ca3a03c9c806035ae561748b8d07fca50db65fa01", @"/Views/DeliveryOrderStatus/_OrderStatusDataTable.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"9cfd9d6a2f587c5fe964bdf54b0cc3c633ec8a6e47b88eb7537208dec9ec656e", @"/Views/_ViewImports.cshtml")]
    #nullable restore
    internal sealed class Views_DeliveryOrderStatus__OrderStatusDataTable : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<IEnumerable<DeliveryOrderStatus>>
    #nullable disable
    {
        /// <summary>
        /// Attribute objects are immutable, so they are static and shared by every render. _0 and
        /// _3 give the two forms their ids, _1 is the post method bound to the form tag helper, and
        /// _2 is added to both forms.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("id", new global::Microsoft.AspNetCore.Html.HtmlString("form-new-message"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("method", "post", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        /// <summary>
        /// onSubmit returning false stops the browser's own form submission. Pressing Save
        /// therefore only runs the click handlers in the script below, which post by AJAX and keep
        /// the page loaded.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_2 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("onSubmit", new global::Microsoft.AspNetCore.Html.HtmlString("return false;"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_3 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("id", new global::Microsoft.AspNetCore.Html.HtmlString("form-edit-message"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        /// <summary>
        /// Holds the context of the tag helper element being rendered. Begin replaces it and End
        /// restores the enclosing one, so every Begin must be paired with an End.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        /// <summary>
        /// A single runner per page instance runs the tag helpers attached to each context.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        private string __tagHelperStringValueBuffer;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        /// <summary>
        /// Created on first use and then kept. It is built with the page's writing-scope callbacks,
        /// so a form's child content is captured into a buffer instead of going to the main output.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __tagHelperScopeManager
        {
            get
            {
                if (__backed__tagHelperScopeManager == null)
                {
                    __backed__tagHelperScopeManager = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager(StartTagHelperWritingScope, EndTagHelperWritingScope);
                }
                return __backed__tagHelperScopeManager;
            }
        }
        /// <summary>
        /// Each form assigns a fresh FormTagHelper and RenderAtEndOfFormTagHelper to these fields,
        /// so the fields refer to whichever form was rendered last.
        /// </summary>
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.FormTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper;
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.RenderAtEndOfFormTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_RenderAtEndOfFormTagHelper;
        #pragma warning disable 1998
        /// <summary>
        /// Writes the table, then each modal form through the tag helper sequence, then the script.
        /// The only awaits come from running the two forms' tag helpers and filling their content.
        /// </summary>
        public override async Task ExecuteAsync()
        {
#nullable restore
#line 1 "C:\Users\dev\Source\Repos\WebSiteObvaria\WebSiteObvaria\Views\DeliveryOrderStatus\_OrderStatusDataTable.cshtml"
  
    var vJson = Json.Serialize(Model);

#line default
#line hidden
#nullable disable
            // The nine header columns match, in the same order, the nine cells written for each
            // status.
            WriteLiteral("<div id=\"table-box\" class=\"table-responsive\">\r\n    <table id=\"status-list-table\" class=\"table table-hover dataTables-deliverystatus\">\r\n        <thead>\r\n            <tr>\r\n                <th>Orden</th>\r\n                <th>Nombre</th>\r\n                <th>Descripción</th>\r\n                <th>Principal</th>\r\n                <th>Icono</th>\r\n                <th>Estado anterior</th>\r\n                <th>Tiempo óptimo (minutos)</th>\r\n                <th>Finalizado</th>\r\n                <th>Acciones</th>\r\n            </tr>\r\n        </thead>\r\n        <tbody>\r\n");
#nullable restore
#line 29 "C:\Users\dev\Source\Repos\WebSiteObvaria\WebSiteObvaria\Views\DeliveryOrderStatus\_OrderStatusDataTable.cshtml"
             // With no statuses the loop is skipped and the tbody stays empty.
             if (Model.Any())
            {
                foreach (var item in Model)
                {

#line default
#line hidden
#nullable disable
            WriteLiteral("                    <tr");
            // Each attribute is built from parts, and the last argument counts them. Here the
            // parts are the literal status-row- and the id, so IOrdenEstatus 7 yields
            // id="status-row-7".
            BeginWriteAttribute("id", " id=\"", 820, "\"", 858, 2);
            WriteAttributeValue("", 825, "status-row-", 825, 11, true);
#nullable restore
#line 34 "C:\Users\dev\Source\Repos\WebSiteObvaria\WebSiteObvaria\Views\DeliveryOrderStatus\_OrderStatusDataTable.cshtml"
WriteAttributeValue("", 836, item.IOrdenEstatus, 836, 22, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(">\r\n                        <td class=\"cell-status-order\">\r\n                            <span");
            // The order span gets status-order-{id} as both its id and its class, and its text is
            // IOrden. saveEditMessage later reads that text back by this id to send the current
            // position with an update.
            BeginWriteAttribute("id", " id=\"", 951, "\"", 991, 2);
            WriteAttributeValue("", 956, "status-order-", 956, 13, true);
#nullable restore
#line 36 "C:\Users\dev\Source\Repos\WebSiteObvaria\WebSiteObvaria\Views\DeliveryOrderStatus\_OrderStatusDataTable.cshtml"
WriteAttributeValue("", 969, item.IOrdenEstatus, 969, 22, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            BeginWriteAttribute("class", " class=\"", 992, "\"", 1035, 2);
            WriteAttributeValue("", 1000, "status-order-", 1000, 13, true);
#nullable restore
#line 36 "C:\Users\dev\Source\Repos\WebSiteObvaria\WebSiteObvaria\Views\DeliveryOrderStatus\_OrderStatusDataTable.cshtml"
WriteAttributeValue("", 1013, item.IOrdenEstatus, 1013, 22, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(">");
#nullable restore
#line 36 "C:\Users\dev\Source\Repos\WebSiteObvaria\WebSiteObvaria\Views\DeliveryOrderStatus\_OrderStatusDataTable.cshtml"
                                                                                                              Write(item.IOrden);

#line default
#line hidden
#nullable disable
            WriteLiteral("</span>\r\n                        </td>\r\n                        <td class=\"cell-status-name\">\r\n                            <span");
            BeginWriteAttribute("id", " id=\"", 1180, "\"", 1219, 2);
            WriteAttributeValue("", 1185, "status-name-", 1185, 12, true);
#nullable restore
#line 39 "C:\Users\dev\Source\Repos\WebSiteObvaria\WebSiteObvaria\Views\DeliveryOrderStatus\_OrderStatusDataTable.cshtml"
WriteAttributeValue("", 1197, item.IOrdenEstatus, 1197, 22, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            // The name span's class has three parts: status-name-, the id, and status-name. The
            // leading space on the third part separates the two class names, giving
            // class="status-name-7 status-name" for id 7.
            BeginWriteAttribute("class", " class=\"", 1220, "\"", 1274, 3);
            WriteAttributeValue("", 1228, "status-name-", 1228, 12, true);
#nullable restore
#line 39 "C:\Users\dev\Source\Repos\WebSiteObvaria\WebSiteObvaria\Views\DeliveryOrderStatus\_OrderStatusDataTable.cshtml"
WriteAttributeValue("", 1240, item.IOrdenEstatus, 1240, 22, false);

#line default
#line hidden
#nullable disable
            WriteAttributeValue(" ", 1262, "status-name", 1263, 12, true);
            EndWriteAttribute();
            WriteLiteral(" style=\"font-weight: bold;\">");
#nullable restore
#line 39 "C:\Users\dev\Source\Repos\WebSiteObvaria\WebSiteObvaria\Views\DeliveryOrderStatus\_OrderStatusDataTable.cshtml"
                                                                                                                                                              // VDescripcion, shown in the Nombre column, is
                                                                                                                                                              // HTML-encoded by Write and displayed in bold.
                                                                                                                                                              Write(item.VDescripcion);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"</span>
                        </td>
                        <td class=""cell-status-message"">
                            <span");
            BeginWriteAttribute("id", " id=\"", 1455, "\"", 1497, 2);
            WriteAttributeValue("", 1460, "status-message-", 1460, 15, true);
#nullable restore
#line 42 "C:\Users\dev\Source\Repos\WebSiteObvaria\WebSiteObvaria\Views\DeliveryOrderStatus\_OrderStatusDataTable.cshtml"
WriteAttributeValue("", 1475, item.IOrdenEstatus, 1475, 22, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(" class=\"status-message-span\">");
#nullable restore
#line 42 "C:\Users\dev\Source\Repos\WebSiteObvaria\WebSiteObvaria\Views\DeliveryOrderStatus\_OrderStatusDataTable.cshtml"
                                                                                                     // An empty VMensajeExito shows "-". Length is read
                                                                                                     // directly, so the value must be non-null for the
                                                                                                     // row to render.
                                                                                                     Write(item.VMensajeExito.Length > 0 ? item.VMensajeExito : "-");

#line default
#line hidden
#nullable disable
            WriteLiteral(@"</span>
                        </td>
                        <td class=""cell-status-main"" style=""text-align: center;"">
                            <span");
            BeginWriteAttribute("id", " id=\"", 1748, "\"", 1787, 2);
            WriteAttributeValue("", 1753, "status-main-", 1753, 12, true);
#nullable restore
#line 45 "C:\Users\dev\Source\Repos\WebSiteObvaria\WebSiteObvaria\Views\DeliveryOrderStatus\_OrderStatusDataTable.cshtml"
WriteAttributeValue("", 1765, item.IOrdenEstatus, 1765, 22, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            BeginWriteAttribute("class", " class=\"", 1788, "\"", 1830, 2);
            WriteAttributeValue("", 1796, "status-main-", 1796, 12, true);
#nullable restore
#line 45 "C:\Users\dev\Source\Repos\WebSiteObvaria\WebSiteObvaria\Views\DeliveryOrderStatus\_OrderStatusDataTable.cshtml"
WriteAttributeValue("", 1808, item.IOrdenEstatus, 1808, 22, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(">");
#nullable restore
#line 45 "C:\Users\dev\Source\Repos\WebSiteObvaria\WebSiteObvaria\Views\DeliveryOrderStatus\_OrderStatusDataTable.cshtml"
                                                                                                               // BPrincipal is shown as SI when true and NO
                                                                                                               // otherwise.
                                                                                                               Write(item.BPrincipal ? "SI" : "NO");

#line default
#line hidden
#nullable disable
            WriteLiteral(@"</span>
                        </td>
                        <td class=""cell-status-icon"">
                            <span");
            BeginWriteAttribute("id", " id=\"", 1995, "\"", 2034, 2);
            WriteAttributeValue("", 2000, "status-icon-", 2000, 12, true);
#nullable restore
#line 48 "C:\Users\dev\Source\Repos\WebSiteObvaria\WebSiteObvaria\Views\DeliveryOrderStatus\_OrderStatusDataTable.cshtml"
WriteAttributeValue("", 2012, item.IOrdenEstatus, 2012, 22, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(" class=\"status-icon-span\">");
#nullable restore
#line 48 "C:\Users\dev\Source\Repos\WebSiteObvaria\WebSiteObvaria\Views\DeliveryOrderStatus\_OrderStatusDataTable.cshtml"
                                                                                                 // VIcono is written as encoded text, not as an icon
                                                                                                 // element, and shows "-" when empty. Like the
                                                                                                 // message, it must be non-null.
                                                                                                 Write(item.VIcono.Length > 0 ? item.VIcono : "-");

#line default
#line hidden
#nullable disable
            WriteLiteral(@"</span>
                        </td>
                        <td class=""cell-status-before"" style=""text-align: center;"">
                            <span");
            BeginWriteAttribute("id", " id=\"", 2270, "\"", 2311, 2);
            WriteAttributeValue("", 2275, "status-before-", 2275, 14, true);
#nullable restore
#line 51 "C:\Users\dev\Source\Repos\WebSiteObvaria\WebSiteObvaria\Views\DeliveryOrderStatus\_OrderStatusDataTable.cshtml"
WriteAttributeValue("", 2289, item.IOrdenEstatus, 2289, 22, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(" class=\"status-before-span\">");
#nullable restore
#line 51 "C:\Users\dev\Source\Repos\WebSiteObvaria\WebSiteObvaria\Views\DeliveryOrderStatus\_OrderStatusDataTable.cshtml"
                                                                                                         // IEstatusAnt 0 shows "-". Any other value, say 3,
                                                                                                         // shows the VEstatusAnt text instead of the number.
                                                                                                         Write(item.IEstatusAnt != 0 ? item.VEstatusAnt : "-");

#line default
#line hidden
#nullable disable
            WriteLiteral(@"</span>
                        </td>
                        <td class=""cell-status-time"" style=""text-align: center;"">
                            <span");
            BeginWriteAttribute("id", " id=\"", 2551, "\"", 2590, 2);
            WriteAttributeValue("", 2556, "status-time-", 2556, 12, true);
#nullable restore
#line 54 "C:\Users\dev\Source\Repos\WebSiteObvaria\WebSiteObvaria\Views\DeliveryOrderStatus\_OrderStatusDataTable.cshtml"
WriteAttributeValue("", 2568, item.IOrdenEstatus, 2568, 22, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(" class=\"status-time-span\">");
#nullable restore
#line 54 "C:\Users\dev\Source\Repos\WebSiteObvaria\WebSiteObvaria\Views\DeliveryOrderStatus\_OrderStatusDataTable.cshtml"
                                                                                                   // ITiempoOpt is written as the raw number, which the
                                                                                                   // header labels as minutes.
                                                                                                   Write(item.ITiempoOpt);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"</span>
                        </td>
                        <td class=""cell-status-final"" style=""text-align: center;"">
                            <span");
            BeginWriteAttribute("id", " id=\"", 2793, "\"", 2833, 2);
            WriteAttributeValue("", 2798, "status-final-", 2798, 13, true);
#nullable restore
#line 57 "C:\Users\dev\Source\Repos\WebSiteObvaria\WebSiteObvaria\Views\DeliveryOrderStatus\_OrderStatusDataTable.cshtml"
WriteAttributeValue("", 2811, item.IOrdenEstatus, 2811, 22, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            BeginWriteAttribute("class", " class=\"", 2834, "\"", 2877, 2);
            WriteAttributeValue("", 2842, "status-final-", 2842, 13, true);
#nullable restore
#line 57 "C:\Users\dev\Source\Repos\WebSiteObvaria\WebSiteObvaria\Views\DeliveryOrderStatus\_OrderStatusDataTable.cshtml"
WriteAttributeValue("", 2855, item.IOrdenEstatus, 2855, 22, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(">");
#nullable restore
#line 57 "C:\Users\dev\Source\Repos\WebSiteObvaria\WebSiteObvaria\Views\DeliveryOrderStatus\_OrderStatusDataTable.cshtml"
                                                                                                              // BFinalizado shows SI or NO, in the same way as
                                                                                                              // BPrincipal.
                                                                                                              Write(item.BFinalizado ? "SI" : "NO");

#line default
#line hidden
#nullable disable
            WriteLiteral(@"</span>
                        </td>
                        <td class=""cell-status-action"" style=""text-align: center; display: flex; justify-content: flex-end;"">
                            <button");
            // The four action buttons (down, up, edit and delete) and their icons use
            // status-action_ or status-icon_ followed by the id, so they can only be told apart by
            // class. The underscore lets script split the id on '_' to recover the status id.
            BeginWriteAttribute("id", " id=\"", 3117, "\"", 3158, 2);
            WriteAttributeValue("", 3122, "status-action_", 3122, 14, true);
#nullable restore
#line 60 "C:\Users\dev\Source\Repos\WebSiteObvaria\WebSiteObvaria\Views\DeliveryOrderStatus\_OrderStatusDataTable.cshtml"
WriteAttributeValue("", 3136, item.IOrdenEstatus, 3136, 22, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(" class=\"down-action\" style=\"margin-inline: 2px;\" type=\"button\">\r\n                                <i");
            BeginWriteAttribute("id", " id=\"", 3258, "\"", 3297, 2);
            WriteAttributeValue("", 3263, "status-icon_", 3263, 12, true);
#nullable restore
#line 61 "C:\Users\dev\Source\Repos\WebSiteObvaria\WebSiteObvaria\Views\DeliveryOrderStatus\_OrderStatusDataTable.cshtml"
WriteAttributeValue("", 3275, item.IOrdenEstatus, 3275, 22, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(@" class=""fa fa-chevron-down""></i>
                            </button>
                            <button");
            BeginWriteAttribute("id", " id=\"", 3406, "\"", 3447, 2);
            WriteAttributeValue("", 3411, "status-action_", 3411, 14, true);
#nullable restore
#line 63 "C:\Users\dev\Source\Repos\WebSiteObvaria\WebSiteObvaria\Views\DeliveryOrderStatus\_OrderStatusDataTable.cshtml"
WriteAttributeValue("", 3425, item.IOrdenEstatus, 3425, 22, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(" class=\"up-action\" style=\"margin-inline: 2px;\" type=\"button\">\r\n                                <i");
            BeginWriteAttribute("id", " id=\"", 3545, "\"", 3584, 2);
            WriteAttributeValue("", 3550, "status-icon_", 3550, 12, true);
#nullable restore
#line 64 "C:\Users\dev\Source\Repos\WebSiteObvaria\WebSiteObvaria\Views\DeliveryOrderStatus\_OrderStatusDataTable.cshtml"
WriteAttributeValue("", 3562, item.IOrdenEstatus, 3562, 22, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(@" class=""fa fa-chevron-up""></i>
                            </button>
                            <button");
            BeginWriteAttribute("id", " id=\"", 3691, "\"", 3732, 2);
            WriteAttributeValue("", 3696, "status-action_", 3696, 14, true);
#nullable restore
#line 66 "C:\Users\dev\Source\Repos\WebSiteObvaria\WebSiteObvaria\Views\DeliveryOrderStatus\_OrderStatusDataTable.cshtml"
WriteAttributeValue("", 3710, item.IOrdenEstatus, 3710, 22, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(" class=\"edit-action\" style=\"margin-inline: 2px;\" type=\"button\">\r\n                                <i");
            BeginWriteAttribute("id", " id=\"", 3832, "\"", 3871, 2);
            WriteAttributeValue("", 3837, "status-icon_", 3837, 12, true);
#nullable restore
#line 67 "C:\Users\dev\Source\Repos\WebSiteObvaria\WebSiteObvaria\Views\DeliveryOrderStatus\_OrderStatusDataTable.cshtml"
WriteAttributeValue("", 3849, item.IOrdenEstatus, 3849, 22, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(@" class=""fa fa-pencil""></i>
                            </button>
                            <button");
            BeginWriteAttribute("id", " id=\"", 3974, "\"", 4015, 2);
            WriteAttributeValue("", 3979, "status-action_", 3979, 14, true);
#nullable restore
#line 69 "C:\Users\dev\Source\Repos\WebSiteObvaria\WebSiteObvaria\Views\DeliveryOrderStatus\_OrderStatusDataTable.cshtml"
WriteAttributeValue("", 3993, item.IOrdenEstatus, 3993, 22, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(" class=\"delete-action\" style=\"margin-inline: 2px;\" type=\"button\">\r\n                                <i");
            BeginWriteAttribute("id", " id=\"", 4117, "\"", 4156, 2);
            WriteAttributeValue("", 4122, "status-icon_", 4122, 12, true);
#nullable restore
#line 70 "C:\Users\dev\Source\Repos\WebSiteObvaria\WebSiteObvaria\Views\DeliveryOrderStatus\_OrderStatusDataTable.cshtml"
WriteAttributeValue("", 4134, item.IOrdenEstatus, 4134, 22, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(" class=\"fa fa-trash-o\"></i>\r\n                            </button>\r\n                        </td>\r\n                    </tr>\r\n");
#nullable restore
#line 74 "C:\Users\dev\Source\Repos\WebSiteObvaria\WebSiteObvaria\Views\DeliveryOrderStatus\_OrderStatusDataTable.cshtml"
                }
            }

#line default
#line hidden
#nullable disable
            // The new-status modal uses a static backdrop and turns off the keyboard, so neither
            // clicking outside nor pressing Escape closes it. Only its close and Cerrar buttons,
            // or script, can hide it. Its title and body are left empty here.
            WriteLiteral("        </tbody>\r\n    </table>\r\n</div>\r\n\r\n<div class=\"modal inmodal fade\" id=\"mdlNewMessage\" tabindex=\"-1\" role=\"dialog\" aria-hidden=\"false\" aria-modal=\"true\" data-backdrop=\"static\" data-keyboard=\"false\">\r\n    <div class=\"modal-dialog\">\r\n        <div class=\"modal-content\">\r\n            ");
            // Begin pushes a new context for a form element. The lambda writes the form's inner
            // content and runs only when that content is requested, not at this point.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("form", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "0a0ac332f7a9de1c00dd4d8ca3a03c9c806035ae561748b8d07fca50db65fa0125468", async() => {
                WriteLiteral("\r\n                <div class=\"modal-header\">\r\n                    <button type=\"button\" class=\"close\" data-dismiss=\"modal\"><span aria-hidden=\"true\">&times;</span><span class=\"sr-only\">Close</span></button>\r\n                    <h4 class=\"modal-new-message-title\"></h4>\r\n                </div>\r\n                <div class=\"modal-body\" id=\"mdl-new-message-body\">\r\n                    <div id=\"new-message-body\">\r\n                    </div>\r\n                </div>\r\n\r\n                <div class=\"modal-footer\" id=\"modal-new-message-footer\">\r\n                    <button type=\"submit\" id=\"btnNewMessageSave\" class=\"btn edit-address-btn\"><span class=\"glyphicon glyphicon-floppy-save\"></span> Guardar</button>\r\n                    <button type=\"button\" id=\"btnNewMessageClose\" class=\"btn btn-white\" data-dismiss=\"modal\"><span class=\"glyphicon glyphicon-remove-circle\"></span> Cerrar</button>\r\n                </div>\r\n            ");
            }
            );
            // A new FormTagHelper and a RenderAtEndOfFormTagHelper are created and attached to
            // this context. The second writes any content registered for the end of a form just
            // before the closing tag.
            __Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.FormTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_RenderAtEndOfFormTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.RenderAtEndOfFormTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_RenderAtEndOfFormTagHelper);
            // The id and onSubmit attributes are plain HTML attributes copied to the output. The
            // method attribute is bound instead: it sets the helper's Method to post and is
            // recorded as a tag helper attribute, from which the helper writes the form's method.
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_0);
            __Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper.Method = (string)__tagHelperAttribute_1.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_1);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_2);
            // The tag helpers may set the form's content themselves. Only if none did does
            // SetOutputContentAsync run the lambda to fill it, so the inner markup is written
            // once.
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            // Writes the finished form, then End pops the context. Every Begin needs a matching
            // End so the scope stack is balanced before the second form begins.
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            // The edit modal mirrors the new one, with edit- ids, the same static backdrop and the
            // keyboard turned off.
            WriteLiteral("\r\n        </div>\r\n    </div>\r\n</div>\r\n\r\n<div class=\"modal inmodal fade\" id=\"mdlEditMessage\" tabindex=\"-1\" role=\"dialog\" aria-hidden=\"false\" aria-modal=\"true\" data-backdrop=\"static\" data-keyboard=\"false\">\r\n    <div class=\"modal-dialog\">\r\n        <div class=\"modal-content\">\r\n            ");
            // The edit form repeats the same sequence and reuses the shared fields. Only its id
            // attribute differs, _3 instead of _0, while the post method and the cancelled submit
            // are the same attribute objects.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("form", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "0a0ac332f7a9de1c00dd4d8ca3a03c9c806035ae561748b8d07fca50db65fa0128355", async() => {
                WriteLiteral("\r\n                <div class=\"modal-header\">\r\n                    <button type=\"button\" class=\"close\" data-dismiss=\"modal\"><span aria-hidden=\"true\">&times;</span><span class=\"sr-only\">Close</span></button>\r\n                    <h4 class=\"modal-edit-message-title\"></h4>\r\n                </div>\r\n                <div class=\"modal-body\" id=\"mdl-edit-message-body\">\r\n                    <div id=\"edit-message-body\">\r\n                    </div>\r\n                </div>\r\n\r\n                <div class=\"modal-footer\" id=\"modal-edit-message-footer\">\r\n                    <button type=\"submit\" id=\"btnEditMessageSave\" class=\"btn edit-address-btn\"><span class=\"glyphicon glyphicon-floppy-save\"></span> Guardar</button>\r\n                    <button type=\"button\" id=\"btnEditMessageClose\" class=\"btn btn-white\" data-dismiss=\"modal\"><span class=\"glyphicon glyphicon-remove-circle\"></span> Cerrar</button>\r\n                </div>\r\n            ");
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.FormTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_RenderAtEndOfFormTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.RenderAtEndOfFormTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_RenderAtEndOfFormTagHelper);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_3);
            __Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper.Method = (string)__tagHelperAttribute_1.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_1);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_2);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            // Closes the second modal and starts the script. The table gets 100 rows per page,
            // ordering, no info line and Spanish labels. stateSave makes paging, filtering and
            // ordering persist across reloads. The dom string places the B buttons, l length menu,
            // f filter, t table, i info and p paging.
            WriteLiteral(@"
        </div>
    </div>
</div>

<script type=""text/javascript"">
    $(document).ready(function () {
        $('#status-list-table').DataTable({
            pageLength: 100,
            stateSave: true,
            info: false,
            dom: '<""html5buttons""B><lf<t>ip>',
            ordering: true,
            ""language"": {
                ""lengthMenu"": ""Mostar _MENU_ registros por pagina"",
                ""zeroRecords"": ""No hay registros disponibles."",
                ""info"": ""Mostrando registros del _START_ al _END_ de un total de _TOTAL_ registros"",
                ""infoEmpty"": ""No hay registros disponibles."",
                ""infoFiltered"": ""(Filtrado de un total de _MAX_ registros)"",
                ""sSearch"": ""Filtrar"",
                ""paginate"": {
                    ""previous"": ""Anterior"",
                    ""next"": ""Siguiente"",
                }
            },
            buttons: [
                { extend: 'copy' },
                { extend: 'csv' }");
            // The print button restyles the print window with a white background, 10px text and a
            // compact table that inherits that size.
            WriteLiteral(@",
                { extend: 'excel', title: 'ExampleFile' },
                { extend: 'pdf', title: 'ExampleFile' },

                {
                    extend: 'print',
                    customize: function (win) {
                        $(win.document.body).addClass('white-bg');
                        $(win.document.body).css('font-size', '10px');

                        $(win.document.body).find('table')
                            .addClass('compact')
                            .css('font-size', 'inherit');
                    }
                }
            ]
        });

        async function GetMessageTable(iCategory) {
            try {
                const datatable = await $.post('");
            // Url.Action resolves the DataTableOrderStatus route on the server and writes it into
            // the JavaScript string, so the script holds no fixed path. GetMessageTable posts
            // IOrdenEstatus there and replaces the contents of #status-table-box with the returned
            // HTML. If the request fails, it shows an error notification instead.
            Write(Url.Action("DataTableOrderStatus", "DeliveryOrderStatus"));
            // saveNewMessage reads the status id from the text of #hdStatusId and the new name
            // from #add-status-name. Only the Save button's click runs it, because the form's own
            // submit is cancelled.
            WriteLiteral("\', { IOrdenEstatus: iCategory});\r\n                $(\'#status-table-box\').html(datatable);\r\n            } catch (error) {\r\n                ShowNotificationError(\'No fue posible obtener los estados.\');\r\n                console.error(error);\r\n            }\r\n        };\r\n\r\n        $(\'#btnNewMessageSave\').on(\'click\', async (e) => {\r\n            await saveNewMessage();\r\n        });\r\n\r\n        async function saveNewMessage() {\r\n            try {\r\n                const IOrdenEstatus = $(\'#hdStatusId\').text();\r\n                const vDescripcion = $(\'#add-status-name\').val();\r\n\r\n                const response = await $.post(\'");
            Write(Url.Action("CreateOrderStatus", "DeliveryOrderStatus"));
            // Select values become booleans through a loose comparison, so "1" gives true and
            // anything else gives false, while iEstatusAnt and iTiempoOpt are sent as strings. On
            // success:false the server's response text is shown and the modal stays open. On
            // success the modal is hidden, and the list reloads only after hidden.bs.modal fires.
            // That handler is registered with one, so repeated saves do not stack reload handlers.
            WriteLiteral(@"', {
                    IOrdenEstatus,
                    vDescripcion,
                    vMensajeExito: $('#add-status-description').val(),
                    vIcono: $('#add-status-icon').val(),
                    bPrincipal: $('#cmbAddMainOrderStatus').val() == 1,
                    iEstatusAnt: $('#cmbAddBeforeState').val(),
                    iTiempoOpt: $('#add-status-time').val(),
                    bFinalizado: $('#cmbAddFinalOrderStatus').val() == 1
                });

                if (!response.success) {
                    console.error(response.response);
                    ShowNotificationError(response.response);
                    return;
                }

                $('#new-message-description').val('');
                $('#mdlNewMessage').one('hidden.bs.modal', () => GetMessageTable(IOrdenEstatus)).modal('hide');
                ShowNotificationSuccess('El estado fue creado con éxito.');
                return;
            }
            catch (error) {
                console.error(error);
                ShowNotificationError('Error al procesar la solicitud.');
            }
        };

        $('#btnEditMessageSave').on('click', async (e) => {
            await saveEditMessage();
        });

        async function saveEditMessage() {
            try {
                const IOrdenEstatus = $('#hdStatusId').text();
");
            // saveEditMessage takes iOrden from the rendered #status-order-{id} span, so the
            // update sends the position the table currently shows. For id 7 it reads
            // $('#status-order-7').text().
            WriteLiteral("\r\n                const iOrden = $(\'#status-order-\' + IOrdenEstatus).text();\r\n                const vDescripcion = $(\'#edit-status-name\').val();\r\n\r\n                const response = await $.post(\'");
            Write(Url.Action("UpdateOrderStatus", "DeliveryOrderStatus"));
            // The edit payload matches the create payload, plus iOrden. On success it clears
            // #edit-status-name, hides the modal and reloads the list once the modal has closed.
            // Any thrown error shows a generic notification.
            WriteLiteral(@"', {
                    IOrdenEstatus,
                    iOrden,
                    vDescripcion,
                    vMensajeExito: $('#edit-status-description').val(),
                    vIcono: $('#edit-status-icon').val(),
                    bPrincipal: $('#cmbMainOrderStatus').val() == 1,
                    iEstatusAnt: $('#cmbBeforeState').val(),
                    iTiempoOpt: $('#edit-status-time').val(),
                    bFinalizado: $('#cmbFinalOrderStatus').val() == 1
                });

                if (!response.success) {
                    console.error(response.response);
                    ShowNotificationError(response.response);
                    return;
                }

                $('#edit-status-name').val('');
                $('#mdlEditMessage').one('hidden.bs.modal', () => GetMessageTable(IOrdenEstatus)).modal('hide');
                ShowNotificationSuccess('El estado fue actualizado con éxito.');
                return;
            }
            catch (error) {
                console.error(error);
                ShowNotificationError('Error al procesar la solicitud.');
            }
        };

        $('body').on('click', '.message-delete-action', function () {
            const ids = $(this).attr('id').split('_')[1];
            const description = $(this).closest('tr').find('.message-description-span').text();
            ShowModalNotificationYesNo(""¿Desea eliminar el mensaje?"", `Procederá a eliminar el mensaje ""${description}"".`, ""Si"", ""No"", EliminarMensaje, ids);
        });

        function EliminarMensaje(ids) {
            const [iMensaje, IOrdenEstatus] = ids.split('-');
            ShowLoading('Procesando...');
            $.post('");
            // The delete handler takes the second '_'-separated segment of the clicked element's
            // id, asks for confirmation and passes that segment on. EliminarMensaje splits it on
            // '-', so an id of x_12-3 gives iMensaje 12 and IOrdenEstatus 3.
            Write(Url.Action("DeleteMessageCategory", "DeliveryResource"));
            // Only iMensaje is posted to DeleteMessageCategory. The loading overlay is hidden on
            // both outcomes, and the list for IOrdenEstatus reloads only when responseIsValid
            // accepts the reply.
            WriteLiteral(@"', { iMensaje })
                .done(function (res) {
                    HideLoading();
                    if (responseIsValid(res)) {
                        ShowNotificationSuccess('Mensaje eliminado con exito.');
                        GetMessageTable(IOrdenEstatus).then((e) => { return; });
                    }
                })
                .fail(function () {
                    HideLoading();
                    ShowNotificationError('Error al procesar la solicitud.');
                });
        };

    });
</script>");
        }
        #pragma warning restore 1998
        /// <summary>
        /// The Razor runtime sets these properties through RazorInject before ExecuteAsync. Url
        /// builds the script's endpoint addresses, and Html is typed to the page's
        /// IEnumerable&lt;DeliveryOrderStatus&gt; model.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IModelExpressionProvider ModelExpressionProvider { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IUrlHelper Url { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<IEnumerable<DeliveryOrderStatus>> Html { get; private set; }
    }
}
#pragma warning restore 1591
