/*
 * Integration tests drive the reports, sales, purchases and inventory pages over HTTP against a
 * seeded database and check the returned HTML or JSON. Each test builds a fresh World through
 * NewWorldAsync and signs in as the admin or as a scoped user made by SignInAsAsync. It then posts
 * form fields through PostAsync or ReportAsync and asserts that expected cells or names appear or
 * are absent. Expected figures follow from the fixed terms in SaleAsync: price 100, VAT 16, cost
 * 60 and rate 40, so one unit is 116 with VAT in bolívares and 2.5 dollars net. The scope tests
 * check that chain, corporation and pharmacy users see only their own pharmacies, whatever ids
 * they post.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using Xunit;

namespace Obvaria.Tests
{
    /// <summary>
    /// Joins the xUnit collection named site, which shares the SiteFactory fixture injected in the
    /// constructor and keeps these tests from running in parallel with other tests of that
    /// collection.
    /// </summary>
    [Collection("site")]
    public class ReportsTests
    {
        /// <summary>
        /// Report range sent as Desde and Hasta; every seeded sale and the purchase fall inside it.
        /// </summary>
        private const string Desde = "2024/05/01";
        private const string Hasta = "2024/05/31";
        private readonly SiteFactory _site;

        public ReportsTests(SiteFactory site)
        {
            _site = site;
        }

        /// <summary>
        /// Chain with pharmacies A and B, pharmacy C outside it. In May 2024 A sells P1 twice (2 units
        /// on the 3rd, 1 on credit on the 4th, at 100 + 16 VAT, cost 60, rate 40) and takes one back;
        /// B sells 5 and C 7. A holds 10 P1 and 4 P2 and bought 12 P1 on the 2nd on one invoice.
        /// </summary>
        private class World
        {
            /// <summary>
            /// Ids returned by the inserts; A and B belong to chain Cadena, C to no chain.
            /// </summary>
            public int Cadena, A, B, C, P1, P2, Proveedor;
            /// <summary>
            /// Names, GTINs, line name and invoice number that the assertions look for in the
            /// returned HTML and JSON.
            /// </summary>
            public string NameA, NameB, NameC, Gtin1, Gtin2, Linea, NameProveedor, Factura;
        }

        /// <summary>
        /// Runs the insert and SELECT LAST_INSERT_ID() in one batch, so the scalar is the id
        /// generated by that insert; it is converted to int.
        /// </summary>
        private static async Task<int> IdAsync(string sql, params (string, object)[] parameters)
        {
            return Convert.ToInt32(await SiteFactory.ScalarAsync(sql + "; SELECT LAST_INSERT_ID();", parameters));
        }

        /// <summary>
        /// Inserts one VENTA header and its single VENTADETALLE line in one batch, linking the line
        /// through LAST_INSERT_ID() of the header. Every sale uses price 100, VAT 16, cost 60, rate
        /// 40 and Zelle 5, so quantity drives all figures: 2 units give 200 net and 232 with VAT,
        /// or 5 dollars net at rate 40. credito and devolucion set the credit and return flags.
        /// </summary>
        private static Task<int> SaleAsync(int pharmacy, string date, int product, int quantity, bool credito = false, bool devolucion = false)
        {
            return IdAsync("INSERT INTO VENTA (IFARMACIA, IFACTURACLI, ICODCLI, DFECHA, NTASA, BCREDITO, BDEVOLUCION, NZELLE, VVENDEDOR) VALUES (@f, @q, 'V-1', @d, 40, @c, @r, 5, 'ANA');" +
                "INSERT INTO VENTADETALLE (IVENTA, IPRODUCTO, ICANTIDAD, NPRECIO, NIVA, NCOSTO) VALUES (LAST_INSERT_ID(), @p, @q, 100, 16, 60)",
                ("@f", pharmacy), ("@d", date), ("@c", credito), ("@r", devolucion), ("@p", product), ("@q", quantity));
        }

        /// <summary>
        /// Seeds one World: a chain with A and B, C outside any chain, two products of which only
        /// P1 is in a line, stock held only at A, five sales and one purchase invoice. The inserts
        /// run in this order because each needs ids from the earlier ones. Every call creates new
        /// rows, so each test works on its own world in the shared database.
        /// </summary>
        private static async Task<World> NewWorldAsync()
        {
            var w = new World { NameA = SiteFactory.Unique("FARMACIA A "), NameB = SiteFactory.Unique("FARMACIA B "), NameC = SiteFactory.Unique("FARMACIA C "),
                Gtin1 = "7" + Random.Shared.NextInt64(100000000000, 999999999999), Gtin2 = "7" + Random.Shared.NextInt64(100000000000, 999999999999),
                Linea = SiteFactory.Unique("LINEA "), NameProveedor = SiteFactory.Unique("DROGUERIA "), Factura = SiteFactory.Unique("F-") };
            w.Cadena = await IdAsync("INSERT INTO CADENA (VDESCRIPCION) VALUES (@n)", ("@n", SiteFactory.Unique("CADENA ")));
            w.A = await IdAsync("INSERT INTO FARMACIA (VDESCRIPCION, ICADENA) VALUES (@n, @c)", ("@n", w.NameA), ("@c", w.Cadena));
            w.B = await IdAsync("INSERT INTO FARMACIA (VDESCRIPCION, ICADENA) VALUES (@n, @c)", ("@n", w.NameB), ("@c", w.Cadena));
            w.C = await IdAsync("INSERT INTO FARMACIA (VDESCRIPCION) VALUES (@n)", ("@n", w.NameC));
            w.P1 = await IdAsync("INSERT INTO PRODUCTO (VCODBARRA, VDESCRIPCION) VALUES (@g, 'ACETAMINOFEN 500')", ("@g", w.Gtin1));
            w.P2 = await IdAsync("INSERT INTO PRODUCTO (VCODBARRA, VDESCRIPCION) VALUES (@g, 'AGUA MINERAL')", ("@g", w.Gtin2));
            int linea = await IdAsync("INSERT INTO LINEA (VDESCRIPCION, VCATEGORIA) VALUES (@n, 'MEDICINAS')", ("@n", w.Linea));
            await SiteFactory.ScalarAsync("INSERT INTO PRODUCTOLINEA (IPRODUCTO, ILINEA) VALUES (@p, @l)", ("@p", w.P1), ("@l", linea));
            // Stock at A only: 10 P1 at price 100, 2.5 dollars and cost 60, and 4 P2 at 20, 0.5
            // dollars and cost 10.
            await SiteFactory.ScalarAsync("INSERT INTO FARMACIAINVENTARIO (IFARMACIA, IPRODUCTO, ICANTIDAD, NPRECIO, NPRECIOUSD, NCOSTO) VALUES (@f, @p1, 10, 100, 2.5, 60), (@f, @p2, 4, 20, 0.5, 10)",
                ("@f", w.A), ("@p1", w.P1), ("@p2", w.P2));
            // A sells 2 units, 1 on credit and takes 1 back; B then sells 5 and C sells 7, all
            // inside the range.
            await SaleAsync(w.A, "2024-05-03 10:00", w.P1, 2);
            await SaleAsync(w.A, "2024-05-04 11:00", w.P1, 1, credito: true);
            await SaleAsync(w.A, "2024-05-04 12:00", w.P1, 1, devolucion: true);
            await SaleAsync(w.B, "2024-05-03 10:00", w.P1, 5);
            await SaleAsync(w.C, "2024-05-03 10:00", w.P1, 7);
            w.Proveedor = await IdAsync("INSERT INTO PROVEEDOR (VDESCRIPCION) VALUES (@n)", ("@n", w.NameProveedor));
            // Purchase at A of 12 P1 at cost 60 with VAT 9.6 each: 720 at cost, 835.2 with VAT,
            // rate 40.
            await SiteFactory.ScalarAsync("INSERT INTO COMPRA (IFARMACIA, IPROVEEDOR, VFACTURA, DFECHA, NTASA) VALUES (@f, @v, @i, '2024-05-02', 40);" +
                "INSERT INTO COMPRADETALLE (ICOMPRA, IPRODUCTO, ICANTIDAD, NCOSTO, NPRECIO, NIVA) VALUES (LAST_INSERT_ID(), @p, 12, 60, 100, 9.6)",
                ("@f", w.A), ("@v", w.Proveedor), ("@i", w.Factura), ("@p", w.P1));
            return w;
        }

        /// <summary>
        /// Creates a user in the named group, scoped to the given pharmacy, chain or corporation.
        /// It copies the admin user's stored password, so SignInAsync can log in with
        /// SiteFactory.AdminPassword. If no GRUPO row has that name, the INSERT ... SELECT inserts
        /// nothing.
        /// </summary>
        private async Task<HttpClient> SignInAsAsync(string group, int? pharmacy, int? cadena, int? corporacion = null)
        {
            string login = SiteFactory.Unique("rpt");
            await SiteFactory.ScalarAsync("INSERT INTO USUARIO (VLOGIN, VNOMBRE, VPASSWORD, IGRUPO, IFARMACIA, ICADENA, ICORPORACION) SELECT @l, @l, u.VPASSWORD, g.IGRUPO, @f, @c, @o FROM USUARIO u, GRUPO g WHERE u.VLOGIN = 'admin' AND g.VNOMBRE = @g",
                ("@l", login), ("@g", group), ("@f", pharmacy), ("@c", cadena), ("@o", corporacion));
            return await _site.SignInAsync(login, SiteFactory.AdminPassword);
        }

        /// <summary>
        /// Posts the fields form-urlencoded, with each value turned to text by Convert.ToString,
        /// and fails the test unless the answer is 200 OK. Repeated keys are kept, which
        /// ReportAsync relies on for pharmacy lists.
        /// </summary>
        private static async Task<string> PostAsync(HttpClient client, string url, params (string, object)[] fields)
        {
            var response = await client.PostAsync(url, new FormUrlEncodedContent(fields.Select(x => new KeyValuePair<string, string>(x.Item1, Convert.ToString(x.Item2)))));
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return await response.Content.ReadAsStringAsync();
        }

        /// <summary>
        /// Builds the standard report form: range, currency and one FarmaciasSeleccionadas field
        /// per id. With no ids no pharmacy field is sent, which the chain and corporation tests use
        /// to ask for their whole scope.
        /// </summary>
        private static Task<string> ReportAsync(HttpClient client, string action, string moneda, params int[] farmacias)
        {
            var fields = new List<(string, object)> { ("Desde", Desde), ("Hasta", Hasta), ("TipoMoneda", moneda) };
            fields.AddRange(farmacias.Select(x => ("FarmaciasSeleccionadas", (object)x)));
            return PostAsync(client, "/Reportes/" + action, fields.ToArray());
        }

        /// <summary>
        /// Expected table cell text, formatted in the current culture: N2 by default, so Cell(7.5m)
        /// holds 7.50 with that culture's separators, and N0 for unit counts.
        /// </summary>
        private static string Cell(decimal value, string format = "N2")
        {
            return "<td>" + value.ToString(format) + "</td>";
        }

        /// <summary>
        /// Parses a JSON array and returns each element's name property in the order served.
        /// </summary>
        private static async Task<List<string>> NamesAsync(HttpClient client, string url)
        {
            var list = JsonDocument.Parse(await client.GetStringAsync(url)).RootElement.EnumerateArray();
            return list.Select(x => x.GetProperty("name").GetString()).ToList();
        }

        [Fact]
        public async Task Filters_AnswerThePharmaciesOfTheUsersScope()
        {
            var w = await NewWorldAsync();

            // The admin sees every pharmacy, including C outside the chain.
            var admin = await NamesAsync(await _site.SignInAsync(), "/Reportes/ConsultarFarmacias");
            Assert.Contains(w.NameA, admin);
            Assert.Contains(w.NameC, admin);

            var chainUser = await SignInAsAsync("CADENA", null, w.Cadena);
            // Both endpoints must give the chain user exactly A and B; sorting makes the check
            // independent of the served order.
            Assert.Equal(new[] { w.NameA, w.NameB }, (await NamesAsync(chainUser, "/Reportes/ConsultarFarmaciasCadena")).OrderBy(x => x));
            Assert.Equal(new[] { w.NameA, w.NameB }, (await NamesAsync(chainUser, "/Reportes/ConsultarFarmacias")).OrderBy(x => x));

            var pharmacyUser = await SignInAsAsync("FARMACIA", w.A, null);
            // A pharmacy user asking for C's id is answered with its own pharmacy A.
            var own = JsonDocument.Parse(await pharmacyUser.GetStringAsync("/Reportes/ObtenerIdFarmacia?Id=" + w.C)).RootElement;
            Assert.Equal(w.NameA, own.GetProperty("name").GetString());
        }

        [Fact]
        public async Task VentasAcumuladas_TotalsPerPharmacy_LeaveCreditNotesApart_InBolivaresAndDollars()
        {
            var w = await NewWorldAsync();
            var admin = await _site.SignInAsync();
            string page = await admin.GetStringAsync("/Reportes/VentasAcumuladasClientes");
            Assert.Contains("<select class=\"form-control chosen-select\" id=\"IdPharmacy\"", page);
            Assert.Contains("/Reportes/DataTableVentas", page);

            // For A alone in bolívares, 3 units sold (2, plus 1 on credit) give 300 net and 348
            // with VAT, while the returned unit's 116 shows apart.
            string ves = await ReportAsync(admin, "DataTableVentas", "VES", w.A);
            Assert.Contains(w.NameA, ves);
            Assert.DoesNotContain(w.NameB, ves);
            Assert.Contains(Cell(300), ves);
            Assert.Contains(Cell(348), ves);
            Assert.Contains(Cell(116), ves);
            Assert.Contains(Cell(10), ves);

            // Dollars are the same sums divided by rate 40: 300 / 40 = 7.5 and 348 / 40 = 8.7.
            string usd = await ReportAsync(admin, "DataTableVentas", "USD", w.A);
            Assert.Contains(Cell(7.5m), usd);
            Assert.Contains(Cell(8.7m), usd);
        }

        [Fact]
        public async Task VentasXDias_OneRowPerDayAndPharmacy()
        {
            var w = await NewWorldAsync();
            var admin = await _site.SignInAsync();
            Assert.Contains("/Reportes/DataTableVentasXDias", await admin.GetStringAsync("/Reportes/VentasAcumuladasXDias"));

            string html = await ReportAsync(admin, "DataTableVentasXDias", "VES", w.A, w.B);
            // Three rows are expected: A on two days and B on one. Splitting on <tr> yields one
            // piece more than there are rows, and one row is the header, hence minus 2.
            Assert.Equal(3, html.Split("<tr>").Length - 2);
            Assert.Contains("<td>2024/05/03</td>", html);
            Assert.Contains("<td>2024/05/04</td>", html);
            // 232 is A's 2 units at 116, 580 is B's 5 units, and 116 is A's single unit on the
            // other day.
            Assert.Contains(Cell(232), html);
            Assert.Contains(Cell(580), html);
            Assert.Contains(Cell(116), html);
        }

        [Fact]
        public async Task ProductoSinVentas_ListsStockThatDidNotSellInTheRange()
        {
            var w = await NewWorldAsync();
            var admin = await _site.SignInAsync();
            Assert.Contains("/Reportes/DataTableProductoSinVentas", await admin.GetStringAsync("/Reportes/ProductoSinVentas"));

            // Within the range A sold P1 but never P2, so only P2 is listed.
            string may = await ReportAsync(admin, "DataTableProductoSinVentas", "VES", w.A);
            Assert.Contains(w.Gtin2, may);
            Assert.DoesNotContain(w.Gtin1, may);

            // With a range after the sales, P1 appears with its last sale and last purchase days,
            // and 1000 is its 10 units in stock at price 100.
            string june = await PostAsync(admin, "/Reportes/DataTableProductoSinVentas", ("Desde", "2024/06/01"), ("Hasta", "2024/06/30"), ("TipoMoneda", "VES"), ("FarmaciasSeleccionadas", w.A));
            Assert.Contains(w.Gtin1, june);
            Assert.Contains("<td>2024/05/04</td>", june);
            Assert.Contains("<td>2024/05/02</td>", june);
            Assert.Contains(Cell(1000), june);
        }

        [Fact]
        public async Task ComprasAcumuladas_DrillsDownFromPharmacyToSupplierInvoiceAndLines()
        {
            var w = await NewWorldAsync();
            var admin = await _site.SignInAsync();
            Assert.Contains("/Reportes/DataTableComprasClientesProveedor", await admin.GetStringAsync("/Reportes/ComprasAcumuladasClientes"));

            // 720 is 12 units at cost 60; B bought nothing, so it has no row.
            string farmacias = await ReportAsync(admin, "DataTableComprasAcumuladasClientes", "VES", w.A, w.B);
            Assert.Contains("data-farmacia=\"" + w.A + "\"", farmacias);
            Assert.Contains(Cell(720), farmacias);
            Assert.DoesNotContain(w.NameB, farmacias);

            // The supplier level in dollars: 720 / 40 = 18.
            string proveedores = await PostAsync(admin, "/Reportes/DataTableComprasClientesProveedor", ("Desde", Desde), ("Hasta", Hasta), ("iFarmacia", w.A), ("TipoMoneda", "USD"));
            Assert.Contains("data-proveedor=\"" + w.Proveedor + "\"", proveedores);
            Assert.Contains(w.NameProveedor, proveedores);
            Assert.Contains(Cell(18), proveedores);

            string facturas = await PostAsync(admin, "/Reportes/DataTableProveedorFacturas", ("Desde", Desde), ("Hasta", Hasta), ("iFarmacia", w.A), ("iProveedor", w.Proveedor), ("TipoMoneda", "VES"));
            Assert.Contains(w.Factura, facturas);

            // The invoice number is posted padded with newlines and spaces, and its lines are
            // still found; 835.2 is 12 × (60 + 9.6).
            string detalle = await PostAsync(admin, "/Reportes/DataTableDetalleFactura", ("iFactura", "\n        " + w.Factura + "\n    "), ("iFarmacia", w.A), ("TipoMoneda", "VES"));
            Assert.Contains(w.Gtin1, detalle);
            Assert.Contains(Cell(835.2m), detalle);
        }

        [Fact]
        public async Task VentasXLineas_PivotsLinesAgainstPharmacies_WithATotalOnlyForSeveral()
        {
            var w = await NewWorldAsync();
            var admin = await _site.SignInAsync();
            Assert.Contains("/Reportes/DataTableVentasXLineas", await admin.GetStringAsync("/Reportes/VentasXLineas"));

            // With two pharmacies, each gets a units column and a bolívares column, plus a total
            // column. The total 8 is A's 3 units, the return not counted, plus B's 5.
            string two = await ReportAsync(admin, "DataTableVentasXLineas", "VES", w.A, w.B);
            Assert.Contains("<th>" + w.NameA + " Unds</th>", two);
            Assert.Contains("<th>" + w.NameB + " (Bs)</th>", two);
            Assert.Contains("<th>Total Unidades</th>", two);
            Assert.Contains("<td>" + w.Linea + "</td>", two);
            Assert.Contains("<th>" + 8m.ToString("N0") + "</th>", two);

            // A single pharmacy in dollars gets a ($) column and no total column.
            string one = await ReportAsync(admin, "DataTableVentasXLineas", "USD", w.A);
            Assert.Contains("<th>" + w.NameA + " ($)</th>", one);
            Assert.DoesNotContain("Total Unidades", one);
        }

        [Fact]
        public async Task InventarioClientes_ShowsTheStockHeldInFarmaciaInventario()
        {
            var w = await NewWorldAsync();
            var admin = await _site.SignInAsync();
            string page = await admin.GetStringAsync("/Reportes/InventarioClientes");
            // The inventory page has no currency selector, so the post below sends no TipoMoneda.
            Assert.DoesNotContain("id=\"TipoMoneda\"", page);

            string html = await PostAsync(admin, "/Reportes/DataTableProductoInventario", ("Desde", Desde), ("Hasta", Hasta), ("FarmaciasSeleccionadas", w.A));
            Assert.Contains(w.Gtin1, html);
            Assert.Contains(w.Gtin2, html);
            // A's 10 P1 as a whole count and its 2.5 dollar price.
            Assert.Contains(Cell(10, "N0"), html);
            Assert.Contains(Cell(2.5m), html);
        }

        [Fact]
        public async Task RelacionCompraVenta_ComparesBoughtWithSold()
        {
            var w = await NewWorldAsync();
            var admin = await _site.SignInAsync();
            Assert.Contains("/Reportes/DataTableRelacionCompraVenta", await admin.GetStringAsync("/Reportes/RelacionCompraVenta"));

            // A sold 3 and bought 12 P1; 4 is 12 bought over 3 sold.
            string html = await ReportAsync(admin, "DataTableRelacionCompraVenta", "VES", w.A);
            Assert.Contains(Cell(3, "N0"), html);
            Assert.Contains(Cell(12, "N0"), html);
            Assert.Contains(Cell(4), html);
            Assert.Contains(Cell(2.4m), html);
            Assert.Contains(Cell(14, "N0"), html);
        }

        [Fact]
        public async Task VentasList_AdminPicksThePharmacy_CreditNotesShowNegative()
        {
            var w = await NewWorldAsync();
            var admin = await _site.SignInAsync();
            Assert.Contains("id=\"IdPharmacy\"", await admin.GetStringAsync("/Ventas/Index"));
            Assert.Contains("/Reportes/DataTableVentas", await admin.GetStringAsync("/Ventas/VentasAcumuladasClientes"));

            // The list is posted with Id, FechaDesde and an empty FechaHasta, and still returns
            // the lines inside the range.
            string html = await PostAsync(admin, "/Ventas/DataTableVentas", ("Id", w.A), ("FechaDesde", Desde), ("FechaHasta", ""));
            Assert.Contains(w.Gtin1, html);
            Assert.Contains("<td>2024/05/03</td>", html);
            // The returned unit shows as -1, and C's 7 units are absent because only A was asked
            // for.
            Assert.Contains("<td>-1</td>", html);
            Assert.DoesNotContain("<td>7</td>", html);
        }

        [Fact]
        public async Task ComprasList_LinesOfTheChosenPharmacyWithTheirSupplier()
        {
            var w = await NewWorldAsync();
            var admin = await _site.SignInAsync();
            Assert.Contains("id=\"IdPharmacy\"", await admin.GetStringAsync("/Compras/Index"));

            // The invoice and supplier appear for A and not for B, which bought nothing.
            string html = await PostAsync(admin, "/Compras/DataTableCompras", ("Id", w.A), ("FechaDesde", Desde), ("FechaHasta", Hasta));
            Assert.Contains(w.Factura, html);
            Assert.Contains(w.NameProveedor, html);
            Assert.DoesNotContain(w.Factura, await PostAsync(admin, "/Compras/DataTableCompras", ("Id", w.B), ("FechaDesde", Desde), ("FechaHasta", Hasta)));
        }

        [Fact]
        public async Task InventoryList_DefaultsToTheLast30DaysOfSynchronization()
        {
            var w = await NewWorldAsync();
            var admin = await _site.SignInAsync();
            Assert.Contains("id=\"IdPharmacy\"", await admin.GetStringAsync("/Inventory/Index"));

            // The stock rows were inserted just now: with no dates they are listed, while the
            // explicit past range leaves them out.
            Assert.Contains(w.Gtin2, await PostAsync(admin, "/Inventory/DataTableInventory", ("Id", w.A)));
            Assert.DoesNotContain(w.Gtin2, await PostAsync(admin, "/Inventory/DataTableInventory", ("Id", w.A), ("FechaDesde", Desde), ("FechaHasta", Hasta)));
        }

        [Fact]
        public async Task PharmacyUser_GetsItsOwnPharmacyWhateverItPosts_AdministratorGetsWhatItPicks()
        {
            var w = await NewWorldAsync();
            var pharmacyUser = await SignInAsAsync("FARMACIA", w.A, null);
            var admin = await _site.SignInAsync();

            // A pharmacy user sees its pharmacy as a read-only input instead of a picker, and the
            // list pages show no picker at all.
            string page = await pharmacyUser.GetStringAsync("/Reportes/VentasAcumuladasClientes");
            Assert.Contains("<input type=\"text\" id=\"IdPharmacy\" class=\"form-control\" readonly", page);
            foreach (string list in new[] { "/Ventas/Index", "/Compras/Index", "/Inventory/Index" })
            {
                Assert.DoesNotContain("id=\"IdPharmacy\"", await pharmacyUser.GetStringAsync(list));
            }

            // Posting C's id still yields A's figures, while the admin asking for C gets C.
            string report = await ReportAsync(pharmacyUser, "DataTableVentas", "VES", w.C);
            Assert.Contains(w.NameA, report);
            Assert.DoesNotContain(w.NameC, report);
            Assert.Contains(w.NameC, await ReportAsync(admin, "DataTableVentas", "VES", w.C));

            // The lists behave the same way: A's user never sees C's 7-unit sale, and A's invoice
            // and stock come back although C was posted.
            Assert.DoesNotContain("<td>7</td>", await PostAsync(pharmacyUser, "/Ventas/DataTableVentas", ("Id", w.C), ("FechaDesde", Desde), ("FechaHasta", Hasta)));
            Assert.Contains("<td>7</td>", await PostAsync(admin, "/Ventas/DataTableVentas", ("Id", w.C), ("FechaDesde", Desde), ("FechaHasta", Hasta)));
            Assert.Contains(w.Factura, await PostAsync(pharmacyUser, "/Compras/DataTableCompras", ("Id", w.C), ("FechaDesde", Desde), ("FechaHasta", Hasta)));
            Assert.Contains(w.Gtin2, await PostAsync(pharmacyUser, "/Inventory/DataTableInventory", ("Id", w.C)));

            // The purchases drill-down answers only for the user's own pharmacy.
            var other = await SignInAsAsync("FARMACIA", w.C, null);
            // Posts one form carrying every field the three drill-down levels read, aimed at A's
            // purchase data, and returns the raw response so the status can be checked.
            Func<HttpClient, string, Task<HttpResponseMessage>> drill = (client, action) => client.PostAsync("/Reportes/" + action, new FormUrlEncodedContent(new Dictionary<string, string> {
                { "Desde", Desde }, { "Hasta", Hasta }, { "TipoMoneda", "VES" }, { "iFarmacia", w.A.ToString() }, { "iProveedor", w.Proveedor.ToString() }, { "iFactura", "\n" + w.Factura + "\n" } }));
            foreach (string action in new[] { "DataTableComprasClientesProveedor", "DataTableProveedorFacturas", "DataTableDetalleFactura" })
            {
                // C's user is refused with 403 Forbidden; A's own user gets 200.
                Assert.Equal(HttpStatusCode.Forbidden, (await drill(other, action)).StatusCode);
                Assert.Equal(HttpStatusCode.OK, (await drill(pharmacyUser, action)).StatusCode);
            }
            Assert.Contains(w.NameProveedor, await (await drill(pharmacyUser, "DataTableComprasClientesProveedor")).Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task ChainUser_WithNoPharmacyOrAll_GetsEveryPharmacyOfItsChainOnly()
        {
            var w = await NewWorldAsync();
            var chainUser = await SignInAsAsync("CADENA", null, w.Cadena);

            // Sending no pharmacy and sending 0 both give the whole chain, A and B, never C.
            foreach (string html in new[] { await ReportAsync(chainUser, "DataTableVentas", "VES"), await ReportAsync(chainUser, "DataTableVentas", "VES", 0) })
            {
                Assert.Contains(w.NameA, html);
                Assert.Contains(w.NameB, html);
                Assert.DoesNotContain(w.NameC, html);
            }
            // Picking B narrows the report to B; picking C, outside the chain, yields nothing of
            // C.
            string picked = await ReportAsync(chainUser, "DataTableVentas", "VES", w.B);
            Assert.Contains(w.NameB, picked);
            Assert.DoesNotContain(w.NameA, picked);
            Assert.DoesNotContain(w.NameC, await ReportAsync(chainUser, "DataTableVentas", "VES", w.C));
        }

        [Fact]
        public async Task CorporationUser_GetsThePharmaciesOfItsCorporationOnly()
        {
            var w = await NewWorldAsync();
            // Puts the chain under a new corporation; C stays outside it.
            int corporacion = await IdAsync("INSERT INTO CORPORACION (VDESCRIPCION) VALUES (@n)", ("@n", SiteFactory.Unique("CORPORACION ")));
            await SiteFactory.ScalarAsync("UPDATE CADENA SET ICORPORACION = @o WHERE ICADENA = @c", ("@o", corporacion), ("@c", w.Cadena));
            var corporationUser = await SignInAsAsync("CORPORACION", null, null, corporacion);

            // No pick, and a pick outside the corporation, both fall back to its pharmacies A and
            // B.
            foreach (string html in new[] { await ReportAsync(corporationUser, "DataTableVentas", "VES"), await ReportAsync(corporationUser, "DataTableVentas", "VES", w.C) })
            {
                Assert.Contains(w.NameA, html);
                Assert.Contains(w.NameB, html);
                Assert.DoesNotContain(w.NameC, html);
            }
            // In a mixed pick B is kept, C is dropped as out of scope, and A, not asked for, is
            // absent.
            string picked = await ReportAsync(corporationUser, "DataTableVentas", "VES", w.B, w.C);
            Assert.Contains(w.NameB, picked);
            Assert.DoesNotContain(w.NameA, picked);
            Assert.DoesNotContain(w.NameC, picked);
        }
    }
}
