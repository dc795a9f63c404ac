/*
 * Integration tests for the delivery administration pages: order statuses, message resources with
 * their images, the order timeline, unmet demand and the delivery reports, all driven over HTTP by
 * signed-in clients. Each test seeds pharmacies, users, orders and log rows with SQL through
 * SiteFactory, calls the page endpoints, and then reads either the rendered table rows or the
 * database to check what was stored. Row pulls the cell texts of the first table row containing a
 * marker, which lets assertions compare whole rows as arrays. Names are made unique per run, and
 * tests that create statuses clean up the ones other runs could trip over.
 */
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
    /// Shares the SiteFactory fixture of the "site" collection and does not run in parallel with
    /// the other classes of that collection.
    /// </summary>
    [Collection("site")]
    public class DeliveryAdminTests
    {
        /// <summary>
        /// Status ids written into IESTATUS of seeded orders and their log rows; they are used in
        /// pairs with the finished flag.
        /// </summary>
        private const int Creada = 1;
        private const int Entregada = 5;
        private readonly SiteFactory _site;

        public DeliveryAdminTests(SiteFactory site)
        {
            _site = site;
        }

        /// <summary>
        /// Unlike the dashboard helpers, the body is parsed as it comes, without collapsing white
        /// space.
        /// </summary>
        private static async Task<JsonElement> Json(Task<HttpResponseMessage> call)
        {
            var response = await call;
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
        }

        private static async Task<string> Html(Task<HttpResponseMessage> call)
        {
            var response = await call;
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return await response.Content.ReadAsStringAsync();
        }

        /// <summary>
        /// With no fields it still posts an empty form body, which the modal and table endpoints
        /// accept.
        /// </summary>
        private static Task<HttpResponseMessage> Post(HttpClient client, string url, params (string, string)[] fields)
        {
            return client.PostAsync(url, new FormUrlEncodedContent(fields.Select(x => new KeyValuePair<string, string>(x.Item1, x.Item2))));
        }

        private static bool Success(JsonElement result)
        {
            return result.GetProperty("success").GetBoolean();
        }

        /// <summary>
        /// Reads whatever scalar the SQL returns as a long, so callers append their own
        /// LAST_INSERT_ID select to inserts and use it plainly for selects and counts.
        /// </summary>
        private static async Task<long> Id(string sql, params (string, object)[] parameters)
        {
            return Convert.ToInt64(await SiteFactory.ScalarAsync(sql, parameters));
        }

        /// <summary>
        /// The optional chain, state and city let the picker and timeline tests place a pharmacy
        /// inside or outside a filter.
        /// </summary>
        private static Task<long> NewPharmacy(string name, long? cadena = null, int? estado = null, int? ciudad = null)
        {
            return Id("INSERT INTO FARMACIA (VDESCRIPCION, ICADENA, IESTADO, ICIUDAD) VALUES (@n, @c, @e, @ci); SELECT LAST_INSERT_ID();",
                ("@n", name), ("@c", cadena), ("@e", estado), ("@ci", ciudad));
        }

        private static Task<long> NewUser(string login, int group, long? pharmacy = null, long? cadena = null)
        {
            return Id("INSERT INTO USUARIO (VLOGIN, VNOMBRE, VCORREO, VPASSWORD, IGRUPO, IFARMACIA, ICADENA) SELECT @l, @l, CONCAT(@l, '@obvaria.local'), u.VPASSWORD, @g, @f, @c FROM USUARIO u WHERE u.VLOGIN = 'admin'; SELECT LAST_INSERT_ID();",
                ("@l", login), ("@g", group), ("@f", pharmacy), ("@c", cadena));
        }

        /// <summary>
        /// An order with one log row per step; each flag tells whether that step came on time.
        /// </summary>
        private static async Task<long> NewOrder(long pharmacy, int status, string date, string estimated, decimal amount, long? seller = null, bool finished = false, bool cancelled = false, params bool[] steps)
        {
            // DULTSIN takes the same value as the estimated date because both use @e.
            long id = await Id("INSERT INTO ORDENDELIVERY (IFARMACIA, VREFERENCIA, VTELEFONO, VDIRECCION, DFECHA, DFECHAESTIMADA, NTASA, NMONTOTOTAL, IESTATUS, BFINALIZADO, BANULADO, IUSUARIO, DULTSIN) " +
                "VALUES (@f, 'V12345678', '04141234567', 'Av. Principal', @d, @e, 10, @m, @s, @fin, @anu, @u, @e); SELECT LAST_INSERT_ID();",
                ("@f", pharmacy), ("@d", date), ("@e", estimated), ("@m", amount), ("@s", status), ("@fin", finished), ("@anu", cancelled), ("@u", seller));
            // Each flag adds one log row with the order's own status and date; a false flag
            // records that step as late, and no flags leave the order without log rows.
            foreach (bool onTime in steps)
            {
                await SiteFactory.ScalarAsync("INSERT INTO LOGORDENDELIVERY (IORDENDELIVERY, IFARMACIA, IESTATUS, DFECHA, BTIEMPOCUMPLIDO) VALUES (@o, @f, @s, @d, @c)",
                    ("@o", id), ("@f", pharmacy), ("@s", status), ("@d", date), ("@c", onTime));
            }
            return id;
        }

        /// <summary>
        /// The cells of the first table row that holds the text.
        /// </summary>
        private static string[] Row(string html, string text)
        {
            // The tempered token (?:(?!</tr>).)* never crosses a row end, so the match stays
            // within one row; Singleline lets "." span the line breaks in the markup. The text is
            // escaped, so markers containing quotes match literally.
            var row = Regex.Match(html, "<tr[^>]*>((?:(?!</tr>).)*" + Regex.Escape(text) + "(?:(?!</tr>).)*)</tr>", RegexOptions.Singleline);
            Assert.True(row.Success, "no row with " + text);
            // Tags inside a cell are removed before entities are decoded and the text trimmed, so
            // a cell holding a link or badge yields just its visible text.
            return Regex.Matches(row.Groups[1].Value, "<td[^>]*>(.*?)</td>", RegexOptions.Singleline).Select(x => WebUtility.HtmlDecode(Regex.Replace(x.Groups[1].Value, "<[^>]+>", "")).Trim()).ToArray();
        }

        [Fact]
        public async Task OrderStatus_PageAddsEditsMovesAndDeletesAStatus_WithTheTablesOwnSaveScript()
        {
            var client = await _site.SignInAsync();
            Assert.Contains("status-table-box", await client.GetStringAsync("/DeliveryOrderStatus/Index"));
            Assert.Contains("add-status-name", await Html(Post(client, "/DeliveryOrderStatus/ModalAddOrderStatus")));
            string name = SiteFactory.Unique("estado");

            var created = await Json(Post(client, "/DeliveryOrderStatus/CreateOrderStatus", ("vDescripcion", name), ("vMensajeExito", "Tu orden avanza."),
                ("vIcono", "🚚"), ("bPrincipal", "false"), ("iEstatusAnt", "2"), ("iTiempoOpt", "12"), ("bFinalizado", "false")));
            Assert.True(Success(created));
            // The description is stored upper-cased, so the lookup has to use the upper-case name.
            long id = await Id("SELECT IORDENESTATUS FROM ORDENESTATUS WHERE VDESCRIPCION = @n", ("@n", name.ToUpper()));
            // A new status is placed last: its IORDEN equals the current maximum.
            Assert.Equal(await Id("SELECT MAX(IORDEN) FROM ORDENESTATUS"), await Id("SELECT IORDEN FROM ORDENESTATUS WHERE IORDENESTATUS = @i", ("@i", id)));

            string table = await Html(Post(client, "/DeliveryOrderStatus/DataTableOrderStatus"));
            // The row is found by its "status-order-{id}" marker; the closing quote keeps id 12
            // from matching 123. After the first cell come description, message, principal flag,
            // icon, previous status, optimal time and finished flag.
            Assert.Equal(new[] { name.ToUpper(), "Tu orden avanza.", "NO", "🚚", "CONFIRMADA", "12", "NO" }, Row(table, "status-order-" + id + "\"").Skip(1).Take(7));
            Assert.Contains("$.post('/DeliveryOrderStatus/CreateOrderStatus'", table);
            Assert.Contains("$.post('/DeliveryOrderStatus/UpdateOrderStatus'", table);
            Assert.Contains("$('#hdStatusId')", table);
            // The save script must read the hidden id with the same casing the edit modal renders
            // below.
            Assert.DoesNotContain("$('#hdStatusid')", table);
            string modal = await Html(Post(client, "/DeliveryOrderStatus/ModalEditOrderStatus", ("iOrderStatus", id.ToString())));
            Assert.Contains("<span id=\"hdStatusId\" style=\"display: none;\">" + id + "</span>", modal);
            Assert.Contains("value=\"Tu orden avanza.\"", modal);
            var all = await Json(client.GetAsync("/DeliveryOrderStatus/GetOrderStatus"));
            Assert.Contains(all.EnumerateArray(), x => x.GetProperty("iOrdenEstatus").GetInt64() == id);

            var updated = await Json(Post(client, "/DeliveryOrderStatus/UpdateOrderStatus", ("iOrdenEstatus", id.ToString()), ("iOrden", "900"), ("vDescripcion", name + "b"),
                ("vMensajeExito", ""), ("vIcono", ""), ("bPrincipal", "false"), ("iEstatusAnt", "0"), ("iTiempoOpt", "20"), ("bFinalizado", "true")));
            Assert.True(Success(updated));
            // The empty message is stored as an empty string, the previous status 0 as NULL (the
            // COALESCE turns it into ''), and the finished flag as 1, so the row reads
            // NAMEB|900|20|1||.
            Assert.Equal(name.ToUpper() + "B|900|20|1||", await SiteFactory.ScalarAsync("SELECT CONCAT_WS('|', VDESCRIPCION, IORDEN, ITIEMPOOPT, BFINALIZADO, VMENSAJEEXITO, COALESCE(IESTATUSANT, '')) FROM ORDENESTATUS WHERE IORDENESTATUS = @i", ("@i", id)));
            // After the edit, the table shows "-" for the empty message, icon and previous status,
            // and SI for finished.
            Assert.Equal(new[] { "-", "NO", "-", "-", "20", "SI" }, Row(await Html(Post(client, "/DeliveryOrderStatus/DataTableOrderStatus")), "status-order-" + id + "\"").Skip(2).Take(6));

            Assert.True(Success(await Json(Post(client, "/DeliveryOrderStatus/DeleteOrderStatus", ("iOrderStatus", id.ToString())))));
            Assert.Null(await SiteFactory.ScalarAsync("SELECT 1 FROM ORDENESTATUS WHERE IORDENESTATUS = @i", ("@i", id)));
        }

        [Fact]
        public async Task OrderStatus_RefusesNoOrRepeatedNameAndDeletingAStatusOrdersHave_FreesTheStatusesThatFollowedADeletedOne()
        {
            var client = await _site.SignInAsync();
            string used = SiteFactory.Unique("estado"), free = SiteFactory.Unique("estado"), next = SiteFactory.Unique("estado");
            foreach (string name in new[] { used, free })
            {
                Assert.True(Success(await Json(Post(client, "/DeliveryOrderStatus/CreateOrderStatus", ("vDescripcion", name), ("bPrincipal", "false"), ("bFinalizado", "false")))));
            }
            long usedId = await Id("SELECT IORDENESTATUS FROM ORDENESTATUS WHERE VDESCRIPCION = @n", ("@n", used));
            long freeId = await Id("SELECT IORDENESTATUS FROM ORDENESTATUS WHERE VDESCRIPCION = @n", ("@n", free));
            // The third status follows the second, so deleting the second has to release it.
            Assert.True(Success(await Json(Post(client, "/DeliveryOrderStatus/CreateOrderStatus", ("vDescripcion", next), ("iEstatusAnt", freeId.ToString()), ("bPrincipal", "false"), ("bFinalizado", "false")))));
            long pharmacy = await NewPharmacy(SiteFactory.Unique("FARMACIA "));
            // An order in the first status makes that status undeletable.
            await NewOrder(pharmacy, (int)usedId, "2021-03-10 09:00", "2021-03-10 10:00", 10);

            var refused = new[]
            {
                await Json(Post(client, "/DeliveryOrderStatus/CreateOrderStatus", ("vDescripcion", ""), ("bPrincipal", "false"), ("bFinalizado", "false"))),
                await Json(Post(client, "/DeliveryOrderStatus/CreateOrderStatus", ("vDescripcion", used.ToLower()), ("bPrincipal", "false"), ("bFinalizado", "false"))),
                await Json(Post(client, "/DeliveryOrderStatus/UpdateOrderStatus", ("iOrdenEstatus", freeId.ToString()), ("vDescripcion", used), ("bPrincipal", "false"), ("bFinalizado", "false"))),
                await Json(Post(client, "/DeliveryOrderStatus/DeleteOrderStatus", ("iOrderStatus", usedId.ToString()))),
            };

            Assert.All(refused, x => Assert.False(Success(x)));
            // None of the refusals may leave a duplicate behind or remove the used status.
            Assert.Equal(1L, await Id("SELECT COUNT(*) FROM ORDENESTATUS WHERE VDESCRIPCION = @n", ("@n", used)));
            Assert.NotNull(await SiteFactory.ScalarAsync("SELECT 1 FROM ORDENESTATUS WHERE IORDENESTATUS = @i", ("@i", usedId)));
            Assert.True(Success(await Json(Post(client, "/DeliveryOrderStatus/DeleteOrderStatus", ("iOrderStatus", freeId.ToString())))));
            // Deleting the status that another one followed sets that one's IESTATUSANT to NULL
            // instead of leaving a dangling reference.
            Assert.Equal(DBNull.Value, await SiteFactory.ScalarAsync("SELECT IESTATUSANT FROM ORDENESTATUS WHERE VDESCRIPCION = @n", ("@n", next)));
            // The test's order and statuses are removed so that the next run does not meet them.
            await SiteFactory.ScalarAsync("DELETE FROM ORDENDELIVERY WHERE IFARMACIA = @f; DELETE FROM ORDENESTATUS WHERE VDESCRIPCION IN (@u, @n)", ("@f", pharmacy), ("@u", used), ("@n", next));
        }

        [Fact]
        public async Task Resources_CategoriesAndTheirMessages_AddReadEditDeleteThroughThePage()
        {
            var client = await _site.SignInAsync();
            Assert.Contains("category-table-box", await client.GetStringAsync("/DeliveryResource/Index"));
            Assert.Contains("new-category-description", await Html(Post(client, "/DeliveryResource/AddCategoryModal")));
            string category = SiteFactory.Unique("Saludos ");

            Assert.True(Success(await Json(Post(client, "/DeliveryResource/AddCategory", ("vDescripcion", category)))));
            long c = await Id("SELECT ICATEGORIA FROM RECURSOCATEGORIA WHERE VDESCRIPCION = @n", ("@n", category));
            string categories = await Html(Post(client, "/DeliveryResource/DataTableCategory"));
            // The category row is found through its icon marker.
            Assert.Contains(category, Row(categories, "category-icon_" + c + "\""));
            // Each expanded category gets a message box of its own.
            Assert.Contains("$('#message-table-box-' + iCategory).html(datatable)", categories);
            Assert.Equal(category, (await Json(Post(client, "/DeliveryResource/GetCategory", ("iCategoria", c.ToString())))).GetProperty("vDescripcion").GetString());
            Assert.Equal(c, (await Json(Post(client, "/DeliveryResource/GetCategories", ("vDescripcion", category)))).EnumerateArray().Single().GetProperty("iCategoria").GetInt64());
            Assert.Contains("value=\"" + category + "\"", await Html(Post(client, "/DeliveryResource/EditCategoryModal", ("iCategoria", c.ToString()), ("vDescripcion", category))));
            Assert.True(Success(await Json(Post(client, "/DeliveryResource/EditCategory", ("iCategoria", c.ToString()), ("vDescripcion", category + "b")))));
            Assert.Equal(category + "b", await SiteFactory.ScalarAsync("SELECT VDESCRIPCION FROM RECURSOCATEGORIA WHERE ICATEGORIA = @i", ("@i", c)));

            // The add-message modal carries the category id in a hidden span, which its save call
            // reads.
            Assert.Contains("<span id=\"hdCategoryid\" style=\"display: none;\">" + c + "</span>", await Html(Post(client, "/DeliveryResource/AddMessageModal", ("iCategoria", c.ToString()))));
            Assert.True(Success(await Json(Post(client, "/DeliveryResource/AddMessageCategory", ("iCategoria", c.ToString()), ("vDescripcion", "Hola 👋, tu pedido va en camino.")))));
            long m = await Id("SELECT IMENSAJE FROM RECURSOMENSAJE WHERE ICATEGORIA = @c", ("@c", c));
            // The table is decoded so that the emoji and punctuation compare as typed.
            string messages = WebUtility.HtmlDecode(await Html(Post(client, "/DeliveryResource/DataTableMessage", ("iCategoria", c.ToString()))));
            // Each delete link carries the message id and its category id in one element id, e.g.
            // x_7-3.
            Assert.Contains("id=\"x_" + m + "-" + c + "\" class=\"message-delete-action\"", messages);
            Assert.Contains("<span class=\"message-description-span\">Hola 👋, tu pedido va en camino.</span>", messages);
            Assert.Equal(c, (await Json(Post(client, "/DeliveryResource/GetMessageCategory", ("iMensaje", m.ToString())))).GetProperty("iCategoria").GetInt64());
            Assert.Equal(m, (await Json(Post(client, "/DeliveryResource/GetMessagesCategory", ("iCategoria", c.ToString())))).EnumerateArray().Single().GetProperty("iMensaje").GetInt64());
            Assert.Contains("id=\"edit-message-description\"", await Html(Post(client, "/DeliveryResource/EditMessageModal", ("iMensaje", m.ToString()), ("iCategoria", c.ToString()), ("vDescripcion", "Hola"))));
            Assert.True(Success(await Json(Post(client, "/DeliveryResource/EditMessageCategory", ("iMensaje", m.ToString()), ("vDescripcion", "Hola de nuevo")))));
            Assert.Equal("Hola de nuevo", await SiteFactory.ScalarAsync("SELECT VDESCRIPCION FROM RECURSOMENSAJE WHERE IMENSAJE = @i", ("@i", m)));
            Assert.True(Success(await Json(Post(client, "/DeliveryResource/DeleteMessageCategory", ("iMensaje", m.ToString())))));
            Assert.Null(await SiteFactory.ScalarAsync("SELECT 1 FROM RECURSOMENSAJE WHERE IMENSAJE = @i", ("@i", m)));

            // A message is added again before the category is deleted, so the delete has to remove
            // the category together with its messages.
            Assert.True(Success(await Json(Post(client, "/DeliveryResource/AddMessageCategory", ("iCategoria", c.ToString()), ("vDescripcion", "Gracias")))));
            Assert.True(Success(await Json(Post(client, "/DeliveryResource/DeleteCategory", ("iCategoria", c.ToString())))));
            Assert.Equal(0L, await Id("SELECT (SELECT COUNT(*) FROM RECURSOCATEGORIA WHERE ICATEGORIA = @c) + (SELECT COUNT(*) FROM RECURSOMENSAJE WHERE ICATEGORIA = @c)", ("@c", c)));
        }

        [Fact]
        public async Task ResourceImages_AreTheMessagesOwnImages()
        {
            var client = await _site.SignInAsync();
            string category = SiteFactory.Unique("Catálogo ");
            Assert.True(Success(await Json(Post(client, "/DeliveryResource/AddCategory", ("vDescripcion", category)))));
            long c = await Id("SELECT ICATEGORIA FROM RECURSOCATEGORIA WHERE VDESCRIPCION = @n", ("@n", category));
            Assert.True(Success(await Json(Post(client, "/DeliveryResource/AddMessageCategory", ("iCategoria", c.ToString()), ("vDescripcion", "Nuestros horarios")))));
            long m = await Id("SELECT IMENSAJE FROM RECURSOMENSAJE WHERE ICATEGORIA = @c", ("@c", c));
            // One statement inserts both images; MySQL's LAST_INSERT_ID() returns the id of the
            // first row of a multi-row insert, so image is the "Horario" row.
            long image = await Id("INSERT INTO RECURSOIMAGEN (IMENSAJE, VDESCRIPCION, VIMAGEN) VALUES (@m, 'Horario', '/Files/horario.png'), (@m, 'Mapa', '/Files/mapa.png'); SELECT LAST_INSERT_ID();", ("@m", m));

            var images = await Json(Post(client, "/DeliveryResource/GetImagesCategory", ("iMensaje", m.ToString())));
            var one = await Json(Post(client, "/DeliveryResource/GetImage", ("iImagen", image.ToString())));

            // The message's images come back in insertion order.
            Assert.Equal(new[] { "/Files/horario.png", "/Files/mapa.png" }, images.EnumerateArray().Select(x => x.GetProperty("vImagen").GetString()));
            Assert.Equal(image, one.GetProperty("iImagen").GetInt64());
            Assert.Equal(m, one.GetProperty("iMensaje").GetInt64());
            Assert.Equal("Horario", one.GetProperty("vDescripcion").GetString());
        }

        [Fact]
        public async Task Resources_RefuseNamelessOrRepeatedCategories_EmptyMessagesAndMessagesOfNoCategory()
        {
            var client = await _site.SignInAsync();
            string category = SiteFactory.Unique("Pagos ");
            Assert.True(Success(await Json(Post(client, "/DeliveryResource/AddCategory", ("vDescripcion", category)))));
            long c = await Id("SELECT ICATEGORIA FROM RECURSOCATEGORIA WHERE VDESCRIPCION = @n", ("@n", category));

            var refused = new[]
            {
                await Json(Post(client, "/DeliveryResource/AddCategory", ("vDescripcion", category.ToUpper()))),
                await Json(Post(client, "/DeliveryResource/AddCategory", ("vDescripcion", " "))),
                await Json(Post(client, "/DeliveryResource/AddMessageCategory", ("iCategoria", c.ToString()), ("vDescripcion", ""))),
                await Json(Post(client, "/DeliveryResource/AddMessageCategory", ("iCategoria", "0"), ("vDescripcion", "Hola"))),
                await Json(Post(client, "/DeliveryResource/EditMessageCategory", ("iMensaje", "0"), ("vDescripcion", "Hola"))),
            };

            Assert.All(refused, x => Assert.False(Success(x)));
            // Neither the category count nor the message count may grow through the refused calls.
            Assert.Equal(1L, await Id("SELECT COUNT(*) FROM RECURSOCATEGORIA WHERE VDESCRIPCION = @n", ("@n", category)));
            Assert.Equal(0L, await Id("SELECT COUNT(*) FROM RECURSOMENSAJE WHERE ICATEGORIA = @c", ("@c", c)));
        }

        [Fact]
        public async Task Timeline_CountsOnTimeAndLateOrdersPerPharmacy_ThenListsThePharmacysOrdersByDate()
        {
            var client = await _site.SignInAsync();
            string name = SiteFactory.Unique("FARMACIA ");
            long pharmacy = await NewPharmacy(name, estado: 4, ciudad: 7);
            // Orders on three days: one with every step on time, one with a late step, and one
            // still in Creada with one on-time step and an estimate long past.
            long onTime = await NewOrder(pharmacy, Entregada, "2021-03-10 09:00", "2021-03-10 10:00", 100, finished: true, steps: new[] { true, true });
            long lateStep = await NewOrder(pharmacy, Entregada, "2021-03-11 09:00", "2021-03-11 10:00", 50, finished: true, steps: new[] { true, false });
            long overdue = await NewOrder(pharmacy, Creada, "2021-03-12 09:00", "2021-03-12 10:00", 25, steps: new[] { true });
            Assert.Contains("pharmacy-orders-box", await client.GetStringAsync("/DeliveryTimeline/Index"));

            string pharmacies = await Html(Post(client, "/DeliveryTimeline/DataTablePharmacyOrders", ("iState", "4"), ("iCity", "7")));
            string elsewhere = await Html(Post(client, "/DeliveryTimeline/DataTablePharmacyOrders", ("iState", "1")));

            // After id and name, the two blank cells come from the test data; the expected 1, 2
            // and 3 match one order with every step on time, two late ones (the late step and the
            // unfinished order past its estimate) and three in all.
            Assert.Equal(new[] { pharmacy.ToString(), name, "", "", "1", "2", "3" }, Row(pharmacies, "pharmacy-order_" + pharmacy + "\"").Take(7));
            // Filtering by another state must leave the pharmacy out.
            Assert.DoesNotContain("pharmacy-row-" + pharmacy + "\"", elsewhere);
            Assert.Contains("const url = '/DeliveryTimeline/Pharmacy' + '/' + pharmacyId;", pharmacies);
            Assert.Contains(name, await client.GetStringAsync("/DeliveryTimeline/Pharmacy/" + pharmacy));

            // The range of the 10th to the 11th takes in the first two orders and leaves out the
            // one on the 12th.
            string orders = await Html(Post(client, "/DeliveryTimeline/DataTableOrders", ("iPharmacy", pharmacy.ToString()), ("dSinceDate", "2021-03-10"), ("dUntilDate", "2021-03-11")));
            // An order with every step on time keeps a transparent row, while one with a late step
            // is shaded #ffc9cb.
            Assert.Contains("id=\"order-row_" + onTime + "\" style=\"background-color: transparent\"", orders);
            Assert.Contains("id=\"order-row_" + lateStep + "\" style=\"background-color: #ffc9cb\"", orders);
            Assert.DoesNotContain("order-row_" + overdue, orders);
            // Without dates the unfinished order is listed too, and it is shaded as late.
            Assert.Contains("#ffc9cb", Regex.Match(await Html(Post(client, "/DeliveryTimeline/DataTableOrders", ("iPharmacy", pharmacy.ToString()))), "<tr id=\"order-row_" + overdue + "\"[^>]*>").Value);
            Assert.Contains("'/DeliveryViewOrder/OrderDetail' + '?IdOrderDetail=' + Id", orders);
            Assert.Equal(HttpStatusCode.OK, (await client.GetAsync("/DeliveryViewOrder/OrderDetail?IdOrderDetail=" + onTime)).StatusCode);
        }

        [Fact]
        public async Task UnmetDemand_RecordsProductsOfTheMasterOrNamedByTheClient_AndListsThemByPharmacyDateAndProduct()
        {
            var client = await _site.SignInAsync();
            long pharmacy = await NewPharmacy(SiteFactory.Unique("FARMACIA "));
            string product = SiteFactory.Unique("LORATADINA ");
            long productId = await Id("INSERT INTO PRODUCTO (VCODBARRA, VDESCRIPCION) VALUES (@g, @d); SELECT LAST_INSERT_ID();", ("@g", SiteFactory.Unique("7")), ("@d", product));
            string named = SiteFactory.Unique("Jarabe ");
            Assert.Contains("unsatisfied-products-box", await client.GetStringAsync("/DeliveryUnsatisfiedProducts/Index"));

            // A product from the master is recorded by its id, and another one named only by the
            // client is recorded by its text.
            Assert.True(Success(await Json(Post(client, "/DeliveryUnsatisfiedProducts/CreateOrderStatus", ("iFarmacia", pharmacy.ToString()), ("iProducto", productId.ToString())))));
            Assert.True(Success(await Json(Post(client, "/DeliveryUnsatisfiedProducts/CreateOrderStatus", ("iFarmacia", pharmacy.ToString()), ("vProducto", named)))));
            // Product id 0 with no name is refused.
            var refused = await Json(Post(client, "/DeliveryUnsatisfiedProducts/CreateOrderStatus", ("iFarmacia", pharmacy.ToString()), ("iProducto", "0")));

            Assert.False(Success(refused));
            // The master product is stored with its description, BEXISTE 1 and a requested
            // quantity of 1.
            Assert.Equal(product + "|1|1", await SiteFactory.ScalarAsync("SELECT CONCAT_WS('|', VPRODUCTO, BEXISTE, ICANTIDADSOLICITADO) FROM DEMANDAPRODUCTO WHERE IFARMACIA = @f AND IPRODUCTO = @p", ("@f", pharmacy), ("@p", productId)));
            string today = DateTime.Today.ToString("yyyy-MM-dd");
            string all = await Html(Post(client, "/DeliveryUnsatisfiedProducts/DataTableUnsatisfiedProducts", ("iPharmacy", pharmacy.ToString()), ("dSinceDate", today), ("dUntilDate", today)));
            // The last two cells read whether the product exists in the master and how often it
            // was asked for.
            Assert.Equal(new[] { "Sí", "1" }, Row(all, product).Skip(3));
            Assert.Equal(new[] { "No", "1" }, Row(all, named).Skip(3));
            // A partial name filters the list: dropping the first three characters still finds the
            // named product.
            string byName = await Html(Post(client, "/DeliveryUnsatisfiedProducts/DataTableUnsatisfiedProducts", ("iPharmacy", pharmacy.ToString()), ("vProduct", named.Substring(3))));
            Assert.Contains(named, byName);
            Assert.DoesNotContain(product, byName);
            // An end date of yesterday leaves out the rows recorded today.
            string before = await Html(Post(client, "/DeliveryUnsatisfiedProducts/DataTableUnsatisfiedProducts", ("iPharmacy", pharmacy.ToString()), ("dUntilDate", DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"))));
            Assert.DoesNotContain(named, before);
        }

        [Fact]
        public async Task Reports_AddUpTheOrdersOfTheChosenPharmaciesAndSellersBetweenTheDates_LeavingCancelledOnesOut()
        {
            var client = await _site.SignInAsync();
            string p1 = SiteFactory.Unique("FARMACIA "), p2 = SiteFactory.Unique("FARMACIA "), seller = SiteFactory.Unique("vendedor");
            long f1 = await NewPharmacy(p1), f2 = await NewPharmacy(p2);
            long s = await NewUser(seller, 5);
            // Inside 20 to 21 April, f1 has the 100 and 50 orders of the seller; the 999 order is
            // cancelled, and the 777 order falls on the 22nd. f2 has one order of 30 with no
            // seller.
            await NewOrder(f1, Entregada, "2021-04-20 09:10", "2021-04-20 09:40", 100, s, finished: true);
            await NewOrder(f1, Creada, "2021-04-20 09:50", "2021-04-20 10:40", 50, s);
            await NewOrder(f1, 6, "2021-04-20 11:00", "2021-04-20 11:30", 999, s, finished: true, cancelled: true);
            await NewOrder(f1, Creada, "2021-04-22 09:00", "2021-04-22 10:00", 777, s);
            await NewOrder(f2, Creada, "2021-04-20 14:05", "2021-04-20 15:00", 30);
            // The picker sends each pharmacy under the same "[]" key.
            var filter = new[] { ("Desde", "2021/04/20"), ("Hasta", "2021/04/21"), ("FarmaciasSeleccionadas[]", f1.ToString()), ("FarmaciasSeleccionadas[]", f2.ToString()) };
            foreach (string page in new[] { "DeliveryXFarmacia", "DeliveryXVendedor", "GestionXVendedor", "VentasXHora" })
            {
                Assert.Contains("id=\"IdPharmacy\"", await client.GetStringAsync("/DeliveryReport/" + page));
            }

            var sellers = await Json(Post(client, "/DeliveryReport/ConsultarVendedores", ("FarmaciasSeleccionadas[]", f1.ToString())));
            string perPharmacy = await Html(Post(client, "/DeliveryReport/DataTableVentasXFarmacia", filter));
            string perPharmacyOfSeller = await Html(Post(client, "/DeliveryReport/DataTableVentasXFarmacia", filter.Append(("VendedoresSeleccionadas[]", s.ToString())).ToArray()));
            string perSeller = await Html(Post(client, "/DeliveryReport/DataTableVentasXVendedor", filter));
            string handling = await Html(Post(client, "/DeliveryReport/DataTableGestionXVendedor", filter));
            string perHour = await Html(Post(client, "/DeliveryReport/DataTableVentasXHora", filter));

            // Only s has orders in f1, so the seller picker for f1 lists only s.
            Assert.Equal(new[] { s }, sellers.EnumerateArray().Select(x => x.GetProperty("iUsuario").GetInt64()));
            Assert.Contains("<table id=\"tabla-reporte-dinamico\"", perPharmacy);
            Assert.Contains("<tfoot>", perPharmacy);
            // f1 counts 2 orders for 100 + 50 = 150.00; the last cell is the amount divided by the
            // NTASA of 10, so 15.00. The cancelled and out-of-range orders stay out.
            Assert.Equal(new[] { p1, "", "2", "150.00", "15.00" }, Row(perPharmacy, p1));
            Assert.Equal(new[] { p2, "", "1", "30.00", "3.00" }, Row(perPharmacy, p2));
            // Choosing the seller drops f2, whose order has no seller.
            Assert.DoesNotContain(p2, perPharmacyOfSeller);
            Assert.Equal(new[] { seller, seller + "@obvaria.local", "2", "150.00", "15.00" }, Row(perSeller, seller));
            Assert.Equal(new[] { seller, p1, "2", "1", "0", "0", "0", "1", "30" }, Row(handling, seller));
            // Orders are grouped by the hour of their date: 09:10 and 09:50 both fall under 09:00,
            // and 14:05 falls under 14:00.
            Assert.Equal(new[] { "09:00", "2", "150.00", "15.00" }, Row(perHour, "09:00"));
            Assert.Equal(new[] { "14:00", "1", "30.00", "3.00" }, Row(perHour, "14:00"));
        }

        [Fact]
        public async Task ReportPickers_ChainUserGetsItsChainsPharmacies_PharmacyUserItsOwn_PageLoadsNothingFromOutside()
        {
            long cadena = await Id("INSERT INTO CADENA (VDESCRIPCION) VALUES (@n); SELECT LAST_INSERT_ID();", ("@n", SiteFactory.Unique("CADENA ")));
            string inside = SiteFactory.Unique("FARMACIA "), outside = SiteFactory.Unique("FARMACIA ");
            long f1 = await NewPharmacy(inside, cadena), f2 = await NewPharmacy(SiteFactory.Unique("FARMACIA "), cadena);
            long f3 = await NewPharmacy(outside);
            string chainUser = SiteFactory.Unique("cadena"), pharmacyUser = SiteFactory.Unique("farmacia");
            long insideSeller = await NewUser(SiteFactory.Unique("vendedor"), 5), outsideSeller = await NewUser(SiteFactory.Unique("vendedor"), 5);
            // One order in the chain and one outside it, each with its own seller, so the seller
            // picker can be told apart.
            await NewOrder(f1, Creada, "2021-05-03 09:00", "2021-05-03 10:00", 40, insideSeller);
            await NewOrder(f3, Creada, "2021-05-03 09:00", "2021-05-03 10:00", 60, outsideSeller);
            // A chain-group user tied to the chain and a pharmacy-group user tied to f2.
            await NewUser(chainUser, 2, cadena: cadena);
            await NewUser(pharmacyUser, 4, pharmacy: f2);
            var chainClient = await _site.SignInAsync(chainUser);
            var pharmacyClient = await _site.SignInAsync(pharmacyUser);

            var ofChain = await Json(chainClient.GetAsync("/DeliveryReport/ConsultarFarmaciasCadena"));
            var scoped = await Json(chainClient.GetAsync("/DeliveryReport/ConsultarFarmacias"));
            var own = await Json(pharmacyClient.GetAsync("/DeliveryReport/ObtenerIdFarmacia"));
            string page = await chainClient.GetStringAsync("/DeliveryReport/DeliveryXFarmacia");
            string nothingPicked = await Html(Post(chainClient, "/DeliveryReport/DataTableVentasXFarmacia", ("Desde", "2021/05/03"), ("Hasta", "2021/05/03")));
            var sellers = (await Json(Post(chainClient, "/DeliveryReport/ConsultarVendedores"))).EnumerateArray().Select(x => x.GetProperty("iUsuario").GetInt64()).ToList();
            var outsidePicked = ("FarmaciasSeleccionadas[]", f3.ToString());
            string chainPickedOutside = await Html(Post(chainClient, "/DeliveryReport/DataTableVentasXFarmacia", ("Desde", "2021/05/03"), ("Hasta", "2021/05/03"), outsidePicked));
            string pharmacyPickedOutside = await Html(Post(pharmacyClient, "/DeliveryReport/DataTableVentasXFarmacia", ("Desde", "2021/05/03"), ("Hasta", "2021/05/03"), outsidePicked));

            // Both endpoints give the chain user exactly the chain's two pharmacies; the ids are
            // sorted before comparing, since their order is not part of the check.
            Assert.Equal(new[] { f1, f2 }.OrderBy(x => x), ofChain.EnumerateArray().Select(x => x.GetProperty("id").GetInt64()).OrderBy(x => x));
            Assert.Equal(new[] { f1, f2 }.OrderBy(x => x), scoped.EnumerateArray().Select(x => x.GetProperty("id").GetInt64()).OrderBy(x => x));
            Assert.Equal(f2, own.GetProperty("id").GetInt64());
            // With nothing chosen, the report covers only the chain's pharmacies.
            Assert.Contains(inside, nothingPicked);
            Assert.DoesNotContain(outside, nothingPicked);
            Assert.Contains(insideSeller, sellers);
            Assert.DoesNotContain(outsideSeller, sellers);
            // A pharmacy outside the chain that is posted anyway is not reported, and the chain's
            // own pharmacies are reported instead.
            Assert.Contains(inside, chainPickedOutside);
            Assert.DoesNotContain(outside, chainPickedOutside);
            // The pharmacy user cannot report on another pharmacy by posting its id.
            Assert.DoesNotContain(outside, pharmacyPickedOutside);
            Assert.Contains("/DeliveryReport/ObtenerIdFarmacia", await pharmacyClient.GetStringAsync("/DeliveryReport/DeliveryXFarmacia"));
            Assert.Contains("value=CADENA", page);
            // The report page must load no script or image from an absolute http address, and the
            // local image it uses is served by the site itself.
            Assert.DoesNotContain("src=\"http", page);
            Assert.Equal(HttpStatusCode.OK, (await chainClient.GetAsync("/images/farmacia.png")).StatusCode);
        }
    }
}
