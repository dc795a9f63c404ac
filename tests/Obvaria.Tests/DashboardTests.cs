/*
 * Integration tests that drive the dashboard, e-commerce, review and notification screens of the
 * running site through signed-in HTTP clients. Each test inserts its own rows straight into the
 * database through SiteFactory, then checks the site's figures against them. The static helpers
 * build pharmacies, products, sales and purchases with SQL and give every name a unique suffix, so
 * repeated runs and other tests do not collide. SignInPharmacyAsync adds a pharmacy-group user for
 * a chosen pharmacy and returns its client. Pages come back as text with white space collapsed,
 * JSON endpoints are parsed from that same text, and Series turns a chart payload into label,
 * value and share triples.
 */
using Obvaria.Core.FrameWork.Models;
using Obvaria.Core.FrameWork.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace Obvaria.Tests
{
    /// <summary>
    /// Joining the "site" collection makes xUnit hand every class in it the same SiteFactory
    /// through the constructor, and keeps those classes from running in parallel with each other.
    /// </summary>
    [Collection("site")]
    public class DashboardTests
    {
        /// <summary>
        /// Group id written into IGRUPO for the users SignInPharmacyAsync creates, together with
        /// the pharmacy they belong to.
        /// </summary>
        private const int GrupoFarmacia = 4;
        private readonly SiteFactory _site;

        public DashboardTests(SiteFactory site)
        {
            _site = site;
        }

        /// <summary>
        /// Appends a LAST_INSERT_ID select to the caller's insert and runs both as one command, so
        /// the id read back is the one generated by that insert. The sql must therefore be a single
        /// insert without its own trailing select.
        /// </summary>
        private static async Task<int> IdAsync(string sql, params (string, object)[] parameters)
        {
            return Convert.ToInt32(await SiteFactory.ScalarAsync(sql + "; SELECT LAST_INSERT_ID();", parameters));
        }

        /// <summary>
        /// Returns the unique name as well as the id, so tests can look for the pharmacy in
        /// rendered pages. A null estado leaves the pharmacy without a state.
        /// </summary>
        private static async Task<(int id, string name)> NewPharmacyAsync(int? estado = null)
        {
            string name = SiteFactory.Unique("FARMACIA ");
            return (await IdAsync("INSERT INTO FARMACIA (VDESCRIPCION, IESTADO) VALUES (@n, @e)", ("@n", name), ("@e", estado)), name);
        }

        private static async Task<(int id, string gtin, string description)> NewProductAsync()
        {
            // NextInt64 excludes its upper bound, so this always yields twelve digits behind the
            // leading 8, a 13-character code.
            string gtin = "8" + Random.Shared.NextInt64(100000000000, 999999999999);
            string description = SiteFactory.Unique("PRODUCTO ");
            return (await IdAsync("INSERT INTO PRODUCTO (VCODBARRA, VDESCRIPCION) VALUES (@g, @d)", ("@g", gtin), ("@d", description)), gtin, description);
        }

        /// <summary>
        /// The detail insert uses LAST_INSERT_ID() from the VENTA insert just before it, so both
        /// statements must stay in this order and in one command. Every sale is stored with NTASA 2
        /// and one line; devolucion marks it as a return.
        /// </summary>
        private static Task<object> SaleAsync(int pharmacy, string date, int product, int quantity, decimal price, decimal cost, bool devolucion = false)
        {
            return SiteFactory.ScalarAsync("INSERT INTO VENTA (IFARMACIA, IFACTURACLI, DFECHA, NTASA, BDEVOLUCION) VALUES (@f, 1, @d, 2, @r);" +
                "INSERT INTO VENTADETALLE (IVENTA, IPRODUCTO, ICANTIDAD, NPRECIO, NCOSTO) VALUES (LAST_INSERT_ID(), @p, @q, @pr, @c)",
                ("@f", pharmacy), ("@d", date), ("@r", devolucion), ("@p", product), ("@q", quantity), ("@pr", price), ("@c", cost));
        }

        /// <summary>
        /// Creates a fresh supplier for every purchase and returns its id, which the review test
        /// uses to rank the products bought from that supplier. As with sales, the detail row
        /// relies on LAST_INSERT_ID() of the COMPRA insert, and the NTASA is 2.
        /// </summary>
        private static async Task<int> PurchaseAsync(int pharmacy, string date, int product, int quantity, decimal cost)
        {
            int provider = await IdAsync("INSERT INTO PROVEEDOR (VDESCRIPCION) VALUES (@n)", ("@n", SiteFactory.Unique("PROVEEDOR ")));
            await SiteFactory.ScalarAsync("INSERT INTO COMPRA (IFARMACIA, IPROVEEDOR, VFACTURA, DFECHA, NTASA) VALUES (@f, @v, 'F-1', @d, 2);" +
                "INSERT INTO COMPRADETALLE (ICOMPRA, IPRODUCTO, ICANTIDAD, NCOSTO) VALUES (LAST_INSERT_ID(), @p, @q, @c)",
                ("@f", pharmacy), ("@v", provider), ("@d", date), ("@p", product), ("@q", quantity), ("@c", cost));
            return provider;
        }

        /// <summary>
        /// The new user copies the password column of the 'admin' row, which is why it can sign in
        /// with SiteFactory.AdminPassword. The user id is returned because the notification test
        /// addresses rows to that user.
        /// </summary>
        private async Task<(HttpClient client, int userId)> SignInPharmacyAsync(int pharmacy)
        {
            string login = SiteFactory.Unique("dash");
            int userId = await IdAsync("INSERT INTO USUARIO (VLOGIN, VNOMBRE, VPASSWORD, IGRUPO, IFARMACIA) SELECT @l, @l, u.VPASSWORD, @g, @f FROM USUARIO u WHERE u.VLOGIN = 'admin'",
                ("@l", login), ("@g", GrupoFarmacia), ("@f", pharmacy));
            return (await _site.SignInAsync(login, SiteFactory.AdminPassword), userId);
        }

        /// <summary>
        /// The list is built with a List rather than a dictionary so that a key such as "Farmacias"
        /// can be posted once for each chosen value.
        /// </summary>
        private static FormUrlEncodedContent Form(string desde, string hasta, params (string, string)[] more)
        {
            var fields = new List<KeyValuePair<string, string>> { new("FechaDesde", desde), new("FechaHasta", hasta) };
            fields.AddRange(more.Select(x => new KeyValuePair<string, string>(x.Item1, x.Item2)));
            return new FormUrlEncodedContent(fields);
        }

        /// <summary>
        /// The answer's text with each run of white space made one space.
        /// </summary>
        private static async Task<string> TextAsync(Task<HttpResponseMessage> call)
        {
            var response = await call;
            // Asserting the status before reading the body makes an error page fail the test here
            // rather than surface later as a confusing text mismatch.
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            // Collapsing white space lets the assertions write markup such as "</h2> <small>"
            // regardless of how the view indents it.
            return Regex.Replace(await response.Content.ReadAsStringAsync(), @"\s+", " ");
        }

        private static async Task<JsonElement> JsonAsync(Task<HttpResponseMessage> call)
        {
            // The JSON is parsed from the collapsed text, so any string value holding a run of
            // white space is compared with a single space.
            return JsonDocument.Parse(await TextAsync(call)).RootElement;
        }

        /// <summary>
        /// Pairs the i-th label with the i-th indicator, so the two arrays must have the same
        /// length; the tuple elements are read from each indicator's "valor" and "participacion".
        /// </summary>
        private static List<(string label, decimal valor, decimal participacion)> Series(JsonElement grafico)
        {
            var labels = grafico.GetProperty("labels").EnumerateArray().Select(x => x.GetString()).ToList();
            var values = grafico.GetProperty("indicators").EnumerateArray().ToList();
            return labels.Select((x, i) => (x, values[i].GetProperty("valor").GetDecimal(), values[i].GetProperty("participacion").GetDecimal())).ToList();
        }

        [Fact]
        public async Task PharmacyDashboard_ShowsTheOwnKpisChartsBestSellersAndStateShare()
        {
            // Both pharmacies get this state, so the region chart below can sum the other
            // pharmacy's sale together with the own ones.
            int estado = await IdAsync("INSERT INTO ESTADO (VDESCRIPCION) VALUES (@n)", ("@n", SiteFactory.Unique("ESTADO ")));
            var (own, _) = await NewPharmacyAsync(estado);
            var (other, _) = await NewPharmacyAsync(estado);
            var a = await NewProductAsync();
            var b = await NewProductAsync();
            // Inside 1 to 3 February, the own pharmacy sells 3 of a at 10 (cost 6) and 1 of b at
            // 20 (cost 10). The 100-unit sale is a return, and the 50-unit sale falls on the 4th,
            // so both must stay out of every figure.
            await SaleAsync(own, "2001-02-01 08:00", a.id, 3, 10m, 6m);
            await SaleAsync(own, "2001-02-03 21:30", b.id, 1, 20m, 10m);
            await SaleAsync(own, "2001-02-02 09:00", a.id, 100, 10m, 6m, devolucion: true);
            await SaleAsync(own, "2001-02-04 09:00", a.id, 50, 10m, 6m);
            // The other pharmacy's sale shows up only in the state-wide region chart, never in
            // this pharmacy's own figures.
            await SaleAsync(other, "2001-02-02 09:00", a.id, 1, 10m, 6m);
            await PurchaseAsync(own, "2001-02-02 10:00", a.id, 10, 5m);
            // Four units priced 12.50 and 1.25 give the inventory card its Bs 50.00 and $ 5.00.
            await SiteFactory.ScalarAsync("INSERT INTO FARMACIAINVENTARIO (IFARMACIA, IPRODUCTO, ICANTIDAD, NPRECIO, NPRECIOUSD) VALUES (@f, @p, 4, 12.50, 1.25)", ("@f", own), ("@p", a.id));
            var (client, _) = await SignInPharmacyAsync(own);

            Assert.Contains("chart-region", await TextAsync(client.GetAsync("/Home/Index")));
            var farmacia = await JsonAsync(client.GetAsync("/Home/ObtenerIdFarmacia"));
            // The endpoint reports the signed-in user's own pharmacy and its state, which the
            // region chart needs as IdEstado.
            Assert.Equal(own, farmacia.GetProperty("id").GetInt32());
            Assert.Equal(estado, farmacia.GetProperty("state").GetProperty("id").GetInt32());

            // Returns and days out of the range stay out; the last day is whole.
            string kpi = await TextAsync(client.PostAsync("/Home/ConsultarKpiFarmacia", Form("2001/02/01", "2001/02/03")));
            // Purchases: 10 units at cost 5 give Bs 50; the dollar figure is that amount divided
            // by the NTASA of 2, so $ 25. Sales: 3×10 + 1×20 = Bs 50 over 4 units, again $ 25. The
            // 21:30 sale on the 3rd counts because the end date covers the whole day. Amounts are
            // formatted with "N2" in the test's culture to match the view.
            Assert.Contains("<h2 id=\"kpi-compras\">Bs " + 50m.ToString("N2") + "</h2> <small>10 unidades - $ " + 25m.ToString("N2"), kpi);
            Assert.Contains("<h2 id=\"kpi-ventas\">Bs " + 50m.ToString("N2") + "</h2> <small>4 unidades - $ " + 25m.ToString("N2"), kpi);
            Assert.Contains("<h2 id=\"kpi-inventario\">Bs " + 50m.ToString("N2") + "</h2> <small>4 unidades - $ " + 5m.ToString("N2"), kpi);
            // Costs are 3×6 + 1×10 = 28, so the margin is (50 − 28) / 50 = 44 %.
            Assert.Contains(44m.ToString("N2") + " %", kpi);

            string top = await TextAsync(client.PostAsync("/Home/TopProductosPorFarmacia", Form("2001/02/01", "2001/02/03")));
            // Product a sold 3 units against b's 1, so it must come first in the best-seller list.
            Assert.True(top.IndexOf(a.description) < top.IndexOf(b.description));
            Assert.Contains("vendidos 3</small>", top);

            var ventas = Series(await JsonAsync(client.PostAsync("/Home/GraficoVentas", Form("2001/02/01", "2001/02/03"))));
            // Sales are summed per day with labels in dd/MM/yyyy: 30 on the 1st, 20 on the 3rd.
            // The 2nd holds only the return, so it gets no point at all.
            Assert.Equal(new[] { ("01/02/2001", 30m), ("03/02/2001", 20m) }, ventas.Select(x => (x.label, x.valor)));
            var compras = Series(await JsonAsync(client.PostAsync("/Home/GraficoCompras", Form("2001/02/01", "2001/02/03"))));
            // The single purchase gives 10 × 5 = 50 on the 2nd.
            Assert.Equal(new[] { ("02/02/2001", 50m) }, compras.Select(x => (x.label, x.valor)));

            // In the state, product a sold 4 units, 3 of them here.
            var region = Series(await JsonAsync(client.PostAsync("/Home/GraficoTopProductosPorRegion", Form("2001/02/01", "2001/02/03", ("IdEstado", estado.ToString())))));
            // The share is the own units over the state's units: a gives 3 / 4 = 75, and b, sold
            // only here, gives 1 / 1 = 100.
            Assert.Contains((a.description, 4m, 75m), region);
            Assert.Contains((b.description, 1m, 100m), region);
        }

        [Fact]
        public async Task AdminDashboard_SumsTheChosenPharmacies_AllWhenNoneIsChosen_AndShowsTheDeliveryWidgets()
        {
            var (f1, f1Name) = await NewPharmacyAsync();
            var (f2, _) = await NewPharmacyAsync();
            var (f3, _) = await NewPharmacyAsync();
            var a = await NewProductAsync();
            var b = await NewProductAsync();
            string lab = SiteFactory.Unique("LAB ");
            int fabricante = await IdAsync("INSERT INTO FABRICANTE (VDESCRIPCION) VALUES (@n)", ("@n", lab));
            await SiteFactory.ScalarAsync("INSERT INTO PRODUCTOFABRICANTE (IPRODUCTO, IFABRICANTE) VALUES (@p, @f)", ("@p", a.id), ("@f", fabricante));
            await SaleAsync(f1, "2001-03-05 10:00", a.id, 2, 10m, 5m);
            await SaleAsync(f2, "2001-03-05 11:00", a.id, 1, 10m, 5m);
            await SaleAsync(f2, "2001-03-05 12:00", b.id, 5, 1m, 0.5m);
            await SaleAsync(f3, "2001-03-05 12:00", a.id, 100, 10m, 5m);
            var client = await _site.SignInAsync();
            // The same key is posted twice so that the admin filter receives both pharmacies; f3
            // stays unchosen.
            var chosen = new[] { ("Farmacias", f1.ToString()), ("Farmacias", f2.ToString()) };

            Assert.Contains("chart-fabricantes", await TextAsync(client.GetAsync("/Home/Index")));
            string kpi = await TextAsync(client.PostAsync("/Home/ConsultarKpiAdmin", Form("2001/03/05", "2001/03/05", chosen)));
            // f1 sells 2×10 and f2 sells 1×10 + 5×1, so the chosen pharmacies make Bs 35 over 8
            // units, and f3's 100 units must not count.
            Assert.Contains("<h2 id=\"kpi-ventas\">Bs " + 35m.ToString("N2") + "</h2> <small>8 unidades", kpi);
            var ventas = Series(await JsonAsync(client.PostAsync("/Home/GraficoVentas", Form("2001/03/05", "2001/03/05", chosen))));
            Assert.Equal(new[] { ("05/03/2001", 35m) }, ventas.Select(x => (x.label, x.valor)));
            var todas = Series(await JsonAsync(client.PostAsync("/Home/GraficoVentas", Form("2001/03/05", "2001/03/05"))));
            // With no pharmacy chosen all of them are summed: 35 plus f3's 1000. Other rows on
            // that date may add more, hence the lower bound.
            Assert.True(todas.Single().valor >= 1035m);
            var fabricantes = Series(await JsonAsync(client.PostAsync("/Home/GraficoTopFabricantes", Form("2001/03/05", "2001/03/05", chosen))));
            // Only a is linked to the new manufacturer, so it carries 30. b has none and is
            // grouped under "SIN FABRICANTE" with its 5.
            Assert.Equal(new[] { (lab, 30m), ("SIN FABRICANTE", 5m) }, fabricantes.Select(x => (x.label, x.valor)));
            string top = await TextAsync(client.PostAsync("/Home/TopProductosFarmaciasAdmin", Form("2001/03/05", "2001/03/05", chosen)));
            // The ranking goes by units, not amount: b's 5 units beat a's 3 even though a brought
            // in 30 against 5.
            Assert.True(top.IndexOf(b.description) < top.IndexOf(a.description));
            Assert.Contains("vendidos 5</small>", top);


            // A delivery order of today with a line bigger than any other; removed afterwards so
            // that it does not stay the top product of the next runs.
            int order = await IdAsync("INSERT INTO ORDENDELIVERY (IFARMACIA, IESTATUS, DFECHA, NMONTOTOTAL) VALUES (@f, 1, NOW(), 123.45)", ("@f", f1));
            try
            {
                // The 100000-unit line makes a the top product of today's delivery orders. The
                // inventory row gives f1 a sync date one hour ahead, and the recent-pharmacies
                // check below expects f1Name in that list.
                await SiteFactory.ScalarAsync("INSERT INTO ORDENDELIVERYDET (IORDENDELIVERY, IPRODUCTO, VDESCRIPCION, ICANTIDAD) VALUES (@o, @p, '', 100000);" +
                    "INSERT INTO FARMACIAINVENTARIO (IFARMACIA, IPRODUCTO, ICANTIDAD, DFECHASINC) VALUES (@f, @p, 1, NOW() + INTERVAL 1 HOUR)", ("@o", order), ("@p", a.id), ("@f", f1));
                var widgets = await JsonAsync(client.GetAsync("/Home/GetDashboardWidgets"));
                // Other orders may already exist today, so only a lower bound is checked.
                Assert.True(widgets.GetProperty("ordenesHoy").GetInt32() >= 1);
                Assert.Equal(a.description, widgets.GetProperty("topProducto").GetString());
                // The active-pharmacy count is compared with the database itself, since other
                // tests keep adding pharmacies.
                Assert.Equal(Convert.ToInt32(await SiteFactory.ScalarAsync("SELECT COUNT(*) FROM FARMACIA WHERE BACTIVO = 1")), widgets.GetProperty("farmaciasActivas").GetInt32());
                // "D6" pads the order id to six digits, e.g. 42 becomes 000042, followed by the
                // cell with the pharmacy name.
                Assert.Contains(order.ToString("D6") + "</td> <td>" + f1Name, await TextAsync(client.PostAsync("/Home/GetRecentOrders", null)));
                Assert.Contains("<td>" + a.description + "</td><td class=\"text-right\">100000</td>", await TextAsync(client.PostAsync("/Home/GetTop5Products", null)));
                Assert.Contains(f1Name, await TextAsync(client.PostAsync("/Home/GetRecentPharmacies", null)));
            }
            finally
            {
                // The finally block removes the order even when an assertion above fails.
                await SiteFactory.ScalarAsync("DELETE FROM ORDENDELIVERY WHERE IORDENDELIVERY = @o", ("@o", order));
            }
        }

        [Fact]
        public async Task Ecommerce_CountsTheVisitsOfTheOwnShop_InCardsRankingAndCharts()
        {
            var (pharmacy, _) = await NewPharmacyAsync();
            int shopClient = await IdAsync("INSERT INTO FARMACIACLIENTE (IFARMACIA, VNOMBRE, VAPELLIDO, VCORREO) VALUES (@f, 'Ana', 'Rojas', @e)", ("@f", pharmacy), ("@e", SiteFactory.Unique("c") + "@obvaria.local"));
            var a = await NewProductAsync();
            var b = await NewProductAsync();
            foreach (string gtin in new[] { a.gtin, a.gtin, a.gtin, b.gtin })
            {
                // Three visits to a and one to b, all made by a client of this pharmacy.
                Assert.True((await _site.WithService<IReview, MessageResult>(r => r.Create(gtin, shopClient))).Success);
            }
            // A visit without a client is accepted, but the cards below still show 4, so it is not
            // counted among this shop's visits.
            Assert.True((await _site.WithService<IReview, MessageResult>(r => r.Create(a.gtin, null))).Success);
            // A code that matches no product is refused.
            Assert.False((await _site.WithService<IReview, MessageResult>(r => r.Create("NO-EXISTE", shopClient))).Success);
            var (client, _) = await SignInPharmacyAsync(pharmacy);

            string page = await TextAsync(client.GetAsync("/Ecommerce/Index"));
            // The day card (data-id 1) must read 4: the four client visits made above.
            Assert.Contains("data-id=\"1\"> <div class=\"ibox-title\"><h5>Visitas a productos</h5> <small class=\"pull-right\">DIA</small></div> <div class=\"ibox-content\"> <h2>4</h2>", page);
            string top = await TextAsync(client.GetAsync("/Ecommerce/OnGetTopProductsReview"));
            Assert.True(top.IndexOf(a.description) < top.IndexOf(b.description));
            // Product a, with 3 visits, ranks ahead of b.
            Assert.Contains("visitas 3</small>", top);

            // The day, week and month charts share one payload shape and the same expected
            // figures.
            foreach (string action in new[] { "ByDay", "ByWeek", "ByMonth" })
            {
                var chart = await JsonAsync(client.GetAsync("/Ecommerce/GetProductEstadistic" + action));
                var sumary = chart.GetProperty("sumary").EnumerateArray().Select(x => (x.GetProperty("frecuencia").GetString(), x.GetProperty("valor").GetDecimal(), x.GetProperty("porcentaje").GetDecimal()));
                // The summary gives each product's visits and share of the shop's total: 3 / 4 =
                // 75 % for a, 1 / 4 = 25 % for b.
                Assert.Equal(new[] { (a.gtin, 3m, 75m), (b.gtin, 1m, 25m) }, sumary);
                var pointsOfA = chart.GetProperty("indicators").EnumerateArray().Where(x => x.GetProperty("frecuencia").GetString() == a.gtin).ToList();
                // a gets one point for every label, zeros included, so only the bucket holding
                // today is non-zero.
                Assert.Equal(chart.GetProperty("labels").GetArrayLength(), pointsOfA.Count);
                var today = Assert.Single(pointsOfA, x => x.GetProperty("valor").GetDecimal() > 0);
                Assert.Equal(3m, today.GetProperty("valor").GetDecimal());
                Assert.Equal(75m, today.GetProperty("porcentaje").GetDecimal());
            }

            var admin = await _site.SignInAsync();
            // An admin sees the page for all pharmacies instead of one shop.
            Assert.Contains("Todas las farmacias", await TextAsync(admin.GetAsync("/Ecommerce/Index")));
            Assert.Contains("visitas ", await TextAsync(admin.GetAsync("/Ecommerce/OnGetTopProductsReview")));
        }

        [Fact]
        public async Task Reviews_RateAnOrderOnce_ListThemByPharmacyAndOrder_AndRankTheProductsOfASupplier()
        {
            var (pharmacy, pharmacyName) = await NewPharmacyAsync();
            int shopClient = await IdAsync("INSERT INTO FARMACIACLIENTE (IFARMACIA, VNOMBRE, VAPELLIDO, VCORREO) VALUES (@f, 'Luis', 'Mora', @e)", ("@f", pharmacy), ("@e", SiteFactory.Unique("c") + "@obvaria.local"));
            int pedido = await IdAsync("INSERT INTO PEDIDO (IFARMACIA, ICLIENTE) VALUES (@f, @c)", ("@f", pharmacy), ("@c", shopClient));
            // Builds a rating of order pedido for the given client and score, always with the same
            // pharmacy and comment.
            OrderReview Review(long client, int valoration) => new OrderReview { Client = new UserClient { Id = client }, Pharmacy = new Pharmacy { Id = pharmacy }, IdOrder = pedido, Valoration = valoration, Comment = "Rápido" };

            // A client id far beyond the one just created matches no client, so the rating is
            // refused.
            Assert.False((await _site.WithService<IReview, MessageResult>(r => r.Create(Review(shopClient + 1000000, 4)))).Success);
            // A score of 9 is refused while 4 is accepted.
            Assert.False((await _site.WithService<IReview, MessageResult>(r => r.Create(Review(shopClient, 9)))).Success);
            Assert.True((await _site.WithService<IReview, MessageResult>(r => r.Create(Review(shopClient, 4)))).Success);
            // A second rating of the same order is refused with this message, so the order keeps
            // its score of 4.
            var again = await _site.WithService<IReview, MessageResult>(r => r.Create(Review(shopClient, 5)));
            Assert.Equal("La orden ya fue valorada.", again.Response);

            var byOrder = await _site.WithService<IReview, OrderReview>(r => r.GetByOrderId(pedido));
            // Reading by order joins in the client's names and the pharmacy's name.
            Assert.Equal(("Luis", "Mora", pharmacyName, 4, "Rápido"), (byOrder.Client.Name, byOrder.Client.LastName, byOrder.Pharmacy.Name, byOrder.Valoration, byOrder.Comment));
            Assert.Equal(pedido, Assert.Single(await _site.WithService<IReview, List<OrderReview>>(r => r.GetAllByPharmacy(pharmacy))).IdOrder);
            var stars = await _site.WithService<IIndicador, List<Indicador>>(i => i.GetIndicadorPharmacyReview(pharmacy));
            // The star breakdown always lists scores 5 down to 1, including those with no ratings.
            Assert.Equal(new[] { 5, 4, 3, 2, 1 }, stars.Select(x => x.Id));
            // The single rating of 4 gives that row a count of 1 and a share of 100 %.
            Assert.Equal((1m, 100m), stars.Where(x => x.Id == 4).Select(x => (x.Valor, x.Porcentaje)).Single());

            var a = await NewProductAsync();
            var b = await NewProductAsync();
            // Only a is bought from this supplier, so only a may appear in its ranking even though
            // b is also visited.
            int provider = await PurchaseAsync(pharmacy, "2001-04-01", a.id, 1, 1m);
            await _site.WithService<IReview, MessageResult>(r => r.Create(a.gtin, shopClient));
            await _site.WithService<IReview, MessageResult>(r => r.Create(b.gtin, shopClient));
            var supplied = Assert.Single(await _site.WithService<IReview, List<Product>>(r => r.GetTopProductReviewByProvider(provider)));
            // The product carries one visit and falls back to the default image path.
            Assert.Equal((a.gtin, 1m, "/images/farmacia.png"), (supplied.GTIN, supplied.ProductReview, supplied.UrlDefault));
        }

        [Fact]
        public async Task NotificationBell_ShowsOwnAndGroupNotifications_MarksOneAndAllAsRead()
        {
            var (pharmacy, _) = await NewPharmacyAsync();
            var (client, userId) = await SignInPharmacyAsync(pharmacy);
            // A notification addresses either one user (IUSUARIO) or one group (IGRUPO); the other
            // column is left null.
            string insert = "INSERT INTO NOTIFICACION (IUSUARIO, IGRUPO, VTITULO, VMENSAJE) VALUES (@u, @g, 'T', @m)";
            int own = await IdAsync(insert, ("@u", userId), ("@g", null), ("@m", SiteFactory.Unique("propia")));
            int forAdmin = await IdAsync(insert, ("@u", 1), ("@g", null), ("@m", SiteFactory.Unique("admin")));
            int forChains = await IdAsync(insert, ("@u", null), ("@g", 2), ("@m", SiteFactory.Unique("cadenas")));
            string deliveryMessage = SiteFactory.Unique("La orden cambió ");
            // Created through the service with the DELIVERY group instead of a direct insert; its
            // id is then looked up by the unique message.
            var stored = await _site.WithService<INotification, MessageResult>(n => n.Create(new Notification { VTitulo = "Actualización de Delivery", VMensaje = deliveryMessage, VIcono = "fa-motorcycle", VUrlDestino = "/DeliveryViewOrder?farmacia=1&orden=1", VGrupo = "DELIVERY" }));
            Assert.True(stored.Success);
            int delivery = Convert.ToInt32(await SiteFactory.ScalarAsync("SELECT INOTIFICACION FROM NOTIFICACION WHERE VMENSAJE = @m", ("@m", deliveryMessage)));

            string page = await TextAsync(client.GetAsync("/Home/Index"));
            // The layout must carry the bell counter and its script on every page.
            Assert.Contains("id=\"notification-count\"", page);
            Assert.Contains("/js/notifications.js", page);

            // Reads the id and read flag of each notification the given action returns for the
            // pharmacy user.
            async Task<List<(int id, bool leido)>> List(string action)
            {
                var list = await JsonAsync(client.GetAsync("/Notification/" + action));
                return list.EnumerateArray().Select(x => (x.GetProperty("i_notificacion").GetInt32(), x.GetProperty("b_leido").GetBoolean())).ToList();
            }
            var unread = (await List("GetUnread")).Select(x => x.id).ToList();
            // The user's own notification and the DELIVERY one are listed as unread, while those
            // for user 1 and for group 2 are not.
            Assert.Contains(own, unread);
            Assert.Contains(delivery, unread);
            Assert.DoesNotContain(forAdmin, unread);
            Assert.DoesNotContain(forChains, unread);

            var read = await JsonAsync(client.PostAsync("/Notification/MarkAsRead", new FormUrlEncodedContent(new Dictionary<string, string> { { "id", own.ToString() } })));
            Assert.True(read.GetProperty("success").GetBoolean());
            Assert.DoesNotContain(own, (await List("GetUnread")).Select(x => x.id));
            Assert.Contains((own, true), await List("GetAll"));
            // Marking id 0, which matches no notification, reports failure.
            var missing = await JsonAsync(client.PostAsync("/Notification/MarkAsRead", new FormUrlEncodedContent(new Dictionary<string, string> { { "id", "0" } })));
            Assert.False(missing.GetProperty("success").GetBoolean());

            // Marking all as read reaches the DELIVERY notification, but rows outside this user's
            // list must keep BLEIDO at 0.
            Assert.True((await JsonAsync(client.PostAsync("/Notification/MarkAllAsRead", null))).GetProperty("success").GetBoolean());
            Assert.DoesNotContain(delivery, (await List("GetUnread")).Select(x => x.id));
            Assert.Equal(1, Convert.ToInt32(await SiteFactory.ScalarAsync("SELECT BLEIDO FROM NOTIFICACION WHERE INOTIFICACION = @i", ("@i", delivery))));
            Assert.Equal(0, Convert.ToInt32(await SiteFactory.ScalarAsync("SELECT BLEIDO FROM NOTIFICACION WHERE INOTIFICACION = @i", ("@i", forAdmin))));
            Assert.Equal(0, Convert.ToInt32(await SiteFactory.ScalarAsync("SELECT BLEIDO FROM NOTIFICACION WHERE INOTIFICACION = @i", ("@i", forChains))));
        }
    }
}
