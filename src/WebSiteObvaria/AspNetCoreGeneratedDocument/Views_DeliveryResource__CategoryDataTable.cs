/*
 * Renders a list of delivery resource categories as an HTML table, one row per model item,
 * followed by two modal dialogs that hold post forms for creating and editing a category's
 * messages, and an inline script that drives them. ExecuteAsync writes markup in page order,
 * inserting each item's ICategoria into element ids and into the visible code, description and
 * update columns. The two forms go through the shared tag helper execution context, scope manager
 * and runner, each inside its own Begin/End pair. The script turns the table into a DataTable,
 * loads a category's message table into an expanded row, and posts add, edit and delete requests
 * to DeliveryResource action URLs resolved by Url.Action. After each successful request it reloads
 * that category's message table.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
#nullable restore
#line 1 "D:\DEVELOPER\WebSiteBelletia7\WebSiteBelletia\WebSiteObvaria\Views\_ViewImports.cshtml"
using WebSiteObvaria

#line default
#line hidden
#nullable disable
    ;
#nullable restore
#line 2 "D:\DEVELOPER\WebSiteBelletia7\WebSiteBelletia\WebSiteObvaria\Views\_ViewImports.cshtml"

#line default
#line hidden
#nullable disable
    using Microsoft.AspNetCore.Mvc.Razor;
    // Each attribute pairs a SHA-256 checksum with the view source path it belongs to: one for the
    // category table view and one for the shared view imports.
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"bea76ef2a43785c629732f6dbe499c488be9dbcfdcea47b56c21f142ef50de43", @"/Views/DeliveryResource/_CategoryDataTable.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"9cfd9d6a2f587c5fe964bdf54b0cc3c633ec8a6e47b88eb7537208dec9ec656e", @"/Views/_ViewImports.cshtml")]
    #nullable restore
    internal sealed class Views_DeliveryResource__CategoryDataTable : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<IEnumerable<Obvaria.Core.FrameWork.Models.DeliveryResourceCategory>>
    #nullable disable
    {
        /// <summary>
        /// Static attributes are built once and shared by every render; this one gives the
        /// new-message modal's form its id.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("id", new global::Microsoft.AspNetCore.Html.HtmlString("form-new-message"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        /// <summary>
        /// The "post" value serves both forms: it is assigned to FormTagHelper.Method and also
        /// recorded as a tag helper attribute.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("method", "post", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        /// <summary>
        /// Returning false from onSubmit keeps the browser from submitting either form itself, so
        /// pressing a Guardar submit button only triggers the script's click handlers, which send
        /// the data with $.post.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_2 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("onSubmit", new global::Microsoft.AspNetCore.Html.HtmlString("return false;"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        /// <summary>
        /// Id for the edit modal's form; its other attributes are shared with the new-message form.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_3 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("id", new global::Microsoft.AspNetCore.Html.HtmlString("form-edit-message"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        /// <summary>
        /// Holds the context of the form currently being processed; Begin replaces it for each form
        /// and End restores the previous one, so the two forms never overlap.
        /// </summary>
        private Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        private string __tagHelperStringValueBuffer;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        /// <summary>
        /// Created on first access and then reused, it binds Begin and End to the page's
        /// writing-scope methods, so each form's body is captured into a buffer instead of being
        /// written straight to the response.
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
        /// Both helper fields are overwritten with fresh instances for each form, so they only
        /// describe the form being rendered at that moment.
        /// </summary>
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.FormTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper;
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.RenderAtEndOfFormTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_RenderAtEndOfFormTagHelper;
        #pragma warning disable 1998
        /// <summary>
        /// Writes the table, then the new-message modal, the edit modal and finally the script, so
        /// the script follows all of the markup it refers to by id.
        /// </summary>
        public override async Task ExecuteAsync()
        {
            // The header has five columns; the first, empty heading sits above the expander cell
            // that the script uses as the DataTables row control.
            WriteLiteral("<div class=\"table-responsive\">\r\n    <table id=\"category-list-table\" class=\"table table-hover dataTables-deliverycategory\">\r\n        <thead>\r\n            <tr>\r\n                <th></th>\r\n                <th>Código</th>\r\n                <th>Descripción</th>\r\n                <th>Última Actualización</th>\r\n                <th>Acciones</th>\r\n            </tr>\r\n        </thead>\r\n        <tbody>\r\n");
#nullable restore
#line 19 "D:\DEVELOPER\WebSiteBelletia7\WebSiteBelletia\WebSiteObvaria\Views\DeliveryResource\_CategoryDataTable.cshtml"
             // A model with no items leaves the tbody empty; a null Model would make Any throw
             // ArgumentNullException. Any and the foreach each enumerate Model separately.
             if (Model.Any())
             {
             // Each item produces one tr with five cells: expander, padded code, description, last
             // update and action buttons.
             foreach (var item in Model)
            {

#line default
#line hidden
#nullable disable
            // Each row's id joins "category-row-" and ICategoria, so the row for category 42 gets
            // the id "category-row-42".
            WriteLiteral("                <tr");
            BeginWriteAttribute("id", " id=\"", 605, "\"", 644, 2);
            WriteAttributeValue("", 610, "category-row-", 610, 13, true);
#nullable restore
#line 21 "D:\DEVELOPER\WebSiteBelletia7\WebSiteBelletia\WebSiteObvaria\Views\DeliveryResource\_CategoryDataTable.cshtml"
WriteAttributeValue("", 623, item.ICategoria, 623, 21, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(">\r\n                    <td class=\"cell-category-number dt-control\">\r\n                        <div class=\"category-show\" style=\"cursor: pointer; display: flex; justify-content: center; align-items: center; width: 100%; height: 100%;\">\r\n                            <i data-id=\"");
#nullable restore
#line 24 "D:\DEVELOPER\WebSiteBelletia7\WebSiteBelletia\WebSiteObvaria\Views\DeliveryResource\_CategoryDataTable.cshtml"
                                     // data-id carries the raw, unpadded ICategoria on the
                                     // expander icon.
                                     Write(item.ICategoria);

#line default
#line hidden
#nullable disable
            WriteLiteral("\"");
            // The expander icon id is "category-icon_" plus ICategoria, for example
            // "category-icon_42". The row click handler splits this id on "_" and takes the second
            // part as the category, so the prefix must not contain an underscore.
            BeginWriteAttribute("id", " id=\"", 942, "\"", 982, 2);
            WriteAttributeValue("", 947, "category-icon_", 947, 14, true);
#nullable restore
#line 24 "D:\DEVELOPER\WebSiteBelletia7\WebSiteBelletia\WebSiteObvaria\Views\DeliveryResource\_CategoryDataTable.cshtml"
WriteAttributeValue("", 961, item.ICategoria, 961, 21, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            // Only this icon carries the category-icon class, which the click handler looks up
            // within the row to switch between fa-angle-up and fa-angle-down.
            WriteLiteral(" class=\"fa fa-angle-up category-icon\"></i>\r\n                        </div>\r\n                    </td>\r\n                    <td class=\"cell-category-id\">\r\n                        <span");
            // The code span gets the same string, such as "category-id-42", as both its id and its
            // class.
            BeginWriteAttribute("id", " id=\"", 1166, "\"", 1204, 2);
            WriteAttributeValue("", 1171, "category-id-", 1171, 12, true);
#nullable restore
#line 28 "D:\DEVELOPER\WebSiteBelletia7\WebSiteBelletia\WebSiteObvaria\Views\DeliveryResource\_CategoryDataTable.cshtml"
WriteAttributeValue("", 1183, item.ICategoria, 1183, 21, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            BeginWriteAttribute("class", " class=\"", 1205, "\"", 1246, 2);
            WriteAttributeValue("", 1213, "category-id-", 1213, 12, true);
#nullable restore
#line 28 "D:\DEVELOPER\WebSiteBelletia7\WebSiteBelletia\WebSiteObvaria\Views\DeliveryResource\_CategoryDataTable.cshtml"
WriteAttributeValue("", 1225, item.ICategoria, 1225, 21, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(">");
#nullable restore
#line 28 "D:\DEVELOPER\WebSiteBelletia7\WebSiteBelletia\WebSiteObvaria\Views\DeliveryResource\_CategoryDataTable.cshtml"
                                        // "D6" pads the number to at least six digits: 42 prints
                                        // as 000042, a seven-digit value prints in full, and -42
                                        // prints as -000042.
                                        Write(item.ICategoria.ToString("D6"));

#line default
#line hidden
#nullable disable
            WriteLiteral("</span>\r\n                    </td>\r\n                    <td class=\"cell-category-description\">\r\n                        <span");
            BeginWriteAttribute("id", " id=\"", 1409, "\"", 1456, 2);
            WriteAttributeValue("", 1414, "category-description-", 1414, 21, true);
#nullable restore
#line 31 "D:\DEVELOPER\WebSiteBelletia7\WebSiteBelletia\WebSiteObvaria\Views\DeliveryResource\_CategoryDataTable.cshtml"
WriteAttributeValue("", 1435, item.ICategoria, 1435, 21, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(" class=\"category-description-span\" style=\"font-weight: bold;\">");
#nullable restore
#line 31 "D:\DEVELOPER\WebSiteBelletia7\WebSiteBelletia\WebSiteObvaria\Views\DeliveryResource\_CategoryDataTable.cshtml"
                                                                                       // Write HTML-encodes the description, so any markup
                                                                                       // in VDescripcion appears as text inside the bold
                                                                                       // category-description-span.
                                                                                       Write(item.VDescripcion);

#line default
#line hidden
#nullable disable
            WriteLiteral("</span>\r\n                    </td>\r\n                    <td class=\"cell-category-update\">\r\n                        <span");
            // Like the code span, the update span uses "category-update-" plus ICategoria for both
            // its id and its class.
            BeginWriteAttribute("id", " id=\"", 1662, "\"", 1704, 2);
            WriteAttributeValue("", 1667, "category-update-", 1667, 16, true);
#nullable restore
#line 34 "D:\DEVELOPER\WebSiteBelletia7\WebSiteBelletia\WebSiteObvaria\Views\DeliveryResource\_CategoryDataTable.cshtml"
WriteAttributeValue("", 1683, item.ICategoria, 1683, 21, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            BeginWriteAttribute("class", " class=\"", 1705, "\"", 1750, 2);
            WriteAttributeValue("", 1713, "category-update-", 1713, 16, true);
#nullable restore
#line 34 "D:\DEVELOPER\WebSiteBelletia7\WebSiteBelletia\WebSiteObvaria\Views\DeliveryResource\_CategoryDataTable.cshtml"
WriteAttributeValue("", 1729, item.ICategoria, 1729, 21, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(">");
#nullable restore
#line 34 "D:\DEVELOPER\WebSiteBelletia7\WebSiteBelletia\WebSiteObvaria\Views\DeliveryResource\_CategoryDataTable.cshtml"
                                        // DUltSin is written without a format string, so its text
                                        // is whatever its type produces by default.
                                        Write(item.DUltSin);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"</span>
                    </td>
                    <td class=""cell-category-action"" style=""text-align: center; display: flex; justify-content: flex-end;"">
                        <button");
            // The add, edit and delete buttons all share the id "category-action_" plus
            // ICategoria, and their icons reuse "category-icon_" plus ICategoria; only the
            // add-action, edit-action and delete-action classes tell them apart.
            BeginWriteAttribute("id", " id=\"", 1962, "\"", 2004, 2);
            WriteAttributeValue("", 1967, "category-action_", 1967, 16, true);
#nullable restore
#line 37 "D:\DEVELOPER\WebSiteBelletia7\WebSiteBelletia\WebSiteObvaria\Views\DeliveryResource\_CategoryDataTable.cshtml"
WriteAttributeValue("", 1983, item.ICategoria, 1983, 21, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(" class=\"add-action\" style=\"margin-inline: 2px;\" type=\"button\">\r\n                            <i");
            BeginWriteAttribute("id", " id=\"", 2099, "\"", 2139, 2);
            WriteAttributeValue("", 2104, "category-icon_", 2104, 14, true);
#nullable restore
#line 38 "D:\DEVELOPER\WebSiteBelletia7\WebSiteBelletia\WebSiteObvaria\Views\DeliveryResource\_CategoryDataTable.cshtml"
WriteAttributeValue("", 2118, item.ICategoria, 2118, 21, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(@" class=""fa fa-plus""></i>
                        </button>
                        <button");
            BeginWriteAttribute("id", " id=\"", 2232, "\"", 2274, 2);
            WriteAttributeValue("", 2237, "category-action_", 2237, 16, true);
#nullable restore
#line 40 "D:\DEVELOPER\WebSiteBelletia7\WebSiteBelletia\WebSiteObvaria\Views\DeliveryResource\_CategoryDataTable.cshtml"
WriteAttributeValue("", 2253, item.ICategoria, 2253, 21, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(" class=\"edit-action\" style=\"margin-inline: 2px;\" type=\"button\">\r\n                            <i");
            BeginWriteAttribute("id", " id=\"", 2370, "\"", 2410, 2);
            WriteAttributeValue("", 2375, "category-icon_", 2375, 14, true);
#nullable restore
#line 41 "D:\DEVELOPER\WebSiteBelletia7\WebSiteBelletia\WebSiteObvaria\Views\DeliveryResource\_CategoryDataTable.cshtml"
WriteAttributeValue("", 2389, item.ICategoria, 2389, 21, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(@" class=""fa fa-pencil""></i>
                        </button>
                        <button");
            BeginWriteAttribute("id", " id=\"", 2505, "\"", 2547, 2);
            WriteAttributeValue("", 2510, "category-action_", 2510, 16, true);
#nullable restore
#line 43 "D:\DEVELOPER\WebSiteBelletia7\WebSiteBelletia\WebSiteObvaria\Views\DeliveryResource\_CategoryDataTable.cshtml"
WriteAttributeValue("", 2526, item.ICategoria, 2526, 21, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(" class=\"delete-action\" style=\"margin-inline: 2px;\" type=\"button\">\r\n                            <i");
            BeginWriteAttribute("id", " id=\"", 2645, "\"", 2685, 2);
            WriteAttributeValue("", 2650, "category-icon_", 2650, 14, true);
#nullable restore
#line 44 "D:\DEVELOPER\WebSiteBelletia7\WebSiteBelletia\WebSiteObvaria\Views\DeliveryResource\_CategoryDataTable.cshtml"
WriteAttributeValue("", 2664, item.ICategoria, 2664, 21, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(@" class=""fa fa-trash-o""></i>
                        </button>
                    </td>
                </tr>
");
#nullable restore
#line 47 "D:\DEVELOPER\WebSiteBelletia7\WebSiteBelletia\WebSiteObvaria\Views\DeliveryResource\_CategoryDataTable.cshtml"
            }
             }

#line default
#line hidden
#nullable disable
            // Both modals use a static backdrop and data-keyboard false, so clicking outside or
            // pressing Escape does not close them; only the close buttons or the script's
            // modal('hide') do.
            WriteLiteral(@"        </tbody>
    </table>
</div>

<div class=""modal inmodal fade"" id=""mdlNewMessage"" tabindex=""-1"" role=""dialog"" aria-hidden=""false"" aria-modal=""true"" data-backdrop=""static"" data-keyboard=""false"">
    <div class=""modal-dialog"">
        <div class=""modal-content"">
            ");
            // Begin opens a context for a form with start and end tags. The lambda holds the form
            // body (title element, empty #new-message-body, Guardar and Cerrar buttons) and runs
            // only when the output content is requested.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("form", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "bea76ef2a43785c629732f6dbe499c488be9dbcfdcea47b56c21f142ef50de4317414", async() => {
                WriteLiteral(@"
                <div class=""modal-header"">
                    <button type=""button"" class=""close"" data-dismiss=""modal""><span aria-hidden=""true"">&times;</span><span class=""sr-only"">Close</span></button>
                    <h4 class=""modal-new-message-title""></h4>
                </div>
                <div class=""modal-body"" id=""mdl-new-message-body"">
                    <div id=""new-message-body"">

                    </div>
                </div>

                <div class=""modal-footer"" id=""modal-new-message-footer"">
                    <button type=""submit"" id=""btnNewMessageSave"" class=""btn edit-address-btn""><span class=""glyphicon glyphicon-floppy-save""></span> Guardar</button>
                    <button type=""button"" id=""btnNewMessageClose"" class=""btn btn-white"" data-dismiss=""modal""><span class=""glyphicon glyphicon-remove-circle""></span> Cerrar</button>
                </div>
            ");
            }
            );
            // Each form gets new FormTagHelper and RenderAtEndOfFormTagHelper instances, which are
            // added to the context so the runner processes both.
            __Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.FormTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_RenderAtEndOfFormTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.RenderAtEndOfFormTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_RenderAtEndOfFormTagHelper);
            // The id and onSubmit pass through as plain HTML attributes, while method is both set
            // on the helper and recorded as a tag helper attribute.
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_0);

				__Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper.Method = (string)__tagHelperAttribute_1.Value;

            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_1);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_2);
            // The runner processes the helpers; if none of them replaced the content,
            // SetOutputContentAsync runs the body lambda so the form's inner markup is still
            // included.
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            // End pops this form's context so the next Begin starts from the previous state.
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral("\r\n        </div>\r\n    </div>\r\n</div>\r\n\r\n<div class=\"modal inmodal fade\" id=\"mdlEditMessage\" tabindex=\"-1\" role=\"dialog\" aria-hidden=\"false\" aria-modal=\"true\" data-backdrop=\"static\" data-keyboard=\"false\">\r\n    <div class=\"modal-dialog\">\r\n        <div class=\"modal-content\">\r\n            ");
            // Follows the same steps as the first form, using the form-edit-message id.
            // saveEditMessage later reads the id attribute of the .modal-edit-message-title
            // element inside this body to learn which message and category are being edited.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("form", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "bea76ef2a43785c629732f6dbe499c488be9dbcfdcea47b56c21f142ef50de4320303", async() => {
                WriteLiteral(@"
                <div class=""modal-header"">
                    <button type=""button"" class=""close"" data-dismiss=""modal""><span aria-hidden=""true"">&times;</span><span class=""sr-only"">Close</span></button>
                    <h4 class=""modal-edit-message-title""></h4>
                </div>
                <div class=""modal-body"" id=""mdl-edit-message-body"">
                    <div id=""edit-message-body"">

                    </div>
                </div>

                <div class=""modal-footer"" id=""modal-edit-message-footer"">
                    <button type=""submit"" id=""btnEditMessageSave"" class=""btn edit-address-btn""><span class=""glyphicon glyphicon-floppy-save""></span> Guardar</button>
                    <button type=""button"" id=""btnEditMessageClose"" class=""btn btn-white"" data-dismiss=""modal""><span class=""glyphicon glyphicon-remove-circle""></span> Cerrar</button>
                </div>
            ");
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
            // DataTables settings: 100 rows per page; stateSave keeps paging and filter between
            // page loads; ordering off keeps rows in the model's order; copy, csv, excel, pdf and
            // print buttons export the table. The print view is restyled with a white background
            // and a compact 10px table.
            WriteLiteral(@"
        </div>
    </div>
</div>

<script type=""text/javascript"">
    $(document).ready(function () {
        $('#category-list-table').DataTable({
            pageLength: 100,
            stateSave: true,
            info: false,
            dom: '<""html5buttons""B><lf<t>ip>',
            ordering: false,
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
                { extend: 'csv' },
     ");
            // Expanding a row swaps the arrow icon, adds a child row holding
            // #message-table-box-{category} and loads that category's messages into it. Collapsing only hides the child row, so
            // the next expansion fetches the messages again.
            WriteLiteral(@"           { extend: 'excel', title: 'ExampleFile' },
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

        $('#category-list-table').on('click', 'td.dt-control', async (e) => {
            let tr = e.target.closest('tr');
            let row = $('#category-list-table').DataTable().row(tr);

            let icon = $(tr).find('.category-icon');

            if (row.child.isShown()) {
                icon.removeClass('fa-angle-down');
                icon.addClass('fa-angle-up');
                row.child.hide();
            }
            else {
                icon.removeClass('fa-angle-up');
                icon.addClass('fa-angle-down');

                const id = icon.attr('id').split('_')[1];

                row.child('<div id=""message-table-box-' + id + '""></div>').show();
                await GetMessageTable(id);
            }
        });

        async function GetMessageTable(iCategory) {
            try {
                const datatable = await $.post('");
#nullable restore
#line 155 "D:\DEVELOPER\WebSiteBelletia7\WebSiteBelletia\WebSiteObvaria\Views\DeliveryResource\_CategoryDataTable.cshtml"
                                           // Url.Action is evaluated on the server during
                                           // rendering, so the script receives a fixed URL for
                                           // DataTableMessage. GetMessageTable posts iCategoria
                                           // there and puts the returned HTML into
                                           // #message-table-box-{category}, showing an error
                                           // notification if the request fails.
                                           Write(Url.Action("DataTableMessage", "DeliveryResource"));

#line default
#line hidden
#nullable disable
            WriteLiteral(@"', { iCategoria: iCategory});
                $('#message-table-box-' + iCategory).html(datatable);
            } catch (error) {
                ShowNotificationError('No fue posible obtener los mensajes.');
                console.error(error);
            }
        };

        $('#btnNewMessageSave').on('click', async (e) => {
            await saveNewMessage();
        });

        async function saveNewMessage() {
            const btnMessage = $('#btnNewMessageSave');
            try {
                btnMessage.prop('disabled', true);
                const iCategoria = $('#hdCategoryid').text();
                const vDescripcion = $('#new-message-description').val();

                const response = await $.post('");
#nullable restore
#line 176 "D:\DEVELOPER\WebSiteBelletia7\WebSiteBelletia\WebSiteObvaria\Views\DeliveryResource\_CategoryDataTable.cshtml"
                                          // saveNewMessage disables its button while it runs. It
                                          // takes the category from the text of #hdCategoryid and
                                          // the description from #new-message-description, and
                                          // expects a reply with success and response. On failure
                                          // it shows response.response, and the finally block
                                          // re-enables the button even after that early return.
                                          Write(Url.Action("AddMessageCategory", "DeliveryResource"));

#line default
#line hidden
#nullable disable
            WriteLiteral(@"', {
                    iCategoria,
                    vDescripcion
                });

                if (!response.success) {
                    console.error(response.response);
                    ShowNotificationError(response.response);
                    return;
                }

                $('#new-message-description').val('');
                $('#mdlNewMessage').modal('hide');
                ShowNotificationSuccess('El mensaje fue creado con éxito.');
                await GetMessageTable(iCategoria);
                return;
            }
            catch (error) {
                console.error(error);
                ShowNotificationError('Error al procesar la solicitud.');
            } finally {
                btnMessage.prop('disabled', false);
            }
        };

        $('#btnEditMessageSave').on('click', async (e) => {
            await saveEditMessage();
        });

        async function saveEditMessage() {
            const btnMessage = $");
            // The edit title's id carries the message and category after an underscore. An id such
            // as "x_7-42" splits to "7-42", giving iMensaje "7" and iCategoria "42". Only iMensaje
            // is posted; iCategoria is used to reload that category's message table. An id without
            // "_" makes the split fail inside the try, which shows the generic error.
            WriteLiteral(@"('#btnEditMessageSave');
            try {
                btnMessage.prop('disabled', true);
                const ids = $('.modal-edit-message-title').attr('id').split('_')[1];

                const [iMensaje, iCategoria] = ids.split('-');
                const vDescripcion = $('#edit-message-description').val();

                const response = await $.post('");
#nullable restore
#line 216 "D:\DEVELOPER\WebSiteBelletia7\WebSiteBelletia\WebSiteObvaria\Views\DeliveryResource\_CategoryDataTable.cshtml"
                                          // EditMessageCategory receives iMensaje and
                                          // vDescripcion, and its reply is checked the same way as
                                          // in saveNewMessage.
                                          Write(Url.Action("EditMessageCategory", "DeliveryResource"));

#line default
#line hidden
#nullable disable
            WriteLiteral(@"', {
                    iMensaje,
                    vDescripcion
                });

                if (!response.success) {
                    console.error(response.response);
                    ShowNotificationError(response.response);
                    return;
                }

                $('#edit-message-description').val('');
                $('#mdlEditMessage').modal('hide');
                ShowNotificationSuccess('El mensaje fue actualizado con éxito.');
                await GetMessageTable(iCategoria);
                return;
            }
            catch (error) {
                console.error(error);
                ShowNotificationError('Error al procesar la solicitud.');
            } finally {
                btnMessage.prop('disabled', false);
            }
        };

        $('body').on('click', '.message-delete-action', function () {
            const ids = $(this).attr('id').split('_')[1];
            const description = $(this).closest('tr').fi");
            // The handler is delegated from body, so it also covers .message-delete-action buttons
            // inside message tables loaded later by GetMessageTable. It reads the same
            // "prefix_iMensaje-iCategoria" id format and the row's .message-description-span text
            // for the prompt, then hands EliminarMensaje and ids to ShowModalNotificationYesNo.
            WriteLiteral(@"nd('.message-description-span').text();
            ShowModalNotificationYesNo(""¿Desea eliminar el mensaje?"", `Procederá a eliminar el mensaje ""${description}"".`, ""Si"", ""No"", EliminarMensaje, ids);
        });

        function EliminarMensaje(ids) {
            const [iMensaje, iCategoria] = ids.split('-');
            ShowLoading('Procesando...');
            $.post('");
#nullable restore
#line 256 "D:\DEVELOPER\WebSiteBelletia7\WebSiteBelletia\WebSiteObvaria\Views\DeliveryResource\_CategoryDataTable.cshtml"
              // EliminarMensaje posts only iMensaje. The loading indicator is hidden on both
              // success and failure, and the message table is reloaded only when responseIsValid
              // accepts the reply.
              Write(Url.Action("DeleteMessageCategory", "DeliveryResource"));

#line default
#line hidden
#nullable disable
            WriteLiteral(@"', { iMensaje })
                .done(function (res) {
                    HideLoading();
                    if (responseIsValid(res)) {
                        ShowNotificationSuccess('Mensaje eliminado con exito.');
                        GetMessageTable(iCategoria).then((e) => { return; });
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
        /// These properties are set by the view activator before ExecuteAsync runs; Url must be
        /// set, because the script's four action URLs are resolved through it.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IUrlHelper Url { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IViewComponentHelper Component { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; } = default!;
        /// <summary>
        /// Html is typed to the page model, a sequence of DeliveryResourceCategory.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<IEnumerable<Obvaria.Core.FrameWork.Models.DeliveryResourceCategory>> Html { get; private set; } = default!;

        /// <summary>
        /// A single runner per page instance processes the tag helpers of both forms.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
    }
}
#pragma warning restore 1591
