/*
 * Renders an HTML product table for a delivery order from a sequence of
 * DeliveryFarmaciasConProducto items, as a Razor page whose whole output comes from ExecuteAsync.
 * The method reads the CanEditPrice flag from ViewBag and writes a fixed header. It then walks the
 * model once to emit one row per product, and walks it a second time to sum the footer totals,
 * plain and with the 3% IGTF surcharge. Element ids built from each item's IProducto, and CSS
 * classes on each cell, give client script a handle on every price, quantity and total. A small
 * style block and a jQuery ready handler close the output.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    #line default
    #line hidden
    using System;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Obvaria;
    using Obvaria.Core.FrameWork;
    using Obvaria.Core.FrameWork.Models;
    using System.Collections.Generic;
    using System.Globalization;
    using Microsoft.AspNetCore.Mvc.Localization;
    using System.Linq;
    
    #line 1 "C:\ObvaRia_Antiguo\WebSiteObvaria\Views\_ViewImports.cshtml"
    using WebSiteObvaria

    #line default
    #line hidden
    ;
    using System.Threading.Tasks;

    #nullable restore
    #line 7 "C:\ObvaRia_Antiguo\WebSiteObvaria\Views\Delivery\_PharmacyWithProductsDataTable.cshtml"
    using System.Linq;
    
    #line default
    #line hidden
    #nullable disable

    #nullable restore
    #line 2 "C:\ObvaRia_Antiguo\WebSiteObvaria\Views\Delivery\_PharmacyWithProductsDataTable.cshtml"
    using System.Globalization;
    
    #line default
    #line hidden
    #nullable disable

    #line default
    #line hidden
#nullable disable
#nullable restore
    /// <summary>
    /// Renders a sequence of DeliveryFarmaciasConProducto; the model is enumerated up to four
    /// times: two Any checks and two foreach loops.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"10e7b9ee6dfc92f56f80cf67b85e140bc403bb0e4b52ca6e26a7a161ad13bcc1", @"/Views/Delivery/_PharmacyWithProductsDataTable.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"9cfd9d6a2f587c5fe964bdf54b0cc3c633ec8a6e47b88eb7537208dec9ec656e", @"/Views/_ViewImports.cshtml")]
    internal sealed class Views_Delivery__PharmacyWithProductsDataTable : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<IEnumerable<DeliveryFarmaciasConProducto>>
    {
        #pragma warning disable 1998
        /// <summary>
        /// Writes all markup in document order: header, body rows, footer totals, then style and
        /// script. An empty model still yields the table shell with an empty body and footer.
        /// </summary>
        public override async Task ExecuteAsync()
        {
#nullable restore
#line 4 "C:\ObvaRia_Antiguo\WebSiteObvaria\Views\Delivery\_PharmacyWithProductsDataTable.cshtml"
  
    // A missing ViewBag entry falls back to false, so prices stay read-only unless the caller opts
    // in. A non-bool value in ViewBag makes the cast fail at run time.
    bool CanEditPrice = (bool)(ViewBag.CanEditPrice ?? false);

#line default
#line hidden
#nullable disable
            // The header has twelve columns. The eighth cell is hidden and pairs with the hidden
            // per-row copy of the IVA value, so header, body and footer must keep the same column
            // count.
            WriteLiteral(@"
<div class=""table-responsive"">
    <table id=""product-table"" class=""table table-hover dataTables-example"">
        <thead>
            <tr>
                <th></th>
                <th>Producto</th>
                <th>Existencia</th>
                <th>Precio Bs</th>
                <th>Precio USD</th>
                <th>Cantidad</th>
                <th>IVA</th>
                <th style=""display: none;""></th>
                <th>Monto Bs</th>
                <th>Monto USD</th>
                <th>Total Bs</th>
                <th>Total USD</th>
            </tr>
        </thead>
        <tbody>
");
#nullable restore
#line 29 "C:\ObvaRia_Antiguo\WebSiteObvaria\Views\Delivery\_PharmacyWithProductsDataTable.cshtml"
             // With no items the body gets no rows; the footer is skipped by the same check
             // further down.
             if (Model.Any())
            {
                // Every item becomes a row, with no filter, unlike the footer sums that skip items
                // whose DescripcionFarmacia is empty. The element ids stay unique only while
                // IProducto is unique across the model.
                foreach (var item in Model)
                {

#line default
#line hidden
#nullable disable
                    WriteLiteral("                    <tr>\r\n                        <td style=\"text-align: center;\">\r\n                            <input");
                    // The id is assembled from the literal prefix and the product id, e.g.
                    // IProducto 42 gives id="checkbox-42".
                    BeginWriteAttribute("id", " id=\"", 1064, "\"", 1097, 2);
                    WriteAttributeValue("", 1069, "checkbox-", 1069, 9, true);
#nullable restore
#line 35 "C:\ObvaRia_Antiguo\WebSiteObvaria\Views\Delivery\_PharmacyWithProductsDataTable.cshtml"
WriteAttributeValue("", 1078, item.IProducto, 1078, 19, false);

#line default
#line hidden
#nullable disable
                    EndWriteAttribute();
                    // Every checkbox starts checked, so each product begins selected when the
                    // table first appears.
                    WriteLiteral(" class=\"checkbox-product\" type=\"checkbox\" checked>\r\n                        </td>\r\n                        <td");
                    BeginWriteAttribute("id", " id=\"", 1208, "\"", 1242, 2);
                    WriteAttributeValue("", 1213, "ordercell-", 1213, 10, true);
#nullable restore
#line 37 "C:\ObvaRia_Antiguo\WebSiteObvaria\Views\Delivery\_PharmacyWithProductsDataTable.cshtml"
WriteAttributeValue("", 1223, item.IProducto, 1223, 19, false);

#line default
#line hidden
#nullable disable
                    EndWriteAttribute();
                    // The description cell id follows the same pattern, e.g. ordercell-42.
                    WriteLiteral(" class=\"cell-product-description\">\r\n                            ");
#nullable restore
#line 38 "C:\ObvaRia_Antiguo\WebSiteObvaria\Views\Delivery\_PharmacyWithProductsDataTable.cshtml"
                       Write(item.DescripcionProducto);

#line default
#line hidden
#nullable disable
                    WriteLiteral("\r\n                        </td>\r\n                        <td class=\"existence\" style=\"text-align: right;\">\r\n                            ");
#nullable restore
#line 41 "C:\ObvaRia_Antiguo\WebSiteObvaria\Views\Delivery\_PharmacyWithProductsDataTable.cshtml"
                       Write(item.Existencia.ToString());

#line default
#line hidden
#nullable disable
                    // data-initial-price carries the raw Bs price in invariant culture (dot
                    // decimal, no grouping), so script can parse it whatever the server culture.
                    // The visible label below is formatted for display instead.
                    WriteLiteral("\r\n                        </td>\r\n                        <td class=\"price\" style=\"text-align: right; vertical-align: middle;\" data-initial-price=\"");
#nullable restore
#line 43 "C:\ObvaRia_Antiguo\WebSiteObvaria\Views\Delivery\_PharmacyWithProductsDataTable.cshtml"
                                                                                                               Write(item.Precio.ToString(CultureInfo.InvariantCulture));

#line default
#line hidden
#nullable disable
                    WriteLiteral("\">\r\n                            <label");
                    // The label id is built from three parts, e.g. product-42-price, so the Bs
                    // price can be found per product.
                    BeginWriteAttribute("id", " id=\"", 1742, "\"", 1780, 3);
                    WriteAttributeValue("", 1747, "product-", 1747, 8, true);
#nullable restore
#line 44 "C:\ObvaRia_Antiguo\WebSiteObvaria\Views\Delivery\_PharmacyWithProductsDataTable.cshtml"
WriteAttributeValue("", 1755, item.IProducto, 1755, 19, false);

#line default
#line hidden
#nullable disable
                    WriteAttributeValue("", 1774, "-price", 1774, 6, true);
                    EndWriteAttribute();
                    WriteLiteral(" class=\"price-label\" style=\"font-weight: normal; margin: 0;\">\r\n                                ");
#nullable restore
#line 45 "C:\ObvaRia_Antiguo\WebSiteObvaria\Views\Delivery\_PharmacyWithProductsDataTable.cshtml"
                           // "n2" with invariant culture gives two decimals and comma thousands
                           // grouping, e.g. 1234.5 renders as 1,234.50.
                           Write(item.Precio.ToString("n2", CultureInfo.InvariantCulture));

#line default
#line hidden
#nullable disable
                    // min="0" on the USD price input lets the browser reject negative values in
                    // form validation.
                    WriteLiteral("\r\n                            </label>\r\n                        </td>\r\n                        <td class=\"price-usd\" style=\"text-align: right;\">\r\n                            <input type=\"number\"\r\n                                   name=\"price-usd\"\r\n                                   min=\"0\"");
                    BeginWriteAttribute("value", "\r\n                                   value=\"", 2228, "\"", 2332, 1);
#nullable restore
#line 52 "C:\ObvaRia_Antiguo\WebSiteObvaria\Views\Delivery\_PharmacyWithProductsDataTable.cshtml"
// The value is written in invariant culture because an HTML number input only accepts a dot as
// decimal separator. A comma-based culture would leave the input blank.
WriteAttributeValue("", 2272, item.PrecioDolar.ToString(CultureInfo.InvariantCulture), 2272, 60, false);

#line default
#line hidden
#nullable disable
                    EndWriteAttribute();
                    // The USD input id follows the same scheme, e.g. product-42-price-usd.
                    BeginWriteAttribute("id", "\r\n                                   id=\"", 2333, "\"", 2411, 3);
                    WriteAttributeValue("", 2374, "product-", 2374, 8, true);
#nullable restore
#line 53 "C:\ObvaRia_Antiguo\WebSiteObvaria\Views\Delivery\_PharmacyWithProductsDataTable.cshtml"
WriteAttributeValue("", 2382, item.IProducto, 2382, 19, false);

#line default
#line hidden
#nullable disable
                    WriteAttributeValue("", 2401, "-price-usd", 2401, 10, true);
                    EndWriteAttribute();
                    WriteLiteral("\r\n                                   ");
#nullable restore
#line 54 "C:\ObvaRia_Antiguo\WebSiteObvaria\Views\Delivery\_PharmacyWithProductsDataTable.cshtml"
                              // The USD price is editable only when the item is a service and the
                              // caller allowed price edits. In the other three combinations the
                              // input is readonly and disabled, with grey styling. Browsers leave
                              // disabled inputs out of form submissions.
                              Write(!(item.BServicio && CanEditPrice) ? "readonly disabled style=background-color:#f9f9f9;border-width:1px;border-style:solid;border-color:#e5e6e7;" : "");

#line default
#line hidden
#nullable disable
                    // The quantity input id is quantity- plus the product id, e.g. quantity-42.
                    WriteLiteral(" />\r\n                        </td>\r\n                        <td>\r\n                            <input");
                    BeginWriteAttribute("id", " id=\"", 2673, "\"", 2706, 2);
                    WriteAttributeValue("", 2678, "quantity-", 2678, 9, true);
#nullable restore
#line 58 "C:\ObvaRia_Antiguo\WebSiteObvaria\Views\Delivery\_PharmacyWithProductsDataTable.cshtml"
WriteAttributeValue("", 2687, item.IProducto, 2687, 19, false);

#line default
#line hidden
#nullable disable
                    EndWriteAttribute();
                    // Quantity is a text input limited by pattern to digits and starting at 1.
                    // This is why every amount and total in the row, and every footer sum, is
                    // based on the unit price alone.
                    WriteLiteral("\r\n                                   class=\"quantity-product\"\r\n                                   style=\"width: 100%; text-align: right;\"\r\n                                   type=\"text\"\r\n                                   inputmode=\"numeric\"\r\n                                   pattern=\"[0-9]*\"\r\n                                   autocomplete=\"off\"\r\n                                   value=\"1\"\r\n                                   data-servicio=\"");
#nullable restore
#line 67 "C:\ObvaRia_Antiguo\WebSiteObvaria\Views\Delivery\_PharmacyWithProductsDataTable.cshtml"
                                             // bool.ToString gives "True" or "False"; lowering it
                                             // yields "true" or "false", so script can compare
                                             // against the JavaScript literal spelling.
                                             Write(item.BServicio.ToString().ToLower());

#line default
#line hidden
#nullable disable
                    WriteLiteral("\"");
                    BeginWriteAttribute("max", "\r\n                                   max=\"", 3195, "\"", 3257, 1);
#nullable restore
#line 68 "C:\ObvaRia_Antiguo\WebSiteObvaria\Views\Delivery\_PharmacyWithProductsDataTable.cshtml"
// The stock count is written as max. Browsers do not apply max to type="text" in validation, so
// the value is only there for script to read.
WriteAttributeValue("", 3237, item.Existencia, 3237, 20, false);

#line default
#line hidden
#nullable disable
                    EndWriteAttribute();
                    WriteLiteral(" />\r\n                        </td>\r\n                        <td style=\"text-align: right;\">\r\n                            <span class=\"product-iva\">");
#nullable restore
#line 71 "C:\ObvaRia_Antiguo\WebSiteObvaria\Views\Delivery\_PharmacyWithProductsDataTable.cshtml"
                                                // Alicuota is used here as an amount in Bs, not as a
                                                // rate: it is added directly to Precio for the row
                                                // total and summed as the IVA total in the footer.
                                                Write(item.Alicuota.ToString("n2", CultureInfo.InvariantCulture));

#line default
#line hidden
#nullable disable
                    WriteLiteral("</span>\r\n                        </td>\r\n                        <td style=\"display: none;\">\r\n                            <span class=\"iva\">");
#nullable restore
#line 74 "C:\ObvaRia_Antiguo\WebSiteObvaria\Views\Delivery\_PharmacyWithProductsDataTable.cshtml"
                                         // Hidden duplicate of the IVA amount, under a different
                                         // class, sitting in the hidden eighth column.
                                         Write(item.Alicuota.ToString("n2", CultureInfo.InvariantCulture));

#line default
#line hidden
#nullable disable
                    WriteLiteral("</span>\r\n                        </td>\r\n                        <td style=\"text-align: right;\">\r\n                            <span class=\"product-amount\">");
#nullable restore
#line 77 "C:\ObvaRia_Antiguo\WebSiteObvaria\Views\Delivery\_PharmacyWithProductsDataTable.cshtml"
                                                   // Monto Bs starts equal to the unit price because
                                                   // the quantity starts at 1.
                                                   Write(item.Precio.ToString("n2", CultureInfo.InvariantCulture));

#line default
#line hidden
#nullable disable
                    WriteLiteral("</span>\r\n                        </td>\r\n                        <td style=\"text-align: right;\">\r\n                            <span class=\"product-amount-usd\">");
#nullable restore
#line 80 "C:\ObvaRia_Antiguo\WebSiteObvaria\Views\Delivery\_PharmacyWithProductsDataTable.cshtml"
                                                       Write(item.PrecioDolar.ToString("n2", CultureInfo.InvariantCulture));

#line default
#line hidden
#nullable disable
                    WriteLiteral("</span>\r\n                        </td>\r\n                        <td style=\"text-align: right;\">\r\n                            <span class=\"product-total\">");
#nullable restore
#line 83 "C:\ObvaRia_Antiguo\WebSiteObvaria\Views\Delivery\_PharmacyWithProductsDataTable.cshtml"
                                                   // Example: Precio 100 and Alicuota 16 give a Bs
                                                   // total of 116.00.
                                                   Write((item.Precio + item.Alicuota).ToString("n2", CultureInfo.InvariantCulture));

#line default
#line hidden
#nullable disable
                    WriteLiteral("</span>\r\n                        </td>\r\n                        <td style=\"text-align: right;\">\r\n                            <span class=\"product-total-usd\">");
#nullable restore
#line 86 "C:\ObvaRia_Antiguo\WebSiteObvaria\Views\Delivery\_PharmacyWithProductsDataTable.cshtml"
                                                       // The USD IVA is the USD price scaled by the Bs
                                                       // tax-to-price ratio, e.g. PrecioDolar 2.50 with
                                                       // Alicuota 16 and Precio 100 gives 2.50 + 2.50 ×
                                                       // 0.16 = 2.90. The Precio > 0 guard avoids decimal
                                                       // division by zero; a zero Bs price shows 0.00 even
                                                       // when PrecioDolar is not zero. This row value is
                                                       // formatted without prior rounding, while the footer
                                                       // rounds the USD IVA per item first.
                                                       Write((item.Precio > 0m ? item.PrecioDolar + (item.PrecioDolar * (item.Alicuota / item.Precio)) : 0m).ToString("n2", CultureInfo.InvariantCulture));

#line default
#line hidden
#nullable disable
                    WriteLiteral("</span>\r\n                        </td>\r\n                    </tr>\r\n");
#nullable restore
#line 89 "C:\ObvaRia_Antiguo\WebSiteObvaria\Views\Delivery\_PharmacyWithProductsDataTable.cshtml"
                }
            }

#line default
#line hidden
#nullable disable
            WriteLiteral("        </tbody>\r\n        <tfoot>\r\n");
#nullable restore
#line 92 "C:\ObvaRia_Antiguo\WebSiteObvaria\Views\Delivery\_PharmacyWithProductsDataTable.cshtml"
             // The footer rows are emitted only for a non-empty model, matching the body check.
             if (Model.Any())
            {
                // Plain totals, built from unit prices as if every quantity were 1 and every
                // checkbox checked, computed once at render time.
                decimal accumulatedAmountBs = 0m,
                        accumulatedAmountUsd = 0m,
                        accumulatedIvaBs = 0m,
                        accumulatedTotalBs = 0m,
                        accumulatedTotalUsd = 0m;
                // The same five totals with the IGTF surcharge applied.
                decimal accumulatedAmountBsIgtf = 0m,
                        accumulatedAmountUsdIgtf = 0m,
                        accumulatedIvaBsIgtf = 0m,
                        accumulatedTotalBsIgtf = 0m,
                        accumulatedTotalUsdIgtf = 0m;
                // A multiplier of 1.03 adds 3% to each amount, e.g. 100.00 becomes 103.00,
                // matching the "Totales IGTF (3%)" label.
                decimal igtfPercentage = 1.03m;

                foreach (var item in Model)
                {
                    // Items with an empty DescripcionFarmacia are shown as rows but left out of
                    // every sum. A null description is not equal to "", so such items are counted.
                    if (item.DescripcionFarmacia != "")
                    {
                        // The USD IVA is rounded to cents, midpoint away from zero, before it
                        // enters the sums. For example, PrecioDolar 1.05 at a 0.16 ratio gives
                        // 0.168, rounded to 0.17.
                        decimal ivaUsd = item.Precio > 0m ?
                            Math.Round(item.PrecioDolar * (item.Alicuota / item.Precio), 2, MidpointRounding.AwayFromZero) : 0m;

                        // The Bs sums add unrounded item values; only the displayed result is
                        // rounded by "n2".
                        accumulatedAmountBs += item.Precio;
                        accumulatedAmountUsd += item.PrecioDolar;
                        accumulatedIvaBs += item.Alicuota;
                        accumulatedTotalBs += (item.Precio + item.Alicuota);
                        accumulatedTotalUsd += (item.PrecioDolar + ivaUsd);

                        // Each IGTF term is rounded per item before summing, so the sum can differ
                        // from surcharging the plain total. Two items at 0.15 give 0.1545, rounded
                        // to 0.15 each, for 0.30; applying 1.03 to the 0.30 total gives 0.309,
                        // which rounds to 0.31.
                        accumulatedAmountBsIgtf += Math.Round(item.Precio * igtfPercentage, 2, MidpointRounding.AwayFromZero);
                        accumulatedAmountUsdIgtf += Math.Round(item.PrecioDolar * igtfPercentage, 2, MidpointRounding.AwayFromZero);
                        accumulatedIvaBsIgtf += Math.Round(item.Alicuota * igtfPercentage, 2, MidpointRounding.AwayFromZero);
                        accumulatedTotalBsIgtf += Math.Round((item.Precio + item.Alicuota) * igtfPercentage, 2, MidpointRounding.AwayFromZero);
                        // The USD IGTF total uses the already rounded ivaUsd, so it is rounded
                        // twice: once for the IVA and once after the surcharge.
                        accumulatedTotalUsdIgtf += Math.Round((item.PrecioDolar + ivaUsd) * igtfPercentage, 2, MidpointRounding.AwayFromZero);
                    }
                }
#line default
#line hidden
#nullable disable
            // The footer hides its seventh cell while the header hides its eighth. Once hidden
            // cells drop out of the layout, the IVA total lines up under the visible IVA header
            // column. Each total cell gets an id so it can be found and updated.
            WriteLiteral("                <tr>\r\n                    <th></th>\r\n                    <th>Totales</th>\r\n                    <th></th>\r\n                    <th></th>\r\n                    <th></th>\r\n                    <th></th>\r\n                    <th style=\"display: none;\"></th>\r\n                    <th id=\"table-total-iva\" style=\"text-align: right;\">");
#nullable restore
#line 126 "C:\ObvaRia_Antiguo\WebSiteObvaria\Views\Delivery\_PharmacyWithProductsDataTable.cshtml"
                                                                 // Sum of Alicuota over counted items, in Bs.
                                                                 Write(accumulatedIvaBs.ToString("n2", CultureInfo.InvariantCulture));

#line default
#line hidden
#nullable disable
            WriteLiteral("</th>\r\n                    <th id=\"table-amount-bs\" style=\"text-align: right;\">");
#nullable restore
#line 127 "C:\ObvaRia_Antiguo\WebSiteObvaria\Views\Delivery\_PharmacyWithProductsDataTable.cshtml"
                                                                   Write(accumulatedAmountBs.ToString("n2", CultureInfo.InvariantCulture));

#line default
#line hidden
#nullable disable
            WriteLiteral("</th>\r\n                    <th id=\"table-amount-usd\" style=\"text-align: right;\">");
#nullable restore
#line 128 "C:\ObvaRia_Antiguo\WebSiteObvaria\Views\Delivery\_PharmacyWithProductsDataTable.cshtml"
                                                                   Write(accumulatedAmountUsd.ToString("n2", CultureInfo.InvariantCulture));

#line default
#line hidden
#nullable disable
            WriteLiteral("</th>\r\n                    <th id=\"table-total-bs\" style=\"text-align: right;\">");
#nullable restore
#line 129 "C:\ObvaRia_Antiguo\WebSiteObvaria\Views\Delivery\_PharmacyWithProductsDataTable.cshtml"
                                                                 Write(accumulatedTotalBs.ToString("n2", CultureInfo.InvariantCulture));

#line default
#line hidden
#nullable disable
            WriteLiteral("</th>\r\n                    <th id=\"table-total-usd\" style=\"text-align: right;\">");
#nullable restore
#line 130 "C:\ObvaRia_Antiguo\WebSiteObvaria\Views\Delivery\_PharmacyWithProductsDataTable.cshtml"
                                                                 // Includes the per-item rounded USD IVA from above.
                                                                 Write(accumulatedTotalUsd.ToString("n2", CultureInfo.InvariantCulture));

#line default
#line hidden
#nullable disable
            // The second footer row repeats the first row's layout, including the hidden seventh
            // cell, so its IGTF totals align under the same columns.
            WriteLiteral("</th>\r\n                </tr>\r\n                <tr>\r\n                    <th></th>\r\n                    <th>Totales IGTF (3%)</th>\r\n                    <th></th>\r\n                    <th></th>\r\n                    <th></th>\r\n                    <th></th>\r\n                    <th style=\"display: none;\"></th>\r\n                    <th id=\"table-total-iva-igtf\" style=\"text-align: right;\">");
#nullable restore
#line 138 "C:\ObvaRia_Antiguo\WebSiteObvaria\Views\Delivery\_PharmacyWithProductsDataTable.cshtml"
                                                                      Write(accumulatedIvaBsIgtf.ToString("n2", CultureInfo.InvariantCulture));

#line default
#line hidden
#nullable disable
            WriteLiteral("</th>\r\n                    <th id=\"table-amount-bs-igtf\" style=\"text-align: right;\">");
#nullable restore
#line 139 "C:\ObvaRia_Antiguo\WebSiteObvaria\Views\Delivery\_PharmacyWithProductsDataTable.cshtml"
                                                                        Write(accumulatedAmountBsIgtf.ToString("n2", CultureInfo.InvariantCulture));

#line default
#line hidden
#nullable disable
            WriteLiteral("</th>\r\n                    <th id=\"table-amount-usd-igtf\" style=\"text-align: right;\">");
#nullable restore
#line 140 "C:\ObvaRia_Antiguo\WebSiteObvaria\Views\Delivery\_PharmacyWithProductsDataTable.cshtml"
                                                                        Write(accumulatedAmountUsdIgtf.ToString("n2", CultureInfo.InvariantCulture));

#line default
#line hidden
#nullable disable
            WriteLiteral("</th>\r\n                    <th id=\"table-total-bs-igtf\" style=\"text-align: right;\">");
#nullable restore
#line 141 "C:\ObvaRia_Antiguo\WebSiteObvaria\Views\Delivery\_PharmacyWithProductsDataTable.cshtml"
                                                                      Write(accumulatedTotalBsIgtf.ToString("n2", CultureInfo.InvariantCulture));

#line default
#line hidden
#nullable disable
            WriteLiteral("</th>\r\n                    <th id=\"table-total-usd-igtf\" style=\"text-align: right;\">");
#nullable restore
#line 142 "C:\ObvaRia_Antiguo\WebSiteObvaria\Views\Delivery\_PharmacyWithProductsDataTable.cshtml"
                                                                      // Sum of per-item rounded values of (PrecioDolar +
                                                                      // ivaUsd) × 1.03.
                                                                      Write(accumulatedTotalUsdIgtf.ToString("n2", CultureInfo.InvariantCulture));

#line default
#line hidden
#nullable disable
            WriteLiteral("</th>\r\n                </tr>\r\n");
#nullable restore
#line 144 "C:\ObvaRia_Antiguo\WebSiteObvaria\Views\Delivery\_PharmacyWithProductsDataTable.cshtml"
            }

#line default
#line hidden
#nullable disable
            // The CSS removes the spin buttons from number inputs. The script blocks arrow keys,
            // the e, E, - and + keys, and the mouse wheel on those inputs, and turns Enter into a
            // blur, so the USD price can only be typed as a plain unsigned number. Only the USD
            // price inputs are type="number"; the quantity inputs are text and get none of this.
            // Tooltips are set up only when the tooltip plugin is loaded, so a page without it
            // does not throw.
            WriteLiteral(@"        </tfoot>
    </table>
</div>

<style>
    input[type=""number""]::-webkit-inner-spin-button,
    input[type=""number""]::-webkit-outer-spin-button {
        -webkit-appearance: none;
        margin: 0;
    }

    input[type=""number""] {
        -moz-appearance: textfield;
        appearance: textfield;
    }
</style>

<script type=""text/javascript"">
    $(document).ready(function () {
        // Los eventos de cantidad, precio USD y checkbox se manejan de forma
        // delegada en Delivery/Index.cshtml para mantener sincronizados la
        // tabla, el modal de nueva orden y el sessionStorage.
        $('#product-table input[type=""number""]').on('keydown', function(e) {
            if (['ArrowUp', 'ArrowDown', 'e', 'E', '-', '+'].includes(e.key)) {
                e.preventDefault();
            }
            if (e.key === 'Enter') {
                e.preventDefault();
                $(this).blur();
            }
        }).on('wheel', function(e) {
            e.preventDefault();
        });

        if(typeof $.fn.tooltip === 'function') {
            $('button').tooltip();
        }
    });
</script>");
        }
        #pragma warning restore 1998
#nullable restore
        /// <summary>
        /// The injected helpers are assigned by the framework before ExecuteAsync runs; this page's
        /// code calls none of them directly.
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
        /// <summary>
        /// The HTML helper is typed to the same model sequence as the page.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<IEnumerable<DeliveryFarmaciasConProducto>> Html { get; private set; } = default!;
#nullable disable
    }
}
#pragma warning restore 1591
