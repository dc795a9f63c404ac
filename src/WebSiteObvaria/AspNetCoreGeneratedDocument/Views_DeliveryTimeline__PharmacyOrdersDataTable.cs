/*
 * Builds an HTML table of delivery performance per pharmacy from a sequence of
 * DeliveryOrderTimelinePharmacy items, showing each pharmacy's id, name, email, phone and counts
 * of on-time, late and total orders. A script then makes it a paged, sortable DataTable with
 * export buttons and opens a pharmacy's page when its eye button is clicked. ExecuteAsync
 * serializes the model first, then writes the header, one row per pharmacy, a footer summing the
 * three counts, and the script, in that order. Span, button and icon ids end in an underscore plus
 * IFarmacia, which the click handler splits out.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    #line hidden
    #line 1 "/Views/_ViewImports.cshtml"
using System;

#line default
#line hidden
    #line 2 "/Views/_ViewImports.cshtml"
using System.Collections.Generic;

#line default
#line hidden
    #line 3 "/Views/_ViewImports.cshtml"
using System.Linq;

#line default
#line hidden
    #line 4 "/Views/_ViewImports.cshtml"
using System.Threading.Tasks;

#line default
#line hidden
    #line 5 "/Views/_ViewImports.cshtml"
using Microsoft.AspNetCore.Mvc;

#line default
#line hidden
    #line 6 "/Views/_ViewImports.cshtml"
using Microsoft.AspNetCore.Mvc.Rendering;

#line default
#line hidden
    #line 7 "/Views/_ViewImports.cshtml"
using Microsoft.AspNetCore.Mvc.ViewFeatures;

#line default
#line hidden
#line 1 "/Views/DeliveryTimeline/_PharmacyOrdersDataTable.cshtml"
using Obvaria.Core.FrameWork.Models;

#line default
#line hidden
    /// <summary>
    /// The two SHA-256 checksums identify the contents of the view and of the shared imports file
    /// this page class renders.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"fb95e343537fe85e47aa89b8fb8a5b04339214f19aa93d5d988225de15c2669a", @"/Views/DeliveryTimeline/_PharmacyOrdersDataTable.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"9cfd9d6a2f587c5fe964bdf54b0cc3c633ec8a6e47b88eb7537208dec9ec656e", @"/Views/_ViewImports.cshtml")]
    internal sealed class Views_DeliveryTimeline__PharmacyOrdersDataTable : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<IEnumerable<DeliveryOrderTimelinePharmacy>>
    {
        /// <summary>
        /// Writes straight to the page output in call order; tags opened in one literal are closed
        /// in a later one.
        /// </summary>
        public override async Task ExecuteAsync()
        {
            // Json.Serialize walks the whole model before any markup of this view is written, so a
            // serialization exception stops the render before the table begins.
            var content = Json.Serialize(Model);
            // Eight header columns; each body row and the totals row below write eight cells to
            // match.
            WriteLiteral("<div id=\"table-box\" class=\"table-responsive\">\r\n    <table id=\"pharmacy-list-table\" class=\"table table-hover dataTables-deliverypharmacy\">\r\n        <thead>\r\n            <tr>\r\n                <th>ID</th>\r\n                <th>Farmacia</th>\r\n                <th>Correo electrónico</th>\r\n                <th>Teléfono</th>\r\n                <th>Cant. órdenes en tiempos ópt.</th>\r\n                <th>Cant. órdenes fuera de tiempo</th>\r\n                <th>Total órdenes</th>\r\n                <th>Acciones</th>\r\n            </tr>\r\n        </thead>\r\n        <tbody>\r\n");
#line 19 "/Views/DeliveryTimeline/_PharmacyOrdersDataTable.cshtml"
             // An empty model produces no body rows and no footer row.
             if (Model.Any()) {
                foreach (DeliveryOrderTimelinePharmacy item in Model) {

#line default
#line hidden
            WriteLiteral("                    <tr");
            BeginWriteAttribute("id", " id=\"", 834, "\"", 872, 2);
            // The row id joins its prefix with a hyphen, as in pharmacy-row-7, so it has no
            // underscore to split on. Only the span, button and icon ids use the underscore form.
            WriteAttributeValue("", 839, "pharmacy-row-", 839, 13, true);
#line 21 "/Views/DeliveryTimeline/_PharmacyOrdersDataTable.cshtml"
// The false flag marks a value from code, which is HTML-encoded before writing; the literal prefix
// before it is written unchanged.
WriteAttributeValue("", 852, item.IFarmacia, 852, 20, false);

#line default
#line hidden
            EndWriteAttribute();
            WriteLiteral(">\r\n                        <td class=\"cell-pharmacy-order\">\r\n                            <span");
            BeginWriteAttribute("id", " id=\"", 967, "\"", 1007, 2);
            WriteAttributeValue("", 972, "pharmacy-order_", 972, 15, true);
#line 23 "/Views/DeliveryTimeline/_PharmacyOrdersDataTable.cshtml"
WriteAttributeValue("", 987, item.IFarmacia, 987, 20, false);

#line default
#line hidden
            EndWriteAttribute();
            WriteLiteral(" class=\"pharmacy-order\">");
#line 23 "/Views/DeliveryTimeline/_PharmacyOrdersDataTable.cshtml"
                                                                                 // The ID column shows IFarmacia as written, with no
                                                                                 // zero padding, unlike the six-digit order numbers
                                                                                 // of the orders table.
                                                                                 Write(item.IFarmacia);

#line default
#line hidden
            WriteLiteral("</span>\r\n                        </td>\r\n                        <td class=\"cell-pharmacy-name\">\r\n                            <span");
            BeginWriteAttribute("id", " id=\"", 1182, "\"", 1221, 2);
            WriteAttributeValue("", 1187, "pharmacy-name_", 1187, 14, true);
#line 26 "/Views/DeliveryTimeline/_PharmacyOrdersDataTable.cshtml"
WriteAttributeValue("", 1201, item.IFarmacia, 1201, 20, false);

#line default
#line hidden
            EndWriteAttribute();
            WriteLiteral(" class=\"pharmacy-name\" style=\"font-weight: bold;\">");
#line 26 "/Views/DeliveryTimeline/_PharmacyOrdersDataTable.cshtml"
                                                                                                                 // Write HTML-encodes the name, and the email and
                                                                                                                 // phone cells below work the same way, so markup
                                                                                                                 // characters appear as text.
                                                                                                                 Write(item.VFarmacia);

#line default
#line hidden
            WriteLiteral("</span>\r\n                        </td>\r\n                        <td class=\"cell-pharmacy-email\">\r\n                            <span");
            BeginWriteAttribute("id", " id=\"", 1423, "\"", 1463, 2);
            WriteAttributeValue("", 1428, "pharmacy-email_", 1428, 15, true);
#line 29 "/Views/DeliveryTimeline/_PharmacyOrdersDataTable.cshtml"
WriteAttributeValue("", 1443, item.IFarmacia, 1443, 20, false);

#line default
#line hidden
            EndWriteAttribute();
            WriteLiteral(" class=\"pharmacy-email-span\">");
#line 29 "/Views/DeliveryTimeline/_PharmacyOrdersDataTable.cshtml"
                                                                                     Write(item.VCorreo);

#line default
#line hidden
            WriteLiteral("</span>\r\n                        </td>\r\n                        <td class=\"cell-pharmacy-phone\" style=\"text-align: center;\">\r\n                            <span");
            BeginWriteAttribute("id", " id=\"", 1670, "\"", 1710, 2);
            WriteAttributeValue("", 1675, "pharmacy-phone_", 1675, 15, true);
#line 32 "/Views/DeliveryTimeline/_PharmacyOrdersDataTable.cshtml"
WriteAttributeValue("", 1690, item.IFarmacia, 1690, 20, false);

#line default
#line hidden
            EndWriteAttribute();
            WriteLiteral(" class=\"pharmacy-phone\">");
#line 32 "/Views/DeliveryTimeline/_PharmacyOrdersDataTable.cshtml"
                                                                                    Write(item.VTelefono);

#line default
#line hidden
            WriteLiteral("</span>\r\n                        </td>\r\n                        <td class=\"cell-pharmacy-best\" style=\"text-align: right;\">\r\n                            <span");
            BeginWriteAttribute("id", " id=\"", 1912, "\"", 1951, 2);
            WriteAttributeValue("", 1917, "pharmacy-best_", 1917, 14, true);
#line 35 "/Views/DeliveryTimeline/_PharmacyOrdersDataTable.cshtml"
WriteAttributeValue("", 1931, item.IFarmacia, 1931, 20, false);

#line default
#line hidden
            EndWriteAttribute();
            WriteLiteral(" class=\"pharmacy-before-span\">");
#line 35 "/Views/DeliveryTimeline/_PharmacyOrdersDataTable.cshtml"
                                                                                    // The on-time, late and total counts are written as
                                                                                    // given. The total is read from ITotalOrdenes, not
                                                                                    // computed from the other two.
                                                                                    Write(item.IOrdenesCumplidas);

#line default
#line hidden
            WriteLiteral("</span>\r\n                        </td>\r\n                        <td class=\"cell-pharmacy-failure\" style=\"text-align: right;\">\r\n                            <span");
            BeginWriteAttribute("id", " id=\"", 2170, "\"", 2212, 2);
            WriteAttributeValue("", 2175, "pharmacy-failure_", 2175, 17, true);
#line 38 "/Views/DeliveryTimeline/_PharmacyOrdersDataTable.cshtml"
WriteAttributeValue("", 2192, item.IFarmacia, 2192, 20, false);

#line default
#line hidden
            EndWriteAttribute();
            WriteLiteral(" class=\"pharmacy-failure-span\">");
#line 38 "/Views/DeliveryTimeline/_PharmacyOrdersDataTable.cshtml"
                                                                                     Write(item.IOrdenesFallas);

#line default
#line hidden
            WriteLiteral("</span>\r\n                        </td>\r\n                        <td class=\"cell-pharmacy-total\" style=\"text-align: right;\">\r\n                            <span");
            BeginWriteAttribute("id", " id=\"", 2427, "\"", 2466, 2);
            WriteAttributeValue("", 2432, "pharmacy-total", 2432, 14, true);
#line 41 "/Views/DeliveryTimeline/_PharmacyOrdersDataTable.cshtml"
WriteAttributeValue("", 2446, item.IFarmacia, 2446, 20, false);

#line default
#line hidden
            EndWriteAttribute();
            WriteLiteral(" class=\"pharmacy-failure-span\">");
#line 41 "/Views/DeliveryTimeline/_PharmacyOrdersDataTable.cshtml"
                                                                                     Write(item.ITotalOrdenes);

#line default
#line hidden
            WriteLiteral("</span>\r\n                        </td>\r\n                        <td class=\"cell-pharmacy-action\" style=\"text-align: center; display: flex; justify-content: space-around;\">\r\n                            <button");
            BeginWriteAttribute("id", " id=\"", 2730, "\"", 2771, 2);
            // The button id, such as pharmacy-action_7, is what the handler reads. The handler
            // uses e.currentTarget, the button matched by the .show-action selector, even when the
            // click lands on the icon.
            WriteAttributeValue("", 2735, "pharmacy-action_", 2735, 16, true);
#line 44 "/Views/DeliveryTimeline/_PharmacyOrdersDataTable.cshtml"
WriteAttributeValue("", 2751, item.IFarmacia, 2751, 20, false);

#line default
#line hidden
            EndWriteAttribute();
            WriteLiteral(" class=\"show-action\" style=\"margin-inline: 2px;\" type=\"button\">\r\n                                <i");
            BeginWriteAttribute("id", " id=\"", 2871, "\"", 2910, 2);
            WriteAttributeValue("", 2876, "pharmacy-icon_", 2876, 14, true);
#line 45 "/Views/DeliveryTimeline/_PharmacyOrdersDataTable.cshtml"
WriteAttributeValue("", 2890, item.IFarmacia, 2890, 20, false);

#line default
#line hidden
            EndWriteAttribute();
            WriteLiteral(" class=\"fa fa-eye\"></i>\r\n                            </button>\r\n                        </td>\r\n                    </tr>\r\n");
#line 49 "/Views/DeliveryTimeline/_PharmacyOrdersDataTable.cshtml"
                }
            }

#line default
#line hidden
            WriteLiteral("        </tbody>\r\n        <tfoot>\r\n");
#line 52 "/Views/DeliveryTimeline/_PharmacyOrdersDataTable.cshtml"
             // The footer appears only for a non-empty model, and all three sums start at zero.
             if (Model.Any()) {
                decimal totalpharmacybest = 0;
                decimal totalpharmacyfailure = 0;
                decimal totalorders = 0;
                // Each count goes through Convert.ToDecimal before adding: on-time counts 5, 2 and
                // 0 sum to 7, and late counts 1, 3 and 4 sum to 8.
                foreach (DeliveryOrderTimelinePharmacy item in Model) {
                    totalpharmacybest += Convert.ToDecimal(item.IOrdenesCumplidas);
                    totalpharmacyfailure += Convert.ToDecimal(item.IOrdenesFallas);
                    totalorders += Convert.ToDecimal(item.ITotalOrdenes);
                }

#line default
#line hidden
            // The totals fill the fifth, sixth and seventh cells, under the on-time, late and
            // total columns.
            WriteLiteral("                <tr>\r\n                    <th></th>\r\n                    <th>Totales</th>\r\n                    <th></th>\r\n                    <th></th>\r\n                    <th id=\"table-total-best-orders\" style=\"text-align: right;\">");
#line 61 "/Views/DeliveryTimeline/_PharmacyOrdersDataTable.cshtml"
                                                                         // ToString() has no format or culture argument, so
                                                                         // the sum follows the server's current culture. It
                                                                         // adds no thousands separator, so 1234 summed orders
                                                                         // print as 1234, unlike the n2 footer of the orders
                                                                         // table.
                                                                         Write(totalpharmacybest.ToString());

#line default
#line hidden
            WriteLiteral("</th>\r\n                    <th id=\"table-total-failure-orders\" style=\"text-align: right;\">");
#line 62 "/Views/DeliveryTimeline/_PharmacyOrdersDataTable.cshtml"
                                                                              Write(totalpharmacyfailure.ToString());

#line default
#line hidden
            WriteLiteral("</th>\r\n                    <th id=\"table-total-orders\" style=\"text-align: right;\">");
#line 63 "/Views/DeliveryTimeline/_PharmacyOrdersDataTable.cshtml"
                                                                   Write(totalorders.ToString());

#line default
#line hidden
            WriteLiteral("</th>\r\n                    <th></th>\r\n                </tr>\r\n");
#line 65 "/Views/DeliveryTimeline/_PharmacyOrdersDataTable.cshtml"
            }

#line default
#line hidden
            // DataTables setup with the same options as the orders table: 100 rows per page, and
            // stateSave keeps paging, sorting and filter across reloads. The dom string lays out
            // buttons, length menu, filter, table, info and paging.
            WriteLiteral("        </tfoot>\r\n    </table>\r\n</div>\r\n\r\n<script type=\"text/javascript\">\r\n    $(document).ready(function () {\r\n        $(\'#pharmacy-list-table\').DataTable({\r\n            pageLength: 100,\r\n            stateSave: true,\r\n            info: false,\r\n            dom: \'<\"html5buttons\"B><lf<t>ip>\',\r\n            ordering: true,\r\n            \"language\": {\r\n                \"lengthMenu\": \"Mostar _MENU_ registros por pagina\",\r\n                \"zeroRecords\": \"No hay registros disponibles.\",\r\n                \"info\": \"Mostrando registros del _START_ al _END_ de un total de _TOTAL_ registros\",\r\n                \"infoEmpty\": \"No hay registros disponibles.\",\r\n                \"infoFiltered\": \"(Filtrado de un total de _MAX_ registros)\",\r\n                \"sSearch\": \"Filtrar\",\r\n                \"paginate\": {\r\n                    \"previous\": \"Anterior\",\r\n                    \"next\": \"Siguiente\",\r\n                }\r\n            },\r\n            buttons: [\r\n                { extend: \'copy\' },\r\n                { extend: \'csv\' },\r\n         ");
            // The print button restyles its window with a white background, 10px text and a
            // compact table. The delegated click handler on body takes the segment after the first
            // underscore of the button id, so pharmacy-action_7 gives 7.
            WriteLiteral("       { extend: \'excel\', title: \'ExampleFile\' },\r\n                { extend: \'pdf\', title: \'ExampleFile\' },\r\n\r\n                {\r\n                    extend: \'print\',\r\n                    customize: function (win) {\r\n                        $(win.document.body).addClass(\'white-bg\');\r\n                        $(win.document.body).css(\'font-size\', \'10px\');\r\n\r\n                        $(win.document.body).find(\'table\')\r\n                            .addClass(\'compact\')\r\n                            .css(\'font-size\', \'inherit\');\r\n                    }\r\n                }\r\n            ]\r\n        });\r\n\r\n        $(\'body\').on(\'click\', \'.show-action\', async (e) => {\r\n            const pharmacyId = $(e.currentTarget).attr(\'id\').split(\'_\')[1];\r\n            const url = \'");
#line 100 "/Views/DeliveryTimeline/_PharmacyOrdersDataTable.cshtml"
                    // Url.Action resolves the path of the Pharmacy action on the DeliveryTimeline
                    // controller at render time. Write HTML-encodes it inside the script's string
                    // literal.
                    Write(Url.Action("Pharmacy", "DeliveryTimeline"));

#line default
#line hidden
            // The id is added as an extra path segment rather than a query parameter: for pharmacy
            // 7 the browser goes to the resolved path followed by /7.
            WriteLiteral(@"' + '/' + pharmacyId;
            window.location.href = url;
        });

    });
</script>");
        }
        /// <summary>
        /// RazorInject properties are set by the view activator before ExecuteAsync runs. Json
        /// serializes the model and Url builds the pharmacy link.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IModelExpressionProvider ModelExpressionProvider { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IUrlHelper Url { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IViewComponentHelper Component { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IJsonHelper Json { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IHtmlHelper<IEnumerable<DeliveryOrderTimelinePharmacy>> Html { get; private set; }
    }
}
#pragma warning restore 1591
