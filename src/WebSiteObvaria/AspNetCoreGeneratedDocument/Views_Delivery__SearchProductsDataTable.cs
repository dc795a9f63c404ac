/*
 * Renders product-per-pharmacy search results as an HTML table, followed by a script that turns
 * the table into a paged, sortable DataTables grid with export buttons. ExecuteAsync writes the
 * header, then one row per model item, building element ids from the item's product, pharmacy and
 * active-principle ids so scripts can locate cells and buttons. Each row ends with an add button
 * and a bell button. Their enabled state and icon colour depend on the row's stock and on whether
 * ViewBag.PharmacyId matches the row's pharmacy. The model, ViewBag and the injected helpers must
 * all be set before ExecuteAsync runs.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Collections.Generic;

    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"c6832e2f994db7452229de4a37c78c2b61ead9e485e80262b35ed5010bc90e76", @"/Views/Delivery/_SearchProductsDataTable.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"9cfd9d6a2f587c5fe964bdf54b0cc3c633ec8a6e47b88eb7537208dec9ec656e", @"/Views/_ViewImports.cshtml")]
    internal sealed class Views_Delivery__SearchProductsDataTable : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<IEnumerable<Obvaria.Core.FrameWork.Models.ProductPharmacyDto>>
    {
        #pragma warning disable 1998
        /// <summary>
        /// Called once per render. Every write is appended in call order to the page output, so
        /// moving any two writes reorders the HTML. Nothing is awaited, which is why warning 1998
        /// is switched off around this method.
        /// </summary>
        public override async Task ExecuteAsync()
        {
            // Seven header cells are written here, so each row below must also write exactly seven
            // cells, or DataTables cannot match body cells to columns.
            WriteLiteral("<div class=\"table-responsive\">\r\n    <table id=\"table-search\" class=\"table table-hover dataTables-search\">\r\n        <thead>\r\n            <tr>\r\n                <th>Farmacia</th>\r\n                <th>Producto</th>\r\n                <th>Principio Activo</th>\r\n                <th>Existencia</th>\r\n                <th>Precio</th>\r\n                <th>Precio USD</th>\r\n                <th>Acciones</th>\r\n            </tr>\r\n        </thead>\r\n        <tbody>\r\n");
#nullable restore
#line 16 "/Views/Delivery/_SearchProductsDataTable.cshtml"
             // Any is called on Model directly, so the model must not be null. An empty model
             // writes no rows, and DataTables then shows its "zeroRecords" text.
             if (Model.Any())
            {
                // Rows are written in the model's enumeration order. Any sorting after that is
                // done by DataTables in the browser.
                foreach (var item in Model)
                {

#line default
#line hidden
#nullable disable
            WriteLiteral("                <tr");
            // In these attribute calls the numeric arguments are positions and lengths in the view
            // source, not output. The count of 2 matches the two values written before
            // EndWriteAttribute, a literal prefix and the item value.
            BeginWriteAttribute("id", " id=\"", 685, "\"", 713, 2);
            WriteAttributeValue("", 690, "row-", 690, 4, true);
#nullable restore
#line 20 "/Views/Delivery/_SearchProductsDataTable.cshtml"
// The false flag marks this as a runtime value, which is HTML-encoded. The row id depends only on
// the product, so the same product listed for two pharmacies gives two rows with the same id.
WriteAttributeValue("", 694, item.IProducto, 694, 19, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(">\r\n                    <td");
            BeginWriteAttribute("id", " id=\"", 740, "\"", 778, 2);
            WriteAttributeValue("", 745, "pharmacy-cell-", 745, 14, true);
#nullable restore
#line 21 "/Views/Delivery/_SearchProductsDataTable.cshtml"
// The pharmacy cell is keyed by pharmacy id, so every row from one pharmacy shares this id.
WriteAttributeValue("", 759, item.IFarmacia, 759, 19, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(" class=\"product-cell-search-pharmacy\">\r\n                        <span class=\"product-search-date\">");
#nullable restore
#line 22 "/Views/Delivery/_SearchProductsDataTable.cshtml"
                                                     // Write HTML-encodes the pharmacy name, so any
                                                     // markup characters in it appear as text.
                                                     Write(item.VFarmacia);

#line default
#line hidden
#nullable disable
            WriteLiteral("</span>\r\n                    </td>\r\n                    <td class=\"product-cell-search-description\"");
            BeginWriteAttribute("id", " id=\"", 995, "\"", 1032, 2);
            WriteAttributeValue("", 1000, "product-cell-", 1000, 13, true);
#nullable restore
#line 24 "/Views/Delivery/_SearchProductsDataTable.cshtml"
// This cell id repeats "product-cell-" plus the product id, with the same repetition across
// pharmacies as the row id.
WriteAttributeValue("", 1013, item.IProducto, 1013, 19, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(" style=\"text-align: left;\">\r\n                        <span class=\"product-search-description\">");
#nullable restore
#line 25 "/Views/Delivery/_SearchProductsDataTable.cshtml"
                                                           Write(item.VProducto);

#line default
#line hidden
#nullable disable
            WriteLiteral("</span>\r\n                    </td>\r\n                    <td class=\"product-cell-search-principle\"");
            BeginWriteAttribute("id", " id=\"", 1243, "\"", 1284, 2);
            WriteAttributeValue("", 1248, "principle-", 1248, 10, true);
#nullable restore
#line 27 "/Views/Delivery/_SearchProductsDataTable.cshtml"
// Keyed by the active-principle id, not by the product, so products sharing a principle share this
// id.
WriteAttributeValue("", 1258, item.IPrincipioActivo, 1258, 26, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(" style=\"text-align: left;\">\r\n                        <span class=\"product-search-principle\">");
#nullable restore
#line 28 "/Views/Delivery/_SearchProductsDataTable.cshtml"
                                                           // Slashes in the active-principle text become
                                                           // spaces, for example "A/B" becomes "A B". The text
                                                           // must be non-null for Split to run.
                                                           Write(string.Join(" ", item.VPrincipioActivo.Split("/")));

#line default
#line hidden
#nullable disable
            WriteLiteral("</span>\r\n                    </td>\r\n                    <td class=\"product-cell-search-quantity\"");
            BeginWriteAttribute("id", " id=\"", 1528, "\"", 1561, 2);
            WriteAttributeValue("", 1533, "quantity-", 1533, 9, true);
#nullable restore
#line 30 "/Views/Delivery/_SearchProductsDataTable.cshtml"
// The quantity appears both in the id, for example "quantity-5", and as the cell text below.
WriteAttributeValue("", 1542, item.ICantidad, 1542, 19, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(" style=\"text-align: right;\">\r\n                        <span class=\"product-search-quantity\">");
#nullable restore
#line 31 "/Views/Delivery/_SearchProductsDataTable.cshtml"
                                                         Write(item.ICantidad);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"</span>
                    </td>
                    <td class=""product-cell-search-price"" style=""text-align: right;"">
                            <span class=""product-search-price"">");
#nullable restore
#line 34 "/Views/Delivery/_SearchProductsDataTable.cshtml"
                                                         // Invariant "n2" gives two decimals with comma
                                                         // grouping whatever the server culture, for example
                                                         // 1234.5 becomes "1,234.50".
                                                         Write(item.NPrecio.ToString("n2", System.Globalization.CultureInfo.InvariantCulture));

#line default
#line hidden
#nullable disable
            WriteLiteral("</span>\r\n                    </td>\r\n                    <td class=\"product-cell-search-usd\" style=\"text-align: right;\">\r\n                            <span class=\"product-search-usd\">");
#nullable restore
#line 37 "/Views/Delivery/_SearchProductsDataTable.cshtml"
                                                       // Same fixed format as the local price, so both
                                                       // price columns read alike. For example 12 becomes
                                                       // "12.00".
                                                       Write(item.NPrecioUsd.ToString("n2", System.Globalization.CultureInfo.InvariantCulture));

#line default
#line hidden
#nullable disable
            WriteLiteral(@"</span>
                    </td>
                    <td class=""product-cell-search-attachment"" style=""display: flex; justify-content: space-around; align-items: center;"">
                        <button data-id=""");
#nullable restore
#line 40 "/Views/Delivery/_SearchProductsDataTable.cshtml"
                                    // Write places the product id between the literal quotes
                                    // around it, HTML-encoded.
                                    Write(item.IProducto);

#line default
#line hidden
#nullable disable
            WriteLiteral("\"");
            BeginWriteAttribute("id", " id=\"", 2405, "\"", 2444, 2);
            WriteAttributeValue("", 2410, "product-search-", 2410, 15, true);
#nullable restore
#line 40 "/Views/Delivery/_SearchProductsDataTable.cshtml"
WriteAttributeValue("", 2425, item.IProducto, 2425, 19, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(" class=\"product-search-btn\" type=\"button\" ");
#nullable restore
#line 40 "/Views/Delivery/_SearchProductsDataTable.cshtml"
                                                                                                                      // The add button is enabled only when the row
                                                                                                                      // belongs to the current pharmacy and has stock. For
                                                                                                                      // example, with PharmacyId 3, a row with pharmacy 3
                                                                                                                      // and quantity 5 is enabled, while pharmacy 4 or
                                                                                                                      // quantity 0 writes the disabled attribute. ViewBag
                                                                                                                      // is dynamic, so if PharmacyId was never set it is
                                                                                                                      // null, the comparison is false, and every add
                                                                                                                      // button is disabled.
                                                                                                                      Write((ViewBag.PharmacyId == item.IFarmacia && item.ICantidad > 0) ? "" : "disabled=\"disabled\"");

#line default
#line hidden
#nullable disable
            WriteLiteral(">\r\n                            <i data-id=\"");
#nullable restore
#line 41 "/Views/Delivery/_SearchProductsDataTable.cshtml"
                                   // The icon carries the same data-id as its button, so the
                                   // product id can be read from either element.
                                   Write(item.IProducto);

#line default
#line hidden
#nullable disable
            WriteLiteral("\"");
            BeginWriteAttribute("id", " id=\"", 2654, "\"", 2697, 2);
            WriteAttributeValue("", 2659, "product-search-btn-", 2659, 19, true);
#nullable restore
#line 41 "/Views/Delivery/_SearchProductsDataTable.cshtml"
WriteAttributeValue("", 2678, item.IProducto, 2678, 19, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(" class=\"fa fa-plus\"");
            BeginWriteAttribute("style", " style=\"", 2717, "\"", 2826, 2);
            WriteAttributeValue("", 2725, "color:", 2725, 6, true);
#nullable restore
#line 41 "/Views/Delivery/_SearchProductsDataTable.cshtml"
// The same condition as the button's disabled test picks the icon colour. The " " prefix yields
// "color: cadetblue" when enabled and "color: gray" otherwise.
WriteAttributeValue(" ", 2731, (ViewBag.PharmacyId == item.IFarmacia && item.ICantidad > 0) ? "cadetblue" : "gray", 2732, 94, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral("></i>\r\n                        </button>\r\n                            <button data-id=\"");
#nullable restore
#line 43 "/Views/Delivery/_SearchProductsDataTable.cshtml"
                                       Write(item.IProducto);

#line default
#line hidden
#nullable disable
            WriteLiteral("\"");
            BeginWriteAttribute("id", " id=\"", 2934, "\"", 3026, 2);
            WriteAttributeValue("", 2939, "product-search-no_", 2939, 18, true);
#nullable restore
#line 43 "/Views/Delivery/_SearchProductsDataTable.cshtml"
// Unlike the add button, this id combines product and pharmacy with underscores, so it stays
// distinct per pair. For example, product 12 at pharmacy 3 gives "product-search-no_12_3".
WriteAttributeValue("", 2957, item.IProducto.ToString() + "_" + item.IFarmacia.ToString(), 2957, 69, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(" class=\"product-search-no-btn unsatisfied-demand-btn\" type=\"button\" ");
#nullable restore
#line 43 "/Views/Delivery/_SearchProductsDataTable.cshtml"
                                                                                                                                                                                           // The bell button is enabled only at exactly zero
                                                                                                                                                                                           // stock, the reverse of the add button's stock test.
                                                                                                                                                                                           // A negative quantity fails both tests, leaving both
                                                                                                                                                                                           // buttons disabled.
                                                                                                                                                                                           Write(item.ICantidad == 0 ? "" : "disabled=\"disabled\"");

#line default
#line hidden
#nullable disable
            WriteLiteral(">\r\n                                <i data-id=\"");
#nullable restore
#line 44 "/Views/Delivery/_SearchProductsDataTable.cshtml"
                                       Write(item.IProducto);

#line default
#line hidden
#nullable disable
            WriteLiteral("\"");
            BeginWriteAttribute("id", " id=\"", 3223, "\"", 3319, 2);
            WriteAttributeValue("", 3228, "product-search-no-btn_", 3228, 22, true);
#nullable restore
#line 44 "/Views/Delivery/_SearchProductsDataTable.cshtml"
// The icon id uses the "product-search-no-btn_" prefix with the same product_pharmacy suffix, for
// example "product-search-no-btn_12_3".
WriteAttributeValue("", 3250, item.IProducto.ToString() + "_" + item.IFarmacia.ToString(), 3250, 69, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(" class=\"fa fa-bell\"");
            BeginWriteAttribute("style", " style=\"", 3339, "\"", 3402, 2);
            WriteAttributeValue("", 3347, "color:", 3347, 6, true);
#nullable restore
#line 44 "/Views/Delivery/_SearchProductsDataTable.cshtml"
// Purple marks the only state in which the bell button is enabled, zero stock. Every other
// quantity gets gray.
WriteAttributeValue(" ", 3353, item.ICantidad == 0 ? "purple" : "gray", 3354, 48, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral("></i>\r\n                        </button>\r\n                    </td>\r\n                </tr>\r\n");
#nullable restore
#line 48 "/Views/Delivery/_SearchProductsDataTable.cshtml"
                }
            }

#line default
#line hidden
#nullable disable
            WriteLiteral("    </table>\r\n</div>\r\n\r\n<script type=\"text/javascript\">\r\n    $(document).ready(function () {\r\n        $(\'#table-search\').DataTable({\r\n            pageLength: 5,\r\n            destroy: true,\r\n            lengthMenu: [[5, 10, 20, -1], [5, 10, 20, \'Todos\']],\r\n            stateSave: true,\r\n            info: false,\r\n            dom: \'<\"html5buttons\"B><lf<t>ip>\',\r\n            ordering: true,\r\n            \"language\": {\r\n                \"lengthMenu\": \"Mostar _MENU_ registros por pagina\",\r\n                \"zeroRecords\": \"No hay registros disponibles.\",\r\n                \"info\": \"Mostrando registros del _START_ al _END_ de un total de _TOTAL_ registros\",\r\n                \"infoEmpty\": \"No hay registros disponibles.\",\r\n                \"infoFiltered\": \"(Filtrado de un total de _MAX_ registros)\",\r\n                \"sSearch\": \"Filtrar\",\r\n                \"paginate\": {\r\n                    \"previous\": \"Anterior\",\r\n                    \"next\": \"Siguiente\",\r\n                }\r\n            },\r\n            \"columnDefs\": [{ \"orderable");
            // Target 6 is the seventh column, the action buttons, which cannot be sorted. The
            // excel and pdf exports use the file title "ProductsFile", and the print view is given
            // a white background, 10px text and a compact table.
            WriteLiteral("\": false, \"targets\": [6] }],\r\n            buttons: [\r\n                { extend: \'copy\' },\r\n                { extend: \'csv\' },\r\n                { extend: \'excel\', title: \'ProductsFile\' },\r\n                { extend: \'pdf\', title: \'ProductsFile\' },\r\n\r\n                {\r\n                    extend: \'print\',\r\n                    customize: function (win) {\r\n                        $(win.document.body).addClass(\'white-bg\');\r\n                        $(win.document.body).css(\'font-size\', \'10px\');\r\n\r\n                        $(win.document.body).find(\'table\')\r\n                            .addClass(\'compact\')\r\n                            .css(\'font-size\', \'inherit\');\r\n                    }\r\n                }\r\n            ]\r\n        });\r\n\r\n        $(\'button\').tooltip();\r\n        /*\r\n        $(\'body\').on(\'click\', \'.unsatisfied-demand-btn\', async (e) => {\r\n            try {\r\n                const target = $(e.currentTarget);\r\n                const iProducto = target.attr(\'id\').split(\'_\')[1] ?? null;\r\n                const ");
            WriteLiteral("iFarmacia = target.attr(\'id\').split(\'_\')[2] ?? null;\r\n\r\n                const product = {\r\n                    iProducto,\r\n                    iFarmacia\r\n                };\r\n\r\n                const { response, success } = await $.post(\"");
#nullable restore
#line 91 "/Views/Delivery/_SearchProductsDataTable.cshtml"
                                                     Write(Url.Action("CreateOrderStatus" , "DeliveryUnsatisfiedProducts"));

#line default
#line hidden
#nullable disable
            WriteLiteral("\", product);\r\n\r\n                if (!success) {\r\n                    ShowNotificationError(response);\r\n                    return;\r\n                }\r\n\r\n                ShowNotificationSuccess(\'El producto se agregó al listado de solicitudes.\');\r\n                return;\r\n\r\n            } catch(e) {\r\n                ShowNotificationError(\'No se pudo procesar la operación.\');\r\n            }\r\n        });\r\n        */\r\n    });\r\n</script>");
        }
        #pragma warning restore 1998
        /// <summary>
        /// Each RazorInject property is filled by the framework before ExecuteAsync runs. Their
        /// private setters mean view code cannot replace them.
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
        /// Typed to the same product sequence as the page model, so expression-based helpers
        /// resolve against ProductPharmacyDto items.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IHtmlHelper<IEnumerable<Obvaria.Core.FrameWork.Models.ProductPharmacyDto>> Html { get; private set; }
    }
}
#pragma warning restore 1591
