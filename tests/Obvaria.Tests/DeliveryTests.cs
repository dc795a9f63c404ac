/*
 * Drives the delivery module end to end through HTTP calls against the shared site, checking the
 * results in the page markup, in the JSON answers and in the database rows. The private helpers
 * build the data each test needs: a pharmacy with one stocked product, a client, and optionally an
 * order created through the real endpoint. Tests then post form fields the way the browser does,
 * parse the JSON with JsonAsync and verify totals, statuses, logs and notifications with direct
 * SQL through SiteFactory.ScalarAsync. One test also holds a long-polling SignalR connection open
 * to see a notification pushed to the DELIVERY group, and another exercises the file upload and
 * anonymous tracking pages.
 */
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace Obvaria.Tests
{
    /// <summary>
    /// Every class in the xUnit collection "site" receives the same SiteFactory fixture instance,
    /// and xUnit runs the tests of one collection one after another rather than in parallel.
    /// </summary>
    [Collection("site")]
    public class DeliveryTests
    {
        private const string Phone = "(0414) 555-1234";
        private readonly SiteFactory _site;

        public DeliveryTests(SiteFactory site)
        {
            _site = site;
        }

        /// <summary>
        /// Appends SELECT LAST_INSERT_ID() to the same command, so the scalar that comes back is
        /// the auto-increment id of the row just inserted. Convert.ToInt32 narrows whatever numeric
        /// type the driver returns.
        /// </summary>
        private static async Task<int> InsertAsync(string sql, params (string, object)[] parameters)
        {
            return Convert.ToInt32(await SiteFactory.ScalarAsync(sql + "; SELECT LAST_INSERT_ID();", parameters));
        }

        /// <summary>
        /// A pharmacy with one product: 5 in stock at 100.00 Bs (2.50 USD) plus 16.00 Bs of VAT.
        /// </summary>
        private static async Task<(int pharmacy, int product, string description)> NewPharmacyWithProductAsync()
        {
            // Stock of 5, price 100 and VAT 16 are the fixed numbers every total and stock check
            // in these tests is derived from.
            int pharmacy = await InsertAsync("INSERT INTO FARMACIA (VDESCRIPCION, VTELEFONO) VALUES (@n, '0212-5550000')", ("@n", SiteFactory.Unique("FARMACIA ")));
            string description = SiteFactory.Unique("ACETAMINOFEN ");
            int product = await InsertAsync("INSERT INTO PRODUCTO (VCODBARRA, VDESCRIPCION) VALUES (@g, @d)", ("@g", SiteFactory.Unique("7")), ("@d", description));
            await SiteFactory.ScalarAsync("INSERT INTO FARMACIAINVENTARIO (IFARMACIA, IPRODUCTO, ICANTIDAD, NPRECIO, NPRECIOUSD, NALICUOTA) VALUES (@f, @p, 5, 100, 2.50, 16)",
                ("@f", pharmacy), ("@p", product));
            return (pharmacy, product, description);
        }

        private static async Task<string> NewClientAsync()
        {
            string reference = SiteFactory.Unique("V");
            // The fixed phone goes into the client row, and CreateOrderAsync sends the same value
            // by default, so the order's phone matches the client unless a test overrides it.
            await SiteFactory.ScalarAsync("INSERT INTO CLIENTEDELIVERY (VREFERENCIA, VDESCRIPCION, ICLIENTETIPO, ICIUDAD, VTELEFONO, VDIRECCION) VALUES (@r, @n, 1, 1, @t, 'AV. PRINCIPAL')",
                ("@r", reference), ("@n", SiteFactory.Unique("CLIENTE ")), ("@t", Phone));
            return reference;
        }

        private static Task<HttpResponseMessage> PostAsync(HttpClient client, string url, params (string, object)[] fields)
        {
            // Each value is turned into text with Convert.ToString, so booleans go out as "True"
            // or "False". Indexed names such as "Productos[0].ProductId" let the server bind the
            // fields to a list of objects.
            return client.PostAsync(url, new FormUrlEncodedContent(fields.Select(f => new KeyValuePair<string, string>(f.Item1, Convert.ToString(f.Item2)))));
        }

        /// <summary>
        /// Asserts a 200 status before parsing, so an endpoint that fails or redirects stops the
        /// test here rather than at a confusing JSON error.
        /// </summary>
        private static async Task<JsonElement> JsonAsync(Task<HttpResponseMessage> call)
        {
            var response = await call;
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
        }

        /// <summary>
        /// An empty ally code means the order is created without a discount. Only one product line
        /// is ever sent, at index 0.
        /// </summary>
        private static Task<JsonElement> CreateOrderAsync(HttpClient client, int pharmacy, string reference, int product, int quantity, string phone = Phone, string ally = "")
        {
            return JsonAsync(PostAsync(client, "/Delivery/CreateNewOrder", ("IFarmacia", pharmacy), ("VReferencia", reference), ("VTelefono", phone),
                ("VDireccion", "Av. Principal"), ("VCodigo", ally), ("Productos[0].ProductId", product), ("Productos[0].Quantity", quantity)));
        }

        private async Task<(HttpClient admin, int pharmacy, int product, string description, string reference, int order)> NewOrderAsync()
        {
            var admin = await _site.SignInAsync();
            var (pharmacy, product, description) = await NewPharmacyWithProductAsync();
            string reference = await NewClientAsync();
            // The order id is then read back as the highest id for this client's reference. The
            // client is brand new and has just this one order, so MAX finds it.
            Assert.True((await CreateOrderAsync(admin, pharmacy, reference, product, 2)).GetProperty("success").GetBoolean());
            int order = Convert.ToInt32(await SiteFactory.ScalarAsync("SELECT MAX(o.IORDENDELIVERY) FROM ORDENDELIVERY o WHERE o.VREFERENCIA = @r", ("@r", reference)));
            return (admin, pharmacy, product, description, reference, order);
        }

        /// <summary>
        /// The order id as _OrdersByPharmacyDataTable encodes it for the tracking link.
        /// </summary>
        private static string TrackingId(int order)
        {
            // Every character of the fixed prefix followed by the order's digits is moved up by
            // one code point. The order's own digits also shift, so order 12 ends in "23".
            string shifted = new string(("aB3dE5gH7j" + order).Select(c => (char)(c + 1)).ToArray());
            // The shifted ASCII is Base64-encoded, then made URL-safe by swapping '+' for '-' and
            // '/' for '_' and dropping the '=' padding, so it fits in a path segment.
            return Convert.ToBase64String(Encoding.ASCII.GetBytes(shifted)).Replace('+', '-').Replace('/', '_').TrimEnd('=');
        }

        [Fact]
        public async Task TakeOrder_ChoosesProducts_FindsOrCreatesTheClient_PreviewsAndCreatesTheOrder()
        {
            var admin = await _site.SignInAsync();
            var (pharmacy, product, description) = await NewPharmacyWithProductAsync();
            // Uppercased up front so that the later equality check against vReferencia holds
            // whether or not the server stores references in upper case.
            string reference = SiteFactory.Unique("V").ToUpperInvariant();
            string ally = SiteFactory.Unique("AL");
            // The ally has a 10 percent discount, and the preview and the order created below both
            // depend on it.
            await SiteFactory.ScalarAsync("INSERT INTO ALIADOCOMERCIAL (VDESCRIPCION, VCODIGO, NDESCUENTO) VALUES ('ALIADO PRUEBA', @c, 10)", ("@c", ally));

            Assert.Contains("id=\"pharmacy-select\"", await admin.GetStringAsync("/Delivery/Index"));
            Assert.Contains((await JsonAsync(admin.GetAsync("/Delivery/GetPharmacies"))).EnumerateArray(), f => f.GetProperty("id").GetInt64() == pharmacy);
            Assert.Contains(description, await admin.GetStringAsync("/Delivery/GetProducts"));
            // ProductosSeleccionados[0] = 0 sends a placeholder product, so the search text alone
            // has to find the product. The first result must be the product just created.
            var found = await JsonAsync(PostAsync(admin, "/Delivery/GetProductsByPharmacy", ("FarmaciasSeleccionadas[0]", pharmacy), ("ProductosSeleccionados[0]", 0), ("Busqueda", description)));
            Assert.Equal(product, found[0].GetProperty("iProductoCloud").GetInt64());
            string stock = await (await PostAsync(admin, "/Delivery/DataTablePharmaciesWithProduct", ("FarmaciasSeleccionadas[0]", pharmacy), ("ProductosSeleccionados[0].ProductId", product))).Content.ReadAsStringAsync();
            Assert.Contains("id=\"quantity-" + product + "\"", stock);

            // No client exists yet for the fresh reference, so the lookup answers 204 No Content
            // instead of JSON.
            Assert.Equal(HttpStatusCode.NoContent, (await PostAsync(admin, "/DeliveryClient/GetDeliveryClientByReference", ("reference", reference))).StatusCode);
            Assert.Contains("id=\"form-client\"", await (await PostAsync(admin, "/DeliveryClient/CrearCliente")).Content.ReadAsStringAsync());
            Assert.Contains("PERSONA NATURAL", await admin.GetStringAsync("/DeliveryClient/GetDeliveryClientType"));
            Assert.Contains("\"0414\"", await admin.GetStringAsync("/DeliveryClient/GetPhoneAreaCodes"));
            Assert.True((await JsonAsync(PostAsync(admin, "/DeliveryClient/AddDeliveryClient", ("VReferencia", reference), ("VDescripcion", "Ana Perez"),
                ("IClienteTipo", 1), ("cityId", 1), ("VTelefono", Phone), ("VDireccion", "Calle 1")))).GetProperty("success").GetBoolean());
            // The update sends no city, so the client keeps the city from the insert (cityId 1),
            // which is read back as CARACAS below, while the type changes from 1 to 2.
            Assert.True((await JsonAsync(PostAsync(admin, "/DeliveryClient/UpdateDeliveryClient", ("VReferencia", reference), ("VDescripcion", "ANA PEREZ"),
                ("IClienteTipo", 2), ("VTelefono", Phone), ("VDireccion", "CALLE 2")))).GetProperty("success").GetBoolean());
            var client = await JsonAsync(PostAsync(admin, "/DeliveryClient/GetDeliveryClientByReference", ("reference", reference)));
            Assert.Equal("CALLE 2", client.GetProperty("vDireccion").GetString());
            Assert.Equal("CARACAS", client.GetProperty("vCiudad").GetString());
            Assert.Equal(2, client.GetProperty("iClienteTipo").GetInt32());
            Assert.Equal(reference, (await JsonAsync(PostAsync(admin, "/DeliveryClient/GetDeliveryClientById", ("id", client.GetProperty("iCliente").GetInt32())))).GetProperty("vReferencia").GetString());
            Assert.Equal("ALIADO PRUEBA", (await JsonAsync(PostAsync(admin, "/DeliveryClient/GetAliadoComercialByCode", ("code", ally)))).GetProperty("vDescripcion").GetString());

            // 2 units at 100.00 less the ally's 10%, plus 16.00 of VAT each.
            string preview = await (await PostAsync(admin, "/Delivery/DataTableNewOrder", ("FarmaciasSeleccionadas[0]", pharmacy), ("ProductosSeleccionados[0].ProductId", product),
                ("ProductosSeleccionados[0].Quantity", 2), ("Referencia", reference), ("CodigoAliado", ally))).Content.ReadAsStringAsync();
            // The discounted line is 2 × 100.00 = 200.00 less 10 percent, which gives 180.00.
            // Adding 2 × 16.00 of VAT gives the grand total of 212.00.
            Assert.Contains("<td style=\"text-align: right;\">180.00</td>", preview);
            Assert.Contains(">212.00</th>", preview);

            var created = await CreateOrderAsync(admin, pharmacy, reference, product, 2, ally: ally);
            // The server's message is passed as the assertion's user message, so a failure shows
            // why the order was refused.
            Assert.True(created.GetProperty("success").GetBoolean(), created.GetProperty("response").GetString());
            // The stored order must carry the same 212.00 as the preview, and it must have status
            // 1.
            Assert.Equal(212.00m, await SiteFactory.ScalarAsync("SELECT o.NMONTOTOTAL FROM ORDENDELIVERY o WHERE o.VREFERENCIA = @r AND o.IESTATUS = 1", ("@r", reference)));
            Assert.Equal(2, Convert.ToInt32(await SiteFactory.ScalarAsync("SELECT d.ICANTIDAD FROM ORDENDELIVERYDET d JOIN ORDENDELIVERY o ON o.IORDENDELIVERY = d.IORDENDELIVERY WHERE o.VREFERENCIA = @r", ("@r", reference))));
            // A newly created order has exactly one log row.
            Assert.Equal(1L, await SiteFactory.ScalarAsync("SELECT COUNT(*) FROM LOGORDENDELIVERY l JOIN ORDENDELIVERY o ON o.IORDENDELIVERY = l.IORDENDELIVERY WHERE o.VREFERENCIA = @r", ("@r", reference)));
        }

        [Fact]
        public async Task CreateNewOrder_RefusesAnUnknownAreaCodeAndAQuantityAboveStock()
        {
            var admin = await _site.SignInAsync();
            var (pharmacy, product, _) = await NewPharmacyWithProductAsync();
            string reference = await NewClientAsync();

            // The area code is the only thing changed from a valid order. The endpoint answers 200
            // with success false, not an HTTP error.
            var badPhone = await CreateOrderAsync(admin, pharmacy, reference, product, 1, phone: "(0499) 555-1234");
            Assert.False(badPhone.GetProperty("success").GetBoolean());
            Assert.StartsWith("Teléfono inválido", badPhone.GetProperty("response").GetString());
            // Six units against a stock of 5 must be refused, and the message must quote the
            // available 5.
            var aboveStock = await CreateOrderAsync(admin, pharmacy, reference, product, 6);
            Assert.False(aboveStock.GetProperty("success").GetBoolean());
            Assert.Contains("supera la existencia disponible (5)", aboveStock.GetProperty("response").GetString());
            // Neither refused attempt may leave an order behind for this client.
            Assert.Equal(0L, await SiteFactory.ScalarAsync("SELECT COUNT(*) FROM ORDENDELIVERY o WHERE o.VREFERENCIA = @r", ("@r", reference)));
        }

        [Fact]
        public async Task CreateNewOrder_OfAPharmacyUser_IsTakenForItsOwnPharmacy()
        {
            var (own, product, _) = await NewPharmacyWithProductAsync();
            var (other, _, _) = await NewPharmacyWithProductAsync();
            string login = SiteFactory.Unique("farm");
            // The user is tied to its own pharmacy through IFARMACIA. A bcrypt cost of 4 is the
            // lowest the algorithm accepts, so hashing during the test stays quick.
            await SiteFactory.ScalarAsync("INSERT INTO USUARIO (VLOGIN, VNOMBRE, VPASSWORD, IGRUPO, IFARMACIA) VALUES (@l, @l, @p, 4, @f)", ("@l", login), ("@p", BCrypt.Net.BCrypt.HashPassword("Farmacia2026*", 4)), ("@f", own));
            var client = await _site.SignInAsync(login, "Farmacia2026*");
            string reference = await NewClientAsync();

            // The request names the other pharmacy, yet the stored order must belong to the user's
            // own pharmacy. The product exists in both, since each helper call stocks its own
            // product row.
            Assert.True((await CreateOrderAsync(client, other, reference, product, 1)).GetProperty("success").GetBoolean());
            Assert.Equal(own, Convert.ToInt32(await SiteFactory.ScalarAsync("SELECT o.IFARMACIA FROM ORDENDELIVERY o WHERE o.VREFERENCIA = @r", ("@r", reference))));
        }

        [Fact]
        public async Task ProductSearchModal_FindsTheProductInThePharmacies_AndRecordsUnmetDemand()
        {
            var admin = await _site.SignInAsync();
            var (pharmacy, product, description) = await NewPharmacyWithProductAsync();

            Assert.Contains("value=\"" + pharmacy + "\"", await (await PostAsync(admin, "/Delivery/SearchProducts", ("pharmacyId", pharmacy))).Content.ReadAsStringAsync());
            string table = await (await PostAsync(admin, "/Delivery/DataTableSearchProducts", ("VBusqueda", description), ("pharmacyId", pharmacy))).Content.ReadAsStringAsync();
            Assert.Contains(description, table);
            // The regex allows whitespace before '>' and requires the plain button markup with
            // nothing after type="button".
            Assert.Matches("id=\"product-search-" + product + "\" class=\"product-search-btn\" type=\"button\"\\s*>", table);
            // The id of the "no" button encodes both the product and the pharmacy, joined by
            // underscores.
            Assert.Contains("id=\"product-search-no_" + product + "_" + pharmacy + "\"", table);
            Assert.Contains("id=\"form-unsatisfied-demand\"", await (await PostAsync(admin, "/Delivery/GetUnsatisfiedDemandAddModal")).Content.ReadAsStringAsync());
            Assert.True((await JsonAsync(PostAsync(admin, "/DeliveryUnsatisfiedProducts/CreateOrderStatus", ("IFarmacia", pharmacy), ("IProducto", product), ("VProducto", description))))
                .GetProperty("success").GetBoolean());
            // Exactly one unmet-demand row exists for this pharmacy and product after the single
            // CreateOrderStatus call.
            Assert.Equal(1L, await SiteFactory.ScalarAsync("SELECT COUNT(*) FROM DEMANDAPRODUCTO d WHERE d.IFARMACIA = @f AND d.IPRODUCTO = @p", ("@f", pharmacy), ("@p", product)));
        }

        [Fact]
        public async Task OrdersOfAPharmacy_LeadToTheOrderPage_WithItsProductsLogAndAttachments()
        {
            var (admin, pharmacy, product, _, _, order) = await NewOrderAsync();

            string list = await admin.GetStringAsync("/DeliveryViewOrder/Index?farmacia=" + pharmacy);
            Assert.Contains("id=\"order-row-" + order + "\"", list);
            // The list builds tracking links in client script from a template literal, so the test
            // looks for the literal template text.
            Assert.Contains("`http://localhost/DeliveryTracking/${id}`", list);
            var fromNotification = await admin.GetAsync("/DeliveryViewOrder?farmacia=" + pharmacy + "&orden=" + order);
            // The link from a notification does not render a page. It redirects, and the test
            // expects the Location to point at OrderDetail for the same order.
            Assert.Equal("/DeliveryViewOrder/OrderDetail?IdOrderDetail=" + order, fromNotification.Headers.Location.OriginalString);
            string page = await admin.GetStringAsync(fromNotification.Headers.Location.OriginalString);
            Assert.Contains("id=\"delivery-header\"", page);
            Assert.Contains("id=\"order-detail-quantity-" + product + "\"", page);
            // The new order's log shows the CREADA status.
            Assert.Contains("<td>CREADA</td>", page);

            Assert.Equal(1, (await JsonAsync(PostAsync(admin, "/Delivery/GetOrder", ("orderId", order)))).GetProperty("iEstatus").GetInt32());
            Assert.Equal(2, (await JsonAsync(PostAsync(admin, "/Delivery/GetOrderDetail", ("orderId", order))))[0].GetProperty("iCantidad").GetInt32());
            var statuses = (await JsonAsync(admin.GetAsync("/Delivery/GetStatusByOrder?orderId=" + order))).EnumerateArray().Select(s => s.GetProperty("vDescripcion").GetString()).ToList();
            string[] seeded = { "CREADA", "CONFIRMADA", "PAGADA", "DESPACHADA", "ENTREGADA", "ANULADA" };
            // Where keeps the seeded names in the order the endpoint returned them and drops any
            // others. The check therefore passes only if all six appear once each in this relative
            // order, even with extra statuses between them.
            Assert.Equal(seeded, statuses.Where(seeded.Contains));

            // The attachment URL is only stored and read back; no file is written for it.
            string url = "http://localhost/Files/" + SiteFactory.Unique("f") + ".pdf";
            Assert.True((await JsonAsync(PostAsync(admin, "/Delivery/UploadFileToOrder", ("orderId", order), ("imageUrl", url)))).GetProperty("success").GetBoolean());
            var attachment = (await JsonAsync(PostAsync(admin, "/Delivery/GetAttachment", ("orderId", order))))[0];
            Assert.Equal(url, attachment.GetProperty("vAdjunto").GetString());
            Assert.True((await JsonAsync(PostAsync(admin, "/Delivery/DeleteAttachment", ("attachmentId", attachment.GetProperty("iOrdenDeliveryAdjunto").GetInt64())))).GetProperty("success").GetBoolean());
            // After the single attachment is deleted, the list is empty.
            Assert.Equal(0, (await JsonAsync(PostAsync(admin, "/Delivery/GetAttachment", ("orderId", order)))).GetArrayLength());

            // A line still dispatched with no units keeps its unit total (100.00 + 16.00 of VAT).
            await SiteFactory.ScalarAsync("UPDATE ORDENDELIVERYDET d SET d.ICANTIDAD = 0, d.NALICUOTATOTAL = 0, d.NMONTO = 0, d.NMONTOTOTAL = 0 WHERE d.IORDENDELIVERY = @o", ("@o", order));
            string zero = await admin.GetStringAsync(fromNotification.Headers.Location.OriginalString);
            // The attribute is parsed with the invariant culture, so '.' is the decimal separator
            // however the machine is set. The expected 116 is one unit's 100.00 plus 16.00 of VAT.
            Assert.Equal(116m, decimal.Parse(Regex.Match(zero, "data-total-unitario=\"([^\"]+)\"").Groups[1].Value, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Listens on /notificacionesHub as the browser's SignalR client does (long polling) while
        /// another user changes the order's status.
        /// </summary>
        [Fact]
        public async Task UpdateDeliveryOrder_ChangesStatusAndQuantities_StoresTheNotification_AndSendsItToGrupoDelivery()
        {
            var (admin, pharmacy, product, _, _, order) = await NewOrderAsync();
            var listener = await _site.SignInAsync();
            // The negotiate step returns the connectionToken, which must be sent as id on every
            // later long-polling request.
            var negotiation = await JsonAsync(listener.PostAsync("/notificacionesHub/negotiate?negotiateVersion=1", null));
            string hub = "/notificacionesHub?id=" + Uri.EscapeDataString(negotiation.GetProperty("connectionToken").GetString());
            // The handshake message ends with the 0x1E record separator that frames each JSON
            // message in the SignalR protocol.
            await listener.PostAsync(hub, new StringContent("{\"protocol\":\"json\",\"version\":1}\u001e"));
            // Its answer comes once the hub has run OnConnectedAsync, which joins the group.
            await listener.PostAsync(hub, new StringContent("{\"type\":1,\"invocationId\":\"1\",\"target\":\"Ping\",\"arguments\":[]}\u001e"));
            // The token cancels any single poll that runs longer than 60 seconds, so a missing
            // message fails the test instead of hanging it.
            using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(60));
            string received = "";
            // Each GET returns whatever messages are waiting. Text is added until the completion
            // for invocation "1" appears, which guarantees the connection is registered before the
            // status change is made.
            while (!received.Contains("\"invocationId\":\"1\""))
            {
                received += await (await listener.GetAsync(hub, timeout.Token)).Content.ReadAsStringAsync();
            }

            // Status 2 with one unit makes the order CONFIRMADA and brings the line from 2 units
            // down to 1. The detail text is sent in lower case.
            var updated = await JsonAsync(PostAsync(admin, "/Delivery/UpdateDeliveryOrder", ("orderId", order), ("estatusId", 2), ("detail", "confirmada por telefono"),
                ("products[0].ProductId", product), ("products[0].Quantity", 1)));
            Assert.True(updated.GetProperty("success").GetBoolean());
            // Polling goes on until the push with this target arrives, since it may come in a
            // later poll than the one that is in flight.
            while (!received.Contains("RecibirNotificacionCompleta"))
            {
                received += await (await listener.GetAsync(hub, timeout.Token)).Content.ReadAsStringAsync();
            }

            Assert.Contains("La orden #" + order + " de la farmacia", received);
            Assert.Contains("CONFIRMADA", received);
            // The notification is stored once for the DELIVERY group with no single user, and its
            // target URL is the redirect tested in the order-page test.
            Assert.Equal(1L, await SiteFactory.ScalarAsync("SELECT COUNT(*) FROM NOTIFICACION n WHERE n.VURLDESTINO = @u AND n.VGRUPO = 'DELIVERY' AND n.IUSUARIO IS NULL",
                ("@u", "/DeliveryViewOrder?farmacia=" + pharmacy + "&orden=" + order)));
            // After the update the detail is stored in upper case, the status is 2, and the total
            // is recomputed for one unit: 100 + 16 = 116.
            Assert.Equal("CONFIRMADA POR TELEFONO", await SiteFactory.ScalarAsync("SELECT o.VDETALLE FROM ORDENDELIVERY o WHERE o.IORDENDELIVERY = @o AND o.IESTATUS = 2 AND o.NMONTOTOTAL = 116", ("@o", order)));
            Assert.Equal(1, Convert.ToInt32(await SiteFactory.ScalarAsync("SELECT d.ICANTIDAD FROM ORDENDELIVERYDET d WHERE d.IORDENDELIVERY = @o", ("@o", order))));
            // Two log rows: one from creation and one from this update.
            Assert.Equal(2L, await SiteFactory.ScalarAsync("SELECT COUNT(*) FROM LOGORDENDELIVERY l WHERE l.IORDENDELIVERY = @o", ("@o", order)));
        }

        [Fact]
        public async Task DeliveryClientsPage_PagesClientsFromTheServer_ForUsersWithItsMenu()
        {
            var admin = await _site.SignInAsync();
            string reference = await NewClientAsync();

            // Even for the signed-in admin the page renders with status changes switched off.
            Assert.Contains("const statusChangeEnabled = false;", await admin.GetStringAsync("/DeliveryClient/Index"));
            // DataTables echoes the draw counter, so the answer must return 3. Searching by the
            // unique reference should leave one record.
            var page = await JsonAsync(PostAsync(admin, "/DeliveryClient/DataTableClients", ("draw", 3), ("start", 0), ("length", 10), ("search", reference)));
            Assert.Equal(3, page.GetProperty("draw").GetInt32());
            Assert.Equal(1, page.GetProperty("recordsTotal").GetInt32());
            Assert.Equal("PERSONA NATURAL", page.GetProperty("data")[0].GetProperty("vClienteTipo").GetString());
            // With status changes switched off, deactivating the client is refused.
            Assert.False((await JsonAsync(PostAsync(admin, "/DeliveryClient/SetDeliveryClientStatus", ("reference", reference), ("active", false)))).GetProperty("success").GetBoolean());

            string login = SiteFactory.Unique("farm");
            // This user has group 4 but no pharmacy and no delivery-clients menu, so the same data
            // endpoint must answer 403.
            await SiteFactory.ScalarAsync("INSERT INTO USUARIO (VLOGIN, VNOMBRE, VPASSWORD, IGRUPO) VALUES (@l, @l, @p, 4)", ("@l", login), ("@p", BCrypt.Net.BCrypt.HashPassword("Farmacia2026*", 4)));
            var pharmacyUser = await _site.SignInAsync(login, "Farmacia2026*");
            Assert.Equal(HttpStatusCode.Forbidden, (await PostAsync(pharmacyUser, "/DeliveryClient/DataTableClients", ("draw", 1), ("start", 0), ("length", 10))).StatusCode);
        }

        [Fact]
        public async Task Tracking_ShowsTheOrderAndItsSectionsToAnonymousVisitors()
        {
            var (_, _, _, description, reference, order) = await NewOrderAsync();
            var visitor = _site.CreateAnonymousClient();

            var page = await visitor.GetAsync("/DeliveryTracking/" + TrackingId(order));
            Assert.Equal(HttpStatusCode.OK, page.StatusCode);
            // "D6" pads the id to six digits, so order 42 shows as "Orden 000042".
            Assert.Contains("Orden " + order.ToString("D6"), await page.Content.ReadAsStringAsync());
            string status = await visitor.GetStringAsync("/DeliveryTracking/WizardSectionOrderStatus?orderId=" + order);
            // A new order marks step 1 of the wizard as done, and step 5 is still shown.
            Assert.Contains("list-group-item-success\" id=\"wizard-status-1\"", status);
            Assert.Contains("id=\"wizard-status-5\"", status);
            Assert.Contains(description, await visitor.GetStringAsync("/DeliveryTracking/WizardSectionOrderDetail?orderId=" + order));
            Assert.Contains(reference, await visitor.GetStringAsync("/DeliveryTracking/WizardSectionOrderInfo?orderId=" + order));
        }

        [Fact]
        public async Task Tracking_OfACancelledOrderOrOnePastItsDay_GoesToTheErrorPage()
        {
            var (admin, _, _, _, _, order) = await NewOrderAsync();
            var (_, _, _, _, _, old) = await NewOrderAsync();
            // Moving the order's date back two days makes it older than the period during which
            // tracking is allowed.
            await SiteFactory.ScalarAsync("UPDATE ORDENDELIVERY o SET o.DFECHA = NOW() - INTERVAL 2 DAY WHERE o.IORDENDELIVERY = @o", ("@o", old));
            // Status 6 ends the order. The "ya fue finalizada" answer at the end shows that such
            // an order can no longer be updated.
            Assert.True((await JsonAsync(PostAsync(admin, "/Delivery/UpdateDeliveryOrder", ("orderId", order), ("estatusId", 6)))).GetProperty("success").GetBoolean());
            var visitor = _site.CreateAnonymousClient();

            foreach (int id in new[] { order, old })
            {
                var response = await visitor.GetAsync("/DeliveryTracking/" + TrackingId(id));
                // Both the cancelled order and the older one redirect to the error page instead of
                // answering 200.
                Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
                Assert.Equal("/Home/Error", response.Headers.Location.OriginalString);
            }
            var again = await JsonAsync(PostAsync(admin, "/Delivery/UpdateDeliveryOrder", ("orderId", order), ("estatusId", 2)));
            Assert.Equal("La orden ya fue finalizada.", again.GetProperty("response").GetString());
        }

        [Fact]
        public async Task UploadFile_StoresTheFileUnderWwwrootFiles_AndAnswersItsUrl()
        {
            var admin = await _site.SignInAsync();
            byte[] picture = { 0x89, 0x50, 0x4E, 0x47, 1, 2, 3 };
            // The file name's upper-case extension is expected back unchanged in the returned URL.
            var form = new MultipartFormDataContent { { new ByteArrayContent(picture), "file", "receta.PNG" } };
            string root = _site.Services.GetRequiredService<IWebHostEnvironment>().ContentRootPath;
            string working = Directory.GetCurrentDirectory();
            // The test expects the file under the content root's wwwroot/Files, so the process's
            // current directory is switched to that root for the request. The finally block
            // restores it even if the post throws, so other tests in the same process are
            // unaffected.
            Directory.SetCurrentDirectory(root);
            string url;
            try
            {
                // The endpoint answers a JSON string, so the surrounding quotes are trimmed to get
                // the bare URL.
                url = (await (await admin.PostAsync("/UploadFile", form)).Content.ReadAsStringAsync()).Trim('"');
            }
            finally
            {
                Directory.SetCurrentDirectory(working);
            }

            // The stored name is 36 characters of lowercase hex and dashes followed by the
            // original ".PNG".
            Assert.Matches("^http://localhost/Files/[0-9a-f-]{36}\\.PNG$", url);
            string file = Path.Combine(root, "wwwroot", "Files", url.Substring(url.LastIndexOf('/') + 1));
            Assert.Equal(picture, File.ReadAllBytes(file));
            // The same bytes must also come back as a static file at the URL's path.
            Assert.Equal(picture, await admin.GetByteArrayAsync(new Uri(url).AbsolutePath));
            // Deleting the file afterwards keeps it from piling up in wwwroot/Files between runs.
            File.Delete(file);
        }
    }
}
