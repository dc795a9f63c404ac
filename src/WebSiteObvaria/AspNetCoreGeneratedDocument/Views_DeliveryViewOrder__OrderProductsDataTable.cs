/*
 * Renders a delivery order's product lines as an HTML table and adds a script that turns it into a
 * DataTables grid and keeps the amounts in step with the dispatched quantity. For each order
 * detail, the server writes the stored price, availability, requested quantity, VAT, amount and
 * total. It also writes unrounded per-unit values in data- attributes. When the document is ready,
 * the script reads each row's quantity input and multiplies it by those per-unit values. It then
 * rewrites the row's VAT, amount and total cells and sums them into page-wide totals. Every
 * quantity change repeats that pass over all rows, so the class and data- attribute names written
 * here must match the script's selectors.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    #line default
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.Encodings.Web;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    #line 1 "/Views/_ViewImports.cshtml"
    
    #line default
    #line hidden
    #line 1 "/Views/_ViewImports.cshtml"
    using Microsoft.AspNetCore.Mvc.Rendering;
    
    #line default
    #line hidden
    #line 3 "/Views/_ViewImports.cshtml"
    
    #line default
    #line hidden
    #line 1 "/Views/DeliveryViewOrder/_OrderProductsDataTable.cshtml"
    using System.Globalization;
    
    #line default
    #line hidden
    /// <summary>
    /// Pairs each listed view path with a SHA-256 checksum of its source, as metadata for the Razor
    /// hosting layer.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"fc1a33bc26d3ebe0676fb68ea19293fbcc6bd3b512e2c2a1ff72256c27ca9d0f", @"/Views/DeliveryViewOrder/_OrderProductsDataTable.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"9cfd9d6a2f587c5fe964bdf54b0cc3c633ec8a6e47b88eb7537208dec9ec656e", @"/Views/_ViewImports.cshtml")]
    internal sealed class Views_DeliveryViewOrder__OrderProductsDataTable : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<IEnumerable<Obvaria.Core.FrameWork.Models.DeliveryOrderDetail>>
    {
        #pragma warning disable 1998
        /// <summary>
        /// Writes the whole fragment in one synchronous pass: the header, one row per model item,
        /// then the script; nothing is awaited, so the returned task is already complete when the
        /// method returns.
        /// </summary>
        public override async Task ExecuteAsync()
        {
            // The header declares nine columns, the seventh hidden. Each body row below must emit
            // nine cells in the same order, because DataTables expects every row to match the
            // header's column count and the script's columnDefs address columns by index.
            WriteLiteral("<div class=\"table-responsive\">\r\n    <table id=\"order-table\" class=\"table table-hover dataTables-example\">\r\n        <thead>\r\n            <tr>\r\n                <th>Producto</th>\r\n                <th>Precio</th>\r\n                <th>Disp.</th>\r\n                <th>Cant. sol.</th>\r\n                <th>Cant. desp.</th>\r\n                <th>IVA</th>\r\n                <th style=\"display: none;\"></th>\r\n                <th>Monto</th>\r\n                <th>Total</th>\r\n            </tr>\r\n        </thead>\r\n        <tbody>\r\n");
#nullable restore
#line 21 "/Views/DeliveryViewOrder/_OrderProductsDataTable.cshtml"
             // An empty model writes no rows, which leaves tbody empty so DataTables shows its
             // zeroRecords text. Any() is called on Model directly, so Model must not be null.
             if (Model.Any())
            {
                foreach (var item in Model)
                {
                    // Line amount from the dispatched quantity and the unit price, shown in the
                    // Monto column until the script runs; for example, 4 × 2.50 gives 10.00.
                    decimal totalUnitario = (decimal)item.ICantidad * item.NPrecio;
                    // Dividing that amount back by the quantity returns NPrecio, as in 10.00 / 4 =
                    // 2.50. The quantity test guards the division, since dividing a decimal by
                    // zero throws.
                    decimal montoUnitario = item.ICantidad > 0 ? totalUnitario / (decimal)item.ICantidad : item.NPrecio;
                    // The unit values divide stored totals by the dispatched quantity. A zero
                    // quantity takes the line's unit price and unit VAT, so a quantity typed later
                    // into that row still totals.
                    decimal ivaUnitario = item.ICantidad > 0 ? item.NAlicuotaTotal / (decimal)item.ICantidad : item.NAlicuota;
                    // Per-unit total including VAT, taken from the stored line total; for example,
                    // an NMontoTotal of 11.60 over 4 units gives 2.90. A zero quantity falls back
                    // to the price plus the unit VAT.
                    decimal totalUnitarioFinal = item.ICantidad > 0 ? item.NMontoTotal / (decimal)item.ICantidad : item.NPrecio + item.NAlicuota;

#line default
#line hidden
#nullable disable
            WriteLiteral("                    <tr");
            // The row id joins the fixed prefix with the product id, giving for example row-17.
            BeginWriteAttribute("id", " id=\"", 1170, "\"", 1198, 2);
            WriteAttributeValue("", 1175, "row-", 1175, 4, true);
#nullable restore
#line 31 "/Views/DeliveryViewOrder/_OrderProductsDataTable.cshtml"
// The product id is written as an expression value rather than a literal, so it passes through the
// page's HTML encoder.
WriteAttributeValue("", 1179, item.IProducto, 1179, 19, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(">\r\n                        <td");
            // Same prefix-plus-product-id scheme as the row id, applied to the description cell.
            BeginWriteAttribute("id", " id=\"", 1229, "\"", 1269, 2);
            WriteAttributeValue("", 1234, "orderdetailcell-", 1234, 16, true);
#nullable restore
#line 33 "/Views/DeliveryViewOrder/_OrderProductsDataTable.cshtml"
WriteAttributeValue("", 1250, item.IProducto, 1250, 19, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(" class=\"cell-detail-description\">\r\n                            <span class=\"order-detail-description\">");
#nullable restore
#line 34 "/Views/DeliveryViewOrder/_OrderProductsDataTable.cshtml"
                                                              // Write HTML-encodes the description, so any markup
                                                              // characters in it appear as text.
                                                              Write(item.VDescripcion);

#line default
#line hidden
#nullable disable
            WriteLiteral("</span>\r\n                        </td>\r\n                        <td class=\"order-cell-detail-price\" style=\"text-align: right;\">\r\n                            <span class=\"order-detail-price\">");
#nullable restore
#line 37 "/Views/DeliveryViewOrder/_OrderProductsDataTable.cshtml"
                                                        // The price uses n2 with the invariant culture,
                                                        // giving two decimals, a dot separator and comma
                                                        // grouping, so 1234.5 shows as 1,234.50 whatever the
                                                        // server's culture is.
                                                        Write(item.NPrecio.ToString("n2", CultureInfo.InvariantCulture));

#line default
#line hidden
#nullable disable
            WriteLiteral("</span>\r\n                        </td>\r\n                        <td class=\"order-cell-detail-availability\" style=\"text-align: right;\">\r\n                            <span class=\"order-detail-availability\">");
#nullable restore
#line 40 "/Views/DeliveryViewOrder/_OrderProductsDataTable.cshtml"
                                                               // Availability is shown here and also caps the
                                                               // quantity input through its max attribute further
                                                               // down.
                                                               Write(item.IDisponibilidad);

#line default
#line hidden
#nullable disable
            WriteLiteral("</span>\r\n                        </td>\r\n                        <td class=\"order-cell-detail-request\" style=\"text-align: right;\">\r\n                            <span class=\"order-detail-request\">");
#nullable restore
#line 43 "/Views/DeliveryViewOrder/_OrderProductsDataTable.cshtml"
                                                          // The requested quantity is for display only; the
                                                          // editable figure is the dispatched quantity in the
                                                          // next cell.
                                                          Write(item.ICantidadSolicitada);

#line default
#line hidden
#nullable disable
            WriteLiteral("</span>\r\n                        </td>\r\n                        <td class=\"order-cell-detail-quantity\" style=\"text-align: right;\">\r\n                            <input");
            BeginWriteAttribute("id", " id=\"", 2264, "\"", 2310, 2);
            // The input id uses the product id, but the script reads the quantity by class within
            // each row, not by this id.
            WriteAttributeValue("", 2269, "order-detail-quantity-", 2269, 22, true);
#nullable restore
#line 46 "/Views/DeliveryViewOrder/_OrderProductsDataTable.cshtml"
WriteAttributeValue("", 2291, item.IProducto, 2291, 19, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            // The order-quantity-product class is the hook for the script's change handler and its
            // quantity lookup. A min of 0 and a max set from availability bound the browser's
            // number control.
            WriteLiteral(" class=\"order-quantity-product\" style=\"width: 100%; text-align: right;\" type=\"number\" min=\"0\"");
            BeginWriteAttribute("value", " value=\"", 2404, "\"", 2431, 1);
#nullable restore
#line 46 "/Views/DeliveryViewOrder/_OrderProductsDataTable.cshtml"
// The input starts at the stored dispatched quantity, which is the quantity the unit values above
// were derived from.
WriteAttributeValue("", 2412, item.ICantidad, 2412, 19, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            BeginWriteAttribute("max", " max=\"", 2432, "\"", 2463, 1);
#nullable restore
#line 46 "/Views/DeliveryViewOrder/_OrderProductsDataTable.cshtml"
WriteAttributeValue("", 2438, item.IDisponibilidad, 2438, 25, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(" />\r\n                        </td>\r\n\r\n                        <td class=\"order-cell-detail-total-iva\" style=\"text-align: right;\">\r\n                            <span class=\"order-detail-total-iva\">");
#nullable restore
#line 50 "/Views/DeliveryViewOrder/_OrderProductsDataTable.cshtml"
                                                            // The VAT total uses n2 in the current culture; on
                                                            // load the script replaces it with quantity ×
                                                            // data-iva-unitario.
                                                            Write(item.NAlicuotaTotal.ToString("n2"));

#line default
#line hidden
#nullable disable
            // Hidden column that carries the unit VAT for the script; it matches the hidden header
            // cell so the column counts stay aligned.
            WriteLiteral("</span>\r\n                        </td>\r\n                        <td class=\"order-cell-detail-iva\" style=\"display: none;\">\r\n                            <span");
            BeginWriteAttribute("id", " id=\"", 2855, "\"", 2883, 2);
            WriteAttributeValue("", 2860, "iva-", 2860, 4, true);
#nullable restore
#line 52 "/Views/DeliveryViewOrder/_OrderProductsDataTable.cshtml"
// The script finds this span by its order-detail-iva class within each row, not by this id.
WriteAttributeValue("", 2864, item.NAlicuota, 2864, 19, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(" class=\"order-detail-iva\"\r\n                                  data-iva-unitario=\"");
#nullable restore
#line 53 "/Views/DeliveryViewOrder/_OrderProductsDataTable.cshtml"
                                              // The invariant culture keeps a dot decimal and no
                                              // group separator, so the script's parseFloat reads
                                              // the whole value. "n2" would write 1234.5 as
                                              // "1,234.50", which parseFloat reads as 1.
                                              Write(ivaUnitario.ToString(CultureInfo.InvariantCulture));

#line default
#line hidden
#nullable disable
            WriteLiteral("\">");
#nullable restore
#line 53 "/Views/DeliveryViewOrder/_OrderProductsDataTable.cshtml"
                                                                                                                    // The visible text of the hidden cell is the stored
                                                                                                                    // unit VAT in n2; the script ignores it and reads
                                                                                                                    // the data attribute instead.
                                                                                                                    Write(item.NAlicuota.ToString("n2"));

#line default
#line hidden
#nullable disable
            WriteLiteral("</span>\r\n                        </td>\r\n                        <td class=\"order-cell-detail-amount\" style=\"text-align: right;\">\r\n                            <span class=\"order-detail-amount\"\r\n                                  data-monto-unitario=\"");
#nullable restore
#line 56 "/Views/DeliveryViewOrder/_OrderProductsDataTable.cshtml"
                                                  // Unit amount for the script, written with the
                                                  // invariant culture for the same parseFloat reason
                                                  // as the VAT attribute above.
                                                  Write(montoUnitario.ToString(CultureInfo.InvariantCulture));

#line default
#line hidden
#nullable disable
            WriteLiteral("\">\r\n                                ");
#nullable restore
#line 57 "/Views/DeliveryViewOrder/_OrderProductsDataTable.cshtml"
                           // Initial amount text; the script overwrites it on load, so it only
                           // shows until the ready handler fires.
                           Write(totalUnitario.ToString("n2"));

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n                            </span>\r\n                        </td>\r\n                        <td class=\"order-cell-detail-total\" style=\"text-align: right;\">\r\n                            <span class=\"order-detail-total\"\r\n                                  data-total-unitario=\"");
#nullable restore
#line 61 "/Views/DeliveryViewOrder/_OrderProductsDataTable.cshtml"
                                                 // Unit values are written unrounded, so browser
                                                 // totals match stored totals. For example, 10.00
                                                 // over 3 gives 3.333..., and 3 × 3.333... shows 10.00.
                                                 Write(totalUnitarioFinal.ToString(CultureInfo.InvariantCulture));

#line default
#line hidden
#nullable disable
            WriteLiteral("\">\r\n                                ");
#nullable restore
#line 62 "/Views/DeliveryViewOrder/_OrderProductsDataTable.cshtml"
                           // Stored line total, shown until the script replaces it with quantity ×
                           // data-total-unitario.
                           Write(item.NMontoTotal.ToString("n2"));

#line default
#line hidden
#nullable disable
            // The row ends after its ninth cell, matching the header's nine columns.
            WriteLiteral("\r\n                            </span>\r\n                        </td>\r\n                    </tr>\r\n");
#nullable restore
#line 66 "/Views/DeliveryViewOrder/_OrderProductsDataTable.cshtml"
                }
            }

#line default
#line hidden
#nullable disable
            // Sets up DataTables with paging, search and info turned off and state saved in the
            // browser. Rows start sorted by column 1, the price, ascending, and columns 0 and 3
            // cannot be sorted. calculateAmount runs once on ready and again on each quantity
            // change, through a handler delegated from body. Each pass parses #rate-pay with its
            // first comma removed, treats a rate of 0 or less as 1, recomputes every row and fills
            // the page totals. For example, a 100.00 total at a rate of 36.5 shows 2.7397 in
            // #total-total-usd, 3.00 in #total-igtf and 103.00 in #total-total-igtf.
            WriteLiteral("        </tbody>\r\n    </table>\r\n</div>\r\n\r\n<script type=\"text/javascript\">\r\n    $(document).ready(function () {\r\n        $(\'#order-table\').DataTable({\r\n            pageLength: 100,\r\n            stateSave: true,\r\n            info: false,\r\n            paging: false,\r\n            searching: false,\r\n            \"language\": {\r\n                \"zeroRecords\": \"No hay registros disponibles.\",\r\n                \"infoEmpty\": \"No hay registros disponibles.\",\r\n            },\r\n            \"aaSorting\": [[1, \"asc\"]],\r\n            \"columnDefs\": [{ \"className\": \"text-center\", \"targets\": [2, 3] },\r\n            { \"className\": \"tooltip-demo\", \"targets\": [1] },\r\n            { \"orderable\": false, \"targets\": [0, 3] }]\r\n        });\r\n\r\n        $(\'button\').tooltip();\r\n\r\n        init();\r\n\r\n        function init() {\r\n            calculateAmount();\r\n            $(\'#order-table\')?.removeAttr(\'style\');\r\n        };\r\n\r\n        $(\'body\').on(\'change\', \'.order-quantity-product\', (e) => {\r\n            calculateAmount();\r\n        });\r\n\r\n        function calculateAmount() {\r\n            let totalPay = 0;\r\n            let totalIva = 0;\r\n            let totalTotal = 0;\r\n            let totalQuantity = 0;\r\n\r\n            let rate = parseFloat($(\'#rate-pay\').text().replace(\',\', \'\'));\r\n            rate = (rate <= 0 || rate == null) ? 1 : rate;\r\n\r\n            $(\'#order-table tbody tr\').each(function() {\r\n                const $row = $(this);\r\n                const quantity = parseFloat($row.find(\'.order-quantity-product\').val() || 0);\r\n\r\n                // Tomar los valores unitarios guardados como data\r\n                const montoUnitario = parseFloat($row.find(\'.order-detail-amount\').data(\'monto-unitario\') || 0);\r\n                const ivaUnitario = parseFloat($row.find(\'.order-detail-iva\').data(\'iva-unitario\') || 0);\r\n                const totalUnitario = parseFloat($row.find(\'.order-detail-total\').data(\'total-unitario\') || 0);\r\n\r\n                const productPay = quantity * montoUnitario;\r\n                const productIva = quantity * ivaUnitario;\r\n                const productTotal = quantity * totalUnitario;\r\n\r\n                $row.find(\'.order-detail-total-iva\').text(formatNumber(productIva));\r\n                $row.find(\'.order-detail-amount\').text(formatNumber(productPay));\r\n                $row.find(\'.order-detail-total\').text(formatNumber(productTotal));\r\n\r\n                totalPay += productPay;\r\n                totalIva += productIva;\r\n                totalTotal += productTotal;\r\n                totalQuantity += quantity;\r\n            });\r\n\r\n            $(\'#total-pay\').text(formatNumber(totalPay));\r\n            $(\'#total-iva\').text(formatNumber(totalIva));\r\n            $(\'#total-total\').text(formatNumber(totalTotal));\r\n\r\n            $(\'#total-total-usd\').text(formatNumber((totalTotal / rate), 4));\r\n\r\n            const totalIgtf = totalTotal * 0.03;\r\n            $(\'#total-igtf\').text(formatNumber(totalIgtf));\r\n            $(\'#total-total-igtf\').text(formatNumber(totalTotal + totalIgtf));\r\n        };\r\n\r\n        function formatNumber(number = 0, digits = 2) {\r\n            return parseFloat(number).toLocaleString(\'en-US\', { minimumFractionDigits: digits, maximumFractionDigits: digits });\r\n        }\r\n\r\n        function parseFormattedNumber(text) {\r\n            return parseFloat(text.replace(/,/g, \'\'));\r\n        }\r\n    });\r\n</script>");
        }
        #pragma warning restore 1998
        /// <summary>
        /// Each RazorInject property is assigned by the view engine from dependency injection when
        /// the page is activated, before ExecuteAsync runs.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IModelExpressionProvider ModelExpressionProvider { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IUrlHelper Url { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IViewComponentHelper Component { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IJsonHelper Json { get; private set; }
        /// <summary>
        /// Html is typed to the same model as the page, so its helpers see the list of order
        /// details.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IHtmlHelper<IEnumerable<Obvaria.Core.FrameWork.Models.DeliveryOrderDetail>> Html { get; private set; }
    }
}
#pragma warning restore 1591
