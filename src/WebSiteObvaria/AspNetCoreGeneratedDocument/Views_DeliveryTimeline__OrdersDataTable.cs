/*
 * Builds the HTML for a table of delivery orders from a sequence of DeliveryOrderTimeline items,
 * then adds a script. The script turns the table into a paged, sortable DataTable with export
 * buttons and sends the browser to an order's detail page when its eye button is clicked.
 * ExecuteAsync writes everything in document order: header, one row per order, a footer with the
 * amount total and order count, then the script. Each element id in a row ends in an underscore
 * plus the order number, and the click handler gets the number back by splitting on that
 * underscore. Model is enumerated several times, by Any, both loops and Count.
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
    #line 1 "/Views/DeliveryTimeline/_OrdersDataTable.cshtml"
using System.Globalization;

#line default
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
#line 2 "/Views/DeliveryTimeline/_OrdersDataTable.cshtml"
using Obvaria.Core.FrameWork.Models;

#line default
#line hidden
    /// <summary>
    /// The two SHA-256 checksums identify the contents of the view and of the shared imports file
    /// that this page class renders.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"d90fd4fdbe62caf1f54d224d02bb22c7ffa4edc00f6661fb716d6a12eb55b340", @"/Views/DeliveryTimeline/_OrdersDataTable.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"9cfd9d6a2f587c5fe964bdf54b0cc3c633ec8a6e47b88eb7537208dec9ec656e", @"/Views/_ViewImports.cshtml")]
    internal sealed class Views_DeliveryTimeline__OrdersDataTable : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<IEnumerable<DeliveryOrderTimeline>>
    {
        /// <summary>
        /// Output goes to the page's writer in call order, so moving a WriteLiteral or attribute
        /// call moves that text in the HTML. Markup opened in one literal is often closed in a
        /// later one.
        /// </summary>
        public override async Task ExecuteAsync()
        {
            // The header defines eight columns. Each body row and each footer row below also
            // writes eight cells, which DataTables needs for its column model.
            WriteLiteral("<div id=\"table-box\" class=\"table-responsive\">\r\n    <table id=\"order-list-table\" class=\"table table-hover dataTables-delivery\">\r\n        <thead>\r\n            <tr>\r\n                <th>Num. Orden</th>\r\n                <th>Documento</th>\r\n                <th>Cliente</th>\r\n                <th>Teléfono</th>\r\n                <th>Dirección</th>\r\n                <th>Fecha</th>\r\n                <th>Monto</th>\r\n                <th>Acciones</th>\r\n            </tr>\r\n        </thead>\r\n        <tbody>\r\n");
#line 21 "/Views/DeliveryTimeline/_OrdersDataTable.cshtml"
             // With an empty model no body rows and no footer rows are written, leaving tbody and
             // tfoot empty.
             if (Model.Any()) {
                foreach (DeliveryOrderTimeline item in Model) {

#line default
#line hidden
            WriteLiteral("                    <tr");
            // BeginWriteAttribute opens the attribute, and its last argument, 2, is how many
            // WriteAttributeValue calls follow before EndWriteAttribute: here a fixed prefix and
            // the order number.
            BeginWriteAttribute("id", " id=\"", 733, "\"", 770, 2);
            // The literal part (true flag) is written unchanged; with order 42 the finished
            // attribute is id="order-row_42".
            WriteAttributeValue("", 738, "order-row_", 738, 10, true);
#line 23 "/Views/DeliveryTimeline/_OrdersDataTable.cshtml"
// The false flag marks a value from code, which is HTML-encoded before it is written.
WriteAttributeValue("", 748, item.IOrdenDelivery, 748, 22, false);

#line default
#line hidden
            EndWriteAttribute();
            BeginWriteAttribute("style", " style=\"", 771, "\"", 847, 2);
            WriteAttributeValue("", 779, "background-color:", 779, 17, true);
#line 23 "/Views/DeliveryTimeline/_OrdersDataTable.cshtml"
// Only ICumple equal to 1 keeps the row background transparent; 0 or any other value paints it
// #ffc9cb. The single-space prefix yields "background-color: #ffc9cb".
WriteAttributeValue(" ", 796, item.ICumple==1 ? "transparent": "#ffc9cb", 797, 50, false);

#line default
#line hidden
            EndWriteAttribute();
            WriteLiteral(">\r\n                        <td class=\"cell-order\">\r\n                            <span");
            BeginWriteAttribute("id", " id=\"", 933, "\"", 966, 2);
            WriteAttributeValue("", 938, "order_", 938, 6, true);
#line 25 "/Views/DeliveryTimeline/_OrdersDataTable.cshtml"
WriteAttributeValue("", 944, item.IOrdenDelivery, 944, 22, false);

#line default
#line hidden
            EndWriteAttribute();
            WriteLiteral(" class=\"order-id\">");
#line 25 "/Views/DeliveryTimeline/_OrdersDataTable.cshtml"
                                                                               // The D6 format pads with leading zeros to six
                                                                               // digits, so 42 shows as 000042, while a seven-digit
                                                                               // number such as 1234567 is shown whole. D is valid
                                                                               // only for integral types.
                                                                               Write(item.IOrdenDelivery.ToString("D6"));

#line default
#line hidden
            WriteLiteral("</span>\r\n                        </td>\r\n                        <td class=\"cell-order-document\">\r\n                            <span");
            BeginWriteAttribute("id", " id=\"", 1153, "\"", 1195, 2);
            WriteAttributeValue("", 1158, "order-document_", 1158, 15, true);
#line 28 "/Views/DeliveryTimeline/_OrdersDataTable.cshtml"
WriteAttributeValue("", 1173, item.IOrdenDelivery, 1173, 22, false);

#line default
#line hidden
            EndWriteAttribute();
            WriteLiteral(" class=\"order-document\" style=\"font-weight: bold;\">");
#line 28 "/Views/DeliveryTimeline/_OrdersDataTable.cshtml"
                                                                                                                            // Write HTML-encodes the reference text, so markup
                                                                                                                            // characters in it appear as text rather than tags;
                                                                                                                            // the client, phone and address cells below work the
                                                                                                                            // same way.
                                                                                                                            Write(item.VReferencia);

#line default
#line hidden
            WriteLiteral("</span>\r\n                        </td>\r\n                        <td class=\"cell-order-client\">\r\n                            <span");
            BeginWriteAttribute("id", " id=\"", 1395, "\"", 1435, 2);
            WriteAttributeValue("", 1400, "order-client_", 1400, 13, true);
#line 31 "/Views/DeliveryTimeline/_OrdersDataTable.cshtml"
WriteAttributeValue("", 1413, item.IOrdenDelivery, 1413, 22, false);

#line default
#line hidden
            EndWriteAttribute();
            WriteLiteral(" class=\"order-email-span\">");
#line 31 "/Views/DeliveryTimeline/_OrdersDataTable.cshtml"
                                                                                    Write(item.VCliente);

#line default
#line hidden
            WriteLiteral("</span>\r\n                        </td>\r\n                        <td class=\"cell-order-phone\" style=\"text-align: center;\">\r\n                            <span");
            BeginWriteAttribute("id", " id=\"", 1634, "\"", 1673, 2);
            WriteAttributeValue("", 1639, "order-phone_", 1639, 12, true);
#line 34 "/Views/DeliveryTimeline/_OrdersDataTable.cshtml"
WriteAttributeValue("", 1651, item.IOrdenDelivery, 1651, 22, false);

#line default
#line hidden
            EndWriteAttribute();
            WriteLiteral(" class=\"order-phone\">");
#line 34 "/Views/DeliveryTimeline/_OrdersDataTable.cshtml"
                                                                                   Write(item.VTelefono);

#line default
#line hidden
            WriteLiteral("</span>\r\n                        </td>\r\n                        <td class=\"cell-order-address\" style=\"text-align: left;\">\r\n                            <span");
            BeginWriteAttribute("id", " id=\"", 1868, "\"", 1909, 2);
            WriteAttributeValue("", 1873, "order-address_", 1873, 14, true);
#line 37 "/Views/DeliveryTimeline/_OrdersDataTable.cshtml"
WriteAttributeValue("", 1887, item.IOrdenDelivery, 1887, 22, false);

#line default
#line hidden
            EndWriteAttribute();
            WriteLiteral(" class=\"order-address-span\">");
#line 37 "/Views/DeliveryTimeline/_OrdersDataTable.cshtml"
                                                                                     Write(item.VDireccion);

#line default
#line hidden
            WriteLiteral("</span>\r\n                        </td>\r\n                        <td class=\"cell-order-date\" style=\"text-align: center;\">\r\n                            <span");
            BeginWriteAttribute("id", " id=\"", 2111, "\"", 2149, 2);
            WriteAttributeValue("", 2116, "order-date_", 2116, 11, true);
#line 40 "/Views/DeliveryTimeline/_OrdersDataTable.cshtml"
WriteAttributeValue("", 2127, item.IOrdenDelivery, 2127, 22, false);

#line default
#line hidden
            EndWriteAttribute();
            WriteLiteral(" class=\"order-date-span\">");
#line 40 "/Views/DeliveryTimeline/_OrdersDataTable.cshtml"
                                                                                 // The date is written without a format or culture
                                                                                 // argument, so its text follows the server's current
                                                                                 // culture, unlike the amount cells, which fix
                                                                                 // theirs.
                                                                                 Write(item.DFecha);

#line default
#line hidden
            WriteLiteral("</span>\r\n                        </td>\r\n                        <td class=\"cell-order-total\" style=\"text-align: right;\">\r\n                            <span");
            BeginWriteAttribute("id", " id=\"", 2344, "\"", 2382, 2);
            WriteAttributeValue("", 2349, "order-total", 2349, 11, true);
#line 43 "/Views/DeliveryTimeline/_OrdersDataTable.cshtml"
WriteAttributeValue("", 2360, item.IOrdenDelivery, 2360, 22, false);

#line default
#line hidden
            EndWriteAttribute();
            WriteLiteral(" class=\"order-failure-span\">");
#line 43 "/Views/DeliveryTimeline/_OrdersDataTable.cshtml"
                                                                                      // The n2 format with the invariant culture always
                                                                                      // uses a comma for thousands and a dot for decimals:
                                                                                      // 1234.5 becomes 1,234.50 whatever the server
                                                                                      // culture.
                                                                                      Write(item.NMontoTotal.ToString("n2", CultureInfo.InvariantCulture));

#line default
#line hidden
            // The action button carries class show-action, which the script's delegated click
            // handler selects on.
            WriteLiteral("</span>\r\n                        </td>\r\n                        <td class=\"cell-order-action\" style=\"text-align: center; display: flex; justify-content: space-around;\">\r\n                            <button");
            BeginWriteAttribute("id", " id=\"", 2680, "\"", 2720, 2);
            WriteAttributeValue("", 2685, "order-action_", 2685, 13, true);
#line 46 "/Views/DeliveryTimeline/_OrdersDataTable.cshtml"
WriteAttributeValue("", 2698, item.IOrdenDelivery, 2698, 22, false);

#line default
#line hidden
            EndWriteAttribute();
            WriteLiteral(" class=\"show-action\" style=\"margin-inline: 2px;\" type=\"button\">\r\n                                <i");
            BeginWriteAttribute("id", " id=\"", 2820, "\"", 2858, 2);
            // The icon inside the button gets its own id with the same underscore and order
            // number. The click handler reads the id of e.target, and that is the icon whenever
            // the icon itself is clicked.
            WriteAttributeValue("", 2825, "order-icon_", 2825, 11, true);
#line 47 "/Views/DeliveryTimeline/_OrdersDataTable.cshtml"
WriteAttributeValue("", 2836, item.IOrdenDelivery, 2836, 22, false);

#line default
#line hidden
            EndWriteAttribute();
            WriteLiteral(" class=\"fa fa-eye\"></i>\r\n                            </button>\r\n                        </td>\r\n                    </tr>\r\n");
#line 51 "/Views/DeliveryTimeline/_OrdersDataTable.cshtml"
                }
            }

#line default
#line hidden
            WriteLiteral("        </tbody>\r\n        <tfoot>\r\n");
#line 54 "/Views/DeliveryTimeline/_OrdersDataTable.cshtml"
             // The footer is written only when there is at least one order. totalbs starts at zero
             // and sums every NMontoTotal, so amounts 10.50, 20 and 4.25 give 34.75.
             if (Model.Any()) {
                decimal totalbs = 0;
                foreach (DeliveryOrderTimeline item in Model) {
                    totalbs += item.NMontoTotal;
                }

#line default
#line hidden
            // The totals row puts the sum in the seventh cell, under the Monto column, and keeps
            // eight cells in all.
            WriteLiteral("                <tr>\r\n                    <th></th>\r\n                    <th>Totales</th>\r\n                    <th></th>\r\n                    <th></th>\r\n                    <th></th>\r\n                    <th></th>\r\n                    <th id=\"table-total-bs\" style=\"text-align: right;\">");
#line 62 "/Views/DeliveryTimeline/_OrdersDataTable.cshtml"
                                                                 // The total uses the same n2 invariant format as
                                                                 // each row's amount, so 34.75 shows as 34.75 and
                                                                 // 1234.5 as 1,234.50.
                                                                 Write(totalbs.ToString("n2", CultureInfo.InvariantCulture));

#line default
#line hidden
            WriteLiteral("</th>\r\n                    <th></th>\r\n                </tr>\r\n                <tr>\r\n                    <th></th>\r\n                    <th>Cant. Órdenes</th>\r\n                    <th></th>\r\n                    <th></th>\r\n                    <th></th>\r\n                    <th></th>\r\n                    <th id=\"table-total-orders\" style=\"text-align: right;\">");
#line 71 "/Views/DeliveryTimeline/_OrdersDataTable.cshtml"
                                                                   // Count walks the sequence again instead of reusing
                                                                   // a loop, so it reports the number of items in
                                                                   // Model, such as 3 for the example above.
                                                                   Write(Model.Count());

#line default
#line hidden
            WriteLiteral("</th>\r\n                    <th></th>\r\n                </tr>\r\n");
#line 73 "/Views/DeliveryTimeline/_OrdersDataTable.cshtml"
            }

#line default
#line hidden
            // DataTables setup: 100 rows per page, and stateSave keeps paging, sorting and filter
            // in browser storage across reloads. The dom string places the buttons, length menu,
            // filter, table, info and paging, and the buttons offer copy, csv, excel, pdf and
            // print.
            WriteLiteral("        </tfoot>\r\n    </table>\r\n</div>\r\n\r\n<script type=\"text/javascript\">\r\n    $(document).ready(function () {\r\n        $(\'#order-list-table\').DataTable({\r\n            pageLength: 100,\r\n            stateSave: true,\r\n            info: false,\r\n            dom: \'<\"html5buttons\"B><lf<t>ip>\',\r\n            ordering: true,\r\n            \"language\": {\r\n                \"lengthMenu\": \"Mostar _MENU_ registros por pagina\",\r\n                \"zeroRecords\": \"No hay registros disponibles.\",\r\n                \"info\": \"Mostrando registros del _START_ al _END_ de un total de _TOTAL_ registros\",\r\n                \"infoEmpty\": \"No hay registros disponibles.\",\r\n                \"infoFiltered\": \"(Filtrado de un total de _MAX_ registros)\",\r\n                \"sSearch\": \"Filtrar\",\r\n                \"paginate\": {\r\n                    \"previous\": \"Anterior\",\r\n                    \"next\": \"Siguiente\",\r\n                }\r\n            },\r\n            buttons: [\r\n                { extend: \'copy\' },\r\n                { extend: \'csv\' },\r\n   ");
            // The print button restyles its window with a white background, 10px body text and a
            // compact table. The click handler is delegated from body, so it also fires for
            // .show-action buttons added after load. It takes the id segment after the first
            // underscore, so order-action_42 or order-icon_42 both give 42, and it returns early
            // when that text is blank.
            WriteLiteral(@"             { extend: 'excel', title: 'ExampleFile' },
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

        $('body').on('click', '.show-action', async (e) => {
            e.preventDefault();

            const Id = $(e.target).attr('id').split('_')[1];

            if (Id.trim().length <= 0) {
                return false;
            }

            const url = '");
#line 109 "/Views/DeliveryTimeline/_OrdersDataTable.cshtml"
                    // Url.Action resolves the path of the OrderDetail action on the
                    // DeliveryViewOrder controller at render time. Write HTML-encodes that path
                    // before it lands inside the script's string literal.
                    Write(Url.Action("OrderDetail", "DeliveryViewOrder"));

#line default
#line hidden
            // The order number is sent as the IdOrderDetail query parameter, as in the resolved
            // path plus ?IdOrderDetail=42, and the browser navigates there directly.
            WriteLiteral(@"' + '?IdOrderDetail=' + Id;
            // $(""#formDeliveryOrderView"").attr('action', url);
            // $(""#formDeliveryOrderView"").find('#hdIdDeliveryOrder').val(Id);
            // $(""#formDeliveryOrderView"").submit();
            window.location.href = url;
        });

    });
</script>");
        }
        /// <summary>
        /// Properties marked RazorInject are assigned by the view activator before ExecuteAsync
        /// runs. Url is the one this page reads, to build the detail link.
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
        public IHtmlHelper<IEnumerable<DeliveryOrderTimeline>> Html { get; private set; }
    }
}
#pragma warning restore 1591
