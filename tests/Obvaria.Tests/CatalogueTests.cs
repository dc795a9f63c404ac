/*
 * Integration tests against the whole site through the shared SiteFactory fixture. Each test seeds
 * its own pharmacy, products, users and clients with direct SQL, then drives either HTTP endpoints
 * with signed-in HttpClients or repository services resolved through WithService. Results are
 * checked both in the responses and in the database. Values from SiteFactory.Unique keep each
 * test's rows apart from other tests' rows in the same database. A pharmacy user is created per
 * test; the client from the argument-less SignInAsync has no pharmacy of its own and chooses one
 * by posting IdPharmacy.
 */
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Obvaria.Core.FrameWork.Models;
using Obvaria.Core.FrameWork.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using Xunit;

namespace Obvaria.Tests
{
    /// <summary>
    /// Tests in an xUnit collection share one SiteFactory instance and never run in parallel with
    /// each other. This matters because the picture test changes the process-wide current
    /// directory.
    /// </summary>
    [Collection("site")]
    public class CatalogueTests
    {
        /// <summary>
        /// The IGRUPO value written into USUARIO for every user SignInPharmacyAsync creates.
        /// </summary>
        private const int GrupoFarmacia = 4;
        /// <summary>
        /// The plain password for those users. Only its BCrypt hash reaches the database;
        /// SignInAsync logs in with this plain form.
        /// </summary>
        private const string Password = "Farmacia2026*";
        private readonly SiteFactory _site;

        public CatalogueTests(SiteFactory site)
        {
            _site = site;
        }

        /// <summary>
        /// Both statements are sent in one call, so LAST_INSERT_ID (a per-connection MySQL value)
        /// returns the id of this insert. It comes back as a 64-bit value, which Convert narrows to
        /// int.
        /// </summary>
        private static async Task<int> NewPharmacyAsync()
        {
            return Convert.ToInt32(await SiteFactory.ScalarAsync("INSERT INTO FARMACIA (VDESCRIPCION) VALUES (@n); SELECT LAST_INSERT_ID();", ("@n", SiteFactory.Unique("FARMACIA "))));
        }

        /// <summary>
        /// A product in the master and in the pharmacy's inventory; returns its barcode.
        /// </summary>
        private static async Task<string> NewProductAsync(int pharmacy, string description, int quantity = 5, decimal price = 120.50m, decimal discount = 0, string prefix = "7")
        {
            // NextInt64's upper bound is exclusive, so the random part always has exactly 12
            // digits. With prefix "7", a barcode looks like "7" + 123456789012 = "7123456789012".
            string gtin = prefix + Random.Shared.NextInt64(100000000000, 999999999999);
            // The inventory row is found through the barcode just inserted, and its NPRECIOUSD is
            // fixed at 3.30. The search test relies on that: 120.50 / 3.30 ≈ 36.515 is the NTasa
            // it expects.
            await SiteFactory.ScalarAsync("INSERT INTO PRODUCTO (VCODBARRA, VDESCRIPCION, VREFERENCIA) VALUES (@g, @d, 'REF-1');" +
                "INSERT INTO FARMACIAINVENTARIO (IFARMACIA, IPRODUCTO, ICANTIDAD, NPRECIO, NPRECIOUSD, NDESCUENTO) SELECT @f, p.IPRODUCTO, @q, @p, 3.30, @x FROM PRODUCTO p WHERE p.VCODBARRA = @g;",
                ("@g", gtin), ("@d", description), ("@f", pharmacy), ("@q", quantity), ("@p", price), ("@x", discount));
            return gtin;
        }

        /// <summary>
        /// Creates a user tied to the pharmacy, with an e-mail built from the login, and signs it
        /// in. BCrypt's work factor of 4 keeps hashing cheap. The login is returned so tests can
        /// compare it with the VUSUARIO columns the site fills in.
        /// </summary>
        private async Task<(HttpClient client, string login)> SignInPharmacyAsync(int pharmacy)
        {
            string login = SiteFactory.Unique("farm");
            await SiteFactory.ScalarAsync("INSERT INTO USUARIO (VLOGIN, VNOMBRE, VCORREO, VPASSWORD, IGRUPO, IFARMACIA) VALUES (@l, @l, CONCAT(@l, '@obvaria.local'), @p, @g, @f)",
                ("@l", login), ("@p", BCrypt.Net.BCrypt.HashPassword(Password, 4)), ("@g", GrupoFarmacia), ("@f", pharmacy));
            return (await _site.SignInAsync(login, Password), login);
        }

        /// <summary>
        /// The status is asserted before parsing, so an error page or redirect fails the test here
        /// instead of at JsonDocument.Parse.
        /// </summary>
        private static async Task<JsonElement> JsonAsync(Task<HttpResponseMessage> call)
        {
            var response = await call;
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
        }

        /// <summary>
        /// Sends the fields form-url-encoded, as a browser form would, so the site's model binding
        /// sees the same names, such as "ShippingType.IdType".
        /// </summary>
        private static Task<HttpResponseMessage> PostAsync(HttpClient client, string url, Dictionary<string, string> fields)
        {
            return client.PostAsync(url, new FormUrlEncodedContent(fields));
        }

        /// <summary>
        /// Creates the client through the IUserClient service rather than over HTTP. Its id is then
        /// read back by pharmacy and e-mail, because only Success is taken from the returned
        /// MessageResult.
        /// </summary>
        private async Task<long> NewClientAsync(int pharmacy, string email, string password = "Cliente1*")
        {
            var result = await _site.WithService<IUserClient, MessageResult>(c => c.Create(new UserClient { IdPharm = pharmacy, Name = "Ana", LastName = "Pérez", Email = email, Password = password, CellPhone = "04141234567", CedRif = "V12345678" }));
            Assert.True(result.Success);
            return Convert.ToInt64(await SiteFactory.ScalarAsync("SELECT ICLIENTE FROM FARMACIACLIENTE WHERE IFARMACIA = @f AND VCORREO = @e", ("@f", pharmacy), ("@e", email)));
        }

        [Fact]
        public async Task Products_PharmacyListsItsInventory_NewPictureIsWrittenRegisteredAndShown()
        {
            int pharmacy = await NewPharmacyAsync();
            string description = SiteFactory.Unique("ACETAMINOFEN ");
            string gtin = await NewProductAsync(pharmacy, description, prefix: "0");
            var (client, login) = await SignInPharmacyAsync(pharmacy);

            // A pharmacy user's own pharmacy id is written into the page's hidden IdPharm field
            // without being chosen.
            Assert.Contains("name=\"IdPharm\" value=\"" + pharmacy + "\"", await client.GetStringAsync("/Products/Index"));
            var admin = await _site.SignInAsync();
            // The admin client has no pharmacy, so it posts one to OnProductsIndex, and the
            // returned page must carry the chosen id.
            string chosen = await (await PostAsync(admin, "/Products/OnProductsIndex", new Dictionary<string, string> { { "IdPharmacy", pharmacy.ToString() } })).Content.ReadAsStringAsync();
            Assert.Contains("name=\"IdPharm\" value=\"" + pharmacy + "\"", chosen);
            string list = await client.GetStringAsync("/Products/OnGetProducts?Type=1&IdPharm=" + pharmacy + "&Description=" + Uri.EscapeDataString(description));
            Assert.Contains(gtin, list);
            // The price must appear as "120.50", with a dot and two decimals.
            Assert.Contains("120.50", list);
            Assert.Contains(description, await client.GetStringAsync("/Products/OnGetById?Id=" + gtin + "&IdPharmacy=" + pharmacy));

            // Arbitrary bytes; the test only checks that they come back identical from disk and
            // over HTTP.
            byte[] picture = { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3, 0xFF, 0xD9 };
            string root = _site.Services.GetRequiredService<IWebHostEnvironment>().ContentRootPath;
            string folder = Path.Combine(root, "wwwroot", "cdn", "Pharmacy", pharmacy.ToString());
            string working = Directory.GetCurrentDirectory();
            // The upload is expected under ContentRootPath, so the current directory points there
            // for the call. It is restored in finally because the current directory is
            // process-wide state.
            Directory.SetCurrentDirectory(root);
            try
            {
                var result = await JsonAsync(PostAsync(client, "/Products/UpdateProduct", new Dictionary<string, string> {
                    { "GTIN", gtin }, { "Reference", "REF-1" }, { "IdPharmacy", pharmacy.ToString() }, { "IsNewImage", "true" },
                    { "PictureName", "foto.jpg" }, { "PictureStream", Convert.ToBase64String(picture) } }));
                Assert.True(result.GetProperty("success").GetBoolean());
            }
            finally
            {
                Directory.SetCurrentDirectory(working);
            }

            // Pictures are stored per pharmacy under a "350" folder and named after the barcode,
            // for example "/cdn/Pharmacy/12/350/7123456789012.jpg".
            string url = "/cdn/Pharmacy/" + pharmacy + "/350/" + gtin + ".jpg";
            Assert.Equal(picture, File.ReadAllBytes(Path.Combine(folder, "350", gtin + ".jpg")));
            // The IMAGEN row must record the uploading user's login against this URL, pharmacy and
            // barcode.
            Assert.Equal(login, await SiteFactory.ScalarAsync("SELECT VUSUARIO FROM IMAGEN WHERE VURL = @u AND IFARMACIA = @f AND VIDRELACION = @g", ("@u", url), ("@f", pharmacy), ("@g", gtin)));
            // The saved file is then served back as a static file at the same URL.
            Assert.Equal(picture, await client.GetByteArrayAsync(url));
            Assert.Contains(url, await client.GetStringAsync("/Products/OnGetProducts?Type=1&IdPharm=" + pharmacy + "&GTIN=" + gtin));
            string detail = await (await PostAsync(client, "/Products/ProductDetail", new Dictionary<string, string> { { "Id", gtin }, { "IdPharmacy", pharmacy.ToString() } })).Content.ReadAsStringAsync();
            Assert.Contains(url, detail);
            Assert.Contains("REF-1", detail);
            // Removes the pharmacy's picture folder, including the 350 subfolder.
            Directory.Delete(folder, true);
        }

        [Fact]
        public async Task ProductQueries_TopDiscountRelatedAndSearchAcrossPharmacies()
        {
            int pharmacy = await NewPharmacyAsync();
            string name = SiteFactory.Unique("IBUPROFENO ");
            // Three products share one name prefix: no discount, a 15 discount, and a 30 discount
            // with zero stock.
            string plain = await NewProductAsync(pharmacy, name + " 400");
            string offer = await NewProductAsync(pharmacy, name + " 600", discount: 15);
            string empty = await NewProductAsync(pharmacy, name + " 800", quantity: 0, discount: 30);
            // Only the first two get the same active-ingredient values, which makes them related;
            // the third stays unrelated.
            await SiteFactory.ScalarAsync("UPDATE PRODUCTO p SET p.IPRINCIPIOACTIVO = 990001, p.VPRINCIPIOACTIVO = 'IBUPROFENO' WHERE p.VCODBARRA IN (@a, @b)", ("@a", plain), ("@b", offer));

            var discount = await _site.WithService<IProduct, List<Product>>(p => p.GetTopProductDiscount(pharmacy));
            // Only the 600 product comes back. The 800 has the larger discount but no stock, and
            // the 400 has no discount.
            Assert.Equal(offer, Assert.Single(discount).GTIN);
            Assert.Equal(15m, discount[0].Discount);
            var related = await _site.WithService<IProduct, List<Product>>(p => p.GetTopProductRelated(new ProductFilterDto { IdPharm = pharmacy, GTIN = plain }));
            // Related products for the 400 exclude the product itself and the 800, which has no
            // active ingredient, leaving only the 600.
            Assert.Equal(offer, Assert.Single(related).GTIN);
            var found = await _site.WithService<IProduct, List<ProductPharmacyDto>>(p => p.GetProductBySearch(new SearchProductDto { IFarmacia = pharmacy, VBusqueda = "IBUPROFENO" }, "ADMINISTRADOR"));
            // The search returns all three products, including the one with zero stock.
            Assert.Equal(3, found.Count);
            // NTasa must be the bolívar price over the dollar price, 120.50 / 3.30 ≈ 36.515,
            // compared to 3 decimals.
            Assert.Equal(120.50m / 3.30m, found[0].NTasa, 3);
            var master = await _site.WithService<IProduct, List<Product>>(p => p.GetAllByFilter(new ProductFilterDto { Description = name }));
            Assert.Equal(3, master.Count);
        }

        [Fact]
        public async Task ImageRepository_FindsUpdatesAndDeletesAProductPicture()
        {
            int pharmacy = await NewPharmacyAsync();
            string gtin = await NewProductAsync(pharmacy, SiteFactory.Unique("LORATADINA "));
            Assert.True((await _site.WithService<IImage, MessageResult>(i => i.Add(new Image { IdPharmacy = pharmacy, IdRelation = gtin, URL = "/cdn/x/" + gtin + ".jpg", UserName = "admin" }))).Success);

            var image = Assert.Single(await _site.WithService<IImage, List<Image>>(i => i.GetByProduct(gtin)));
            // The image's Name is the URL's last segment, so "/cdn/x/{gtin}.jpg" gives
            // "{gtin}.jpg".
            Assert.Equal(gtin + ".jpg", image.Name);
            image.Reference = "FRENTE";
            image.Dimension = "350x350";
            Assert.True((await _site.WithService<IImage, MessageResult>(i => i.Update(image))).Success);
            // The edited Reference must be visible through GetAllProducts, which proves Update
            // persisted it.
            Assert.Equal("FRENTE", Assert.Single(await _site.WithService<IImage, List<Image>>(i => i.GetAllProducts()), x => x.Id == image.Id).Reference);
            // The shared database holds other rows, so these listings are only checked for not
            // failing (non-null).
            Assert.NotNull(await _site.WithService<IImage, List<Image>>(i => i.GetAllProvider()));
            Assert.NotNull(await _site.WithService<IImage, List<Image>>(i => i.GetByProvider(1)));
            Assert.NotNull(await _site.WithService<IImage, List<Image>>(i => i.GetAllBanners()));
            Assert.NotNull(await _site.WithService<IImage, List<Image>>(i => i.GetAllContents()));

            Assert.True((await _site.WithService<IImage, MessageResult>(i => i.Delete(image.Id))).Success);
            // Deleting an id that is already gone reports failure instead of succeeding silently.
            Assert.False((await _site.WithService<IImage, MessageResult>(i => i.Delete(image.Id))).Success);
            Assert.Empty(await _site.WithService<IImage, List<Image>>(i => i.GetByProduct(gtin)));
        }

        [Fact]
        public async Task Shipping_AddEditDelete_WithTypesAndOneDefaultPerPharmacy()
        {
            int pharmacy = await NewPharmacyAsync();
            var (client, login) = await SignInPharmacyAsync(pharmacy);
            // The pharmacy user's page carries its own pharmacy id in hdPharmacyId.
            Assert.Contains("id=\"hdPharmacyId\" value=\"" + pharmacy + "\"", await client.GetStringAsync("/Shipping/Index"));
            var admin = await _site.SignInAsync();
            Assert.Equal(HttpStatusCode.OK, (await admin.GetAsync("/Shipping/Index")).StatusCode);
            Assert.Contains("value=\"" + pharmacy + "\"", await (await PostAsync(admin, "/Shipping/OnShippingIndex", new Dictionary<string, string> { { "IdPharmacy", pharmacy.ToString() } })).Content.ReadAsStringAsync());
            // A new-shipping form must offer the "RETIRO EN FARMACIA" option.
            Assert.Contains("RETIRO EN FARMACIA", await client.GetStringAsync("/Shipping/OnNewShipping?IdPharmacy=" + pharmacy));

            // Every record built here is posted with Default=true, so the test can check how
            // defaults are resolved.
            Dictionary<string, string> Fields(string name, string type) => new Dictionary<string, string> {
                { "IdPharmacy", pharmacy.ToString() }, { "Name", name }, { "Description", "Zona centro" }, { "Amount", "12.50" },
                { "MinShipping", "100" }, { "ShippingType.IdType", type }, { "Order", "1" }, { "Default", "true" }, { "Active", "true" } };
            Assert.True((await JsonAsync(PostAsync(client, "/Shipping/OnAddShipping", Fields("MOTO", "1")))).GetProperty("success").GetBoolean());
            Assert.True((await JsonAsync(PostAsync(client, "/Shipping/OnAddShipping", Fields("TIENDA", "2")))).GetProperty("success").GetBoolean());
            int moto = Convert.ToInt32(await SiteFactory.ScalarAsync("SELECT IENVIO FROM FARMACIAENVIO WHERE IFARMACIA = @f AND VNOMBRE = 'MOTO'", ("@f", pharmacy)));
            // "12.50" sent as a form value must be stored as 12.50.
            Assert.Equal(12.50m, await SiteFactory.ScalarAsync("SELECT NMONTO FROM FARMACIAENVIO WHERE IENVIO = @i", ("@i", moto)));
            Assert.Equal(login, await SiteFactory.ScalarAsync("SELECT VUSUARIO FROM FARMACIAENVIO WHERE IENVIO = @i", ("@i", moto)));
            // Both records were posted as default, but GROUP_CONCAT must return only "TIENDA". A
            // later default therefore clears the earlier one, leaving one default per pharmacy.
            Assert.Equal("TIENDA", await SiteFactory.ScalarAsync("SELECT GROUP_CONCAT(VNOMBRE) FROM FARMACIAENVIO WHERE IFARMACIA = @f AND BDEFAULT = 1", ("@f", pharmacy)));
            string list = await client.GetStringAsync("/Shipping/OnGetShippingAllByPharmacy?IdPharmacy=" + pharmacy);
            Assert.Contains("MOTO", list);
            Assert.Contains("DELIVERY", list);
            // Shipping type 1 is rendered as the selected "DELIVERY" option in the edit form.
            Assert.Contains("<option selected=\"selected\" value=\"1\">DELIVERY</option>", await client.GetStringAsync("/Shipping/OnGetShippingById?Id=" + moto));

            var edit = Fields("MOTO EXPRESS", "3");
            edit.Add("IdShipping", moto.ToString());
            // The amount is sent with a decimal comma, and the query below must find 15.75 stored.
            edit["Amount"] = "15,75";
            Assert.True((await JsonAsync(PostAsync(client, "/Shipping/OnUpdateShipping", edit))).GetProperty("success").GetBoolean());
            Assert.Equal(15.75m, await SiteFactory.ScalarAsync("SELECT NMONTO FROM FARMACIAENVIO WHERE IENVIO = @i AND VNOMBRE = 'MOTO EXPRESS' AND ITIPOENVIO = 3", ("@i", moto)));

            // Another pharmacy's user neither reads nor changes this pharmacy's shipping, and a plain GET deletes nothing.
            var (stranger, _) = await SignInPharmacyAsync(await NewPharmacyAsync());
            // A deliberately different amount: if a stranger's update got through, the check below
            // would find 1 instead of 15.75.
            edit["Amount"] = "1";
            // Every request starts when the array is built, so they run concurrently and the loop
            // only awaits them. The last entry is the owner's own GET to the delete endpoint,
            // which must also be refused.
            foreach (var refused in new[] { stranger.GetAsync("/Shipping/OnGetShippingAllByPharmacy?IdPharmacy=" + pharmacy), stranger.GetAsync("/Shipping/OnGetShippingById?Id=" + moto),
                PostAsync(stranger, "/Shipping/OnAddShipping", Fields("AJENO", "1")), PostAsync(stranger, "/Shipping/OnUpdateShipping", edit),
                PostAsync(stranger, "/Shipping/OnDeleteShipping", new Dictionary<string, string> { { "Id", moto.ToString() } }), client.GetAsync("/Shipping/OnDeleteShipping?Id=" + moto) })
            {
                Assert.NotEqual(HttpStatusCode.OK, (await refused).StatusCode);
            }
            Assert.Equal(15.75m, await SiteFactory.ScalarAsync("SELECT NMONTO FROM FARMACIAENVIO WHERE IENVIO = @i", ("@i", moto)));
            // A count of 2 shows the stranger's "AJENO" add and delete both did nothing.
            Assert.Equal(2L, await SiteFactory.ScalarAsync("SELECT COUNT(*) FROM FARMACIAENVIO WHERE IFARMACIA = @f", ("@f", pharmacy)));

            var delete = new Dictionary<string, string> { { "Id", moto.ToString() } };
            Assert.True((await JsonAsync(PostAsync(client, "/Shipping/OnDeleteShipping", delete))).GetProperty("success").GetBoolean());
            // A second delete of the same id returns success false, not an error status.
            Assert.False((await JsonAsync(PostAsync(client, "/Shipping/OnDeleteShipping", delete))).GetProperty("success").GetBoolean());
            Assert.DoesNotContain("MOTO", await client.GetStringAsync("/Shipping/OnGetShippingAllByPharmacy?IdPharmacy=" + pharmacy));
        }

        [Fact]
        public async Task SocialMedia_WhatsAppMaskAndInstagramAccountBecomeLinks_EditAndDelete()
        {
            int pharmacy = await NewPharmacyAsync();
            var (client, _) = await SignInPharmacyAsync(pharmacy);
            string page = await client.GetStringAsync("/SocialMedia/Index");
            Assert.Contains("id=\"hdPharmacyId\" value=\"" + pharmacy + "\"", page);
            Assert.Contains("id=\"txtCellPhone\"", await client.GetStringAsync("/SocialMedia/OnNewRed?IdPharmacy=" + pharmacy));

            // IdRed 0 marks a new record.
            var add = new Dictionary<string, string> { { "IdRed", "0" }, { "IdPharmacy", pharmacy.ToString() }, { "NameRed", "WHATSAPP" }, { "Reference", "(0414) 123-4567" } };
            Assert.True((await JsonAsync(PostAsync(client, "/SocialMedia/OnAddRed", add))).GetProperty("success").GetBoolean());
            int red = Convert.ToInt32(await SiteFactory.ScalarAsync("SELECT IRED FROM FARMACIAREDSOCIAL WHERE IFARMACIA = @f", ("@f", pharmacy)));
            // The masked phone "(0414) 123-4567" is reduced to its digits, its leading 0 is
            // dropped and 58 is prefixed, giving wa.me/584141234567.
            Assert.Equal("https://wa.me/584141234567?text=", await SiteFactory.ScalarAsync("SELECT VLINK FROM FARMACIAREDSOCIAL WHERE IRED = @r", ("@r", red)));
            Assert.Contains("https://wa.me/584141234567?text=", await client.GetStringAsync("/SocialMedia/OnGetAllByPharmacy?IdPharmacy=" + pharmacy));
            // The edit form shows the reference as typed, mask included, not the derived link.
            Assert.Contains("value=\"(0414) 123-4567\"", await client.GetStringAsync("/SocialMedia/OnGetById?Id=" + red));

            var edit = new Dictionary<string, string> { { "IdRed", red.ToString() }, { "IdPharmacy", pharmacy.ToString() }, { "NameRed", "INSTAGRAM" }, { "Reference", "@farmacia.centro" } };
            Assert.True((await JsonAsync(PostAsync(client, "/SocialMedia/OnUpdateRed", edit))).GetProperty("success").GetBoolean());
            // The "@" is stripped from the account and the rest goes into the Instagram URL.
            Assert.Equal("https://www.instagram.com/farmacia.centro/?hl=es-la", await SiteFactory.ScalarAsync("SELECT VLINK FROM FARMACIAREDSOCIAL WHERE IRED = @r AND VNOMBRE = 'INSTAGRAM'", ("@r", red)));
            // Pointing the update at a pharmacy the user does not belong to must give 403, not a
            // success false.
            edit["IdPharmacy"] = (pharmacy + 100000).ToString();
            Assert.Equal(HttpStatusCode.Forbidden, (await PostAsync(client, "/SocialMedia/OnUpdateRed", edit)).StatusCode);

            // Another pharmacy's user changes nothing of this pharmacy's, a plain GET deletes nothing,
            // and a user with no pharmacy sees the page with none.
            var (stranger, _) = await SignInPharmacyAsync(await NewPharmacyAsync());
            edit["IdPharmacy"] = pharmacy.ToString();
            // A changed reference: if the stranger's update succeeded, the check below would no
            // longer find "@farmacia.centro".
            edit["Reference"] = "@ajena";
            var delete = new Dictionary<string, string> { { "Id", red.ToString() } };
            foreach (var refused in new[] { PostAsync(stranger, "/SocialMedia/OnUpdateRed", edit), PostAsync(stranger, "/SocialMedia/OnDeleteRed", delete), client.GetAsync("/SocialMedia/OnDeleteRed?Id=" + red) })
            {
                Assert.NotEqual(HttpStatusCode.OK, (await refused).StatusCode);
            }
            Assert.Equal("@farmacia.centro", await SiteFactory.ScalarAsync("SELECT VREFERENCIA FROM FARMACIAREDSOCIAL WHERE IRED = @r", ("@r", red)));
            Assert.Equal(HttpStatusCode.OK, (await (await _site.SignInAsync()).GetAsync("/SocialMedia/Index")).StatusCode);

            Assert.True((await JsonAsync(PostAsync(client, "/SocialMedia/OnDeleteRed", delete))).GetProperty("success").GetBoolean());
            // After a real delete, a second delete returns success false.
            Assert.False((await JsonAsync(PostAsync(client, "/SocialMedia/OnDeleteRed", delete))).GetProperty("success").GetBoolean());
        }

        [Fact]
        public async Task Clients_ListEditAndDetail_ForTheSignedInPharmacyAndForTheOneTheAdminChose()
        {
            int pharmacy = await NewPharmacyAsync();
            string email = SiteFactory.Unique("cli") + "@correo.local";
            long id = await NewClientAsync(pharmacy, email);
            // Create stores an empty address when none is given, not NULL, so this lookup matches.
            Assert.Equal("Pérez", await SiteFactory.ScalarAsync("SELECT VAPELLIDO FROM FARMACIACLIENTE WHERE ICLIENTE = @i AND VDIRECCION = ''", ("@i", id)));
            var (client, _) = await SignInPharmacyAsync(pharmacy);

            // Accented names are HTML-encoded in the page, so it is decoded before searching for
            // "Pérez".
            string page = WebUtility.HtmlDecode(await client.GetStringAsync("/Clients/Index"));
            Assert.Contains("Ana Pérez", page);
            Assert.Contains("label label-primary", page);
            var admin = await _site.SignInAsync();
            Assert.Contains(email, await (await PostAsync(admin, "/Clients/OnClientsIndex", new Dictionary<string, string> { { "IdPharmacy", pharmacy.ToString() } })).Content.ReadAsStringAsync());
            // No pharmacy is passed here, so the list depends on the site remembering the pharmacy
            // this admin client chose in the previous post.
            string reloaded = await admin.GetStringAsync("/Clients/OnGetClients");
            Assert.Contains(email, reloaded);
            Assert.Contains("<th>Estatus</th>", reloaded);
            Assert.Contains("value=\"V12345678\"", await client.GetStringAsync("/Clients/OnGetById?Id=" + id));

            // State.Id and City.Id of 0 are sent, and the update must still succeed.
            var fields = new Dictionary<string, string> { { "Id", id.ToString() }, { "Name", "Ana María" }, { "LastName", "Pérez" }, { "CedRif", "V12345678" },
                { "CellPhone", "04241112233" }, { "Address", "Av. Bolívar" }, { "ZipCode", "1010" }, { "State.Id", "0" }, { "City.Id", "0" } };
            Assert.True((await JsonAsync(PostAsync(client, "/Clients/UpdateClient", fields))).GetProperty("success").GetBoolean());
            string detail = WebUtility.HtmlDecode(await (await PostAsync(client, "/Clients/ClientDetail", new Dictionary<string, string> { { "Id", id.ToString() } })).Content.ReadAsStringAsync());
            Assert.Contains("Ana María Pérez", detail);
            Assert.Contains("Av. Bolívar", detail);
            // The same fields with Id 0 must fail, because no client has that id.
            fields["Id"] = "0";
            Assert.False((await JsonAsync(PostAsync(client, "/Clients/UpdateClient", fields))).GetProperty("success").GetBoolean());
        }

        [Fact]
        public async Task UserClient_SignUpSignInPasswordChangeAndReset_WithHashedPasswords()
        {
            int pharmacy = await NewPharmacyAsync();
            string email = SiteFactory.Unique("cli") + "@correo.local";
            long id = await NewClientAsync(pharmacy, email, "Clave1*");
            // The stored password must differ from the plain text, so Create hashes it.
            Assert.NotEqual("Clave1*", await SiteFactory.ScalarAsync("SELECT VPASSWORD FROM FARMACIACLIENTE WHERE ICLIENTE = @i", ("@i", id)));
            // A second sign-up with the same e-mail in the same pharmacy must fail.
            Assert.False((await _site.WithService<IUserClient, MessageResult>(c => c.Create(new UserClient { IdPharm = pharmacy, Email = email, Password = "x" }))).Success);
            Assert.True(await _site.WithService<IUserClient, bool>(c => c.Auntenticate(pharmacy, email, "Clave1*")));
            Assert.False(await _site.WithService<IUserClient, bool>(c => c.Auntenticate(pharmacy, email, "Otra1*")));
            Assert.Equal(id, (await _site.WithService<IUserClient, UserClient>(c => c.GetByEmail(pharmacy, email))).Id);
            Assert.Equal(email, Assert.Single(await _site.WithService<IUserClient, List<UserClient>>(c => c.GetAllByPharmacy(pharmacy))).Email);

            // The three-argument ResetPassword checks the current password: "Otra1*" is rejected,
            // "Clave1*" is accepted.
            Assert.False((await _site.WithService<IUserClient, MessageResult>(c => c.ResetPassword(id, "Nueva1*", "Otra1*"))).Success);
            Assert.True((await _site.WithService<IUserClient, MessageResult>(c => c.ResetPassword(id, "Nueva1*", "Clave1*"))).Success);
            Assert.True(await _site.WithService<IUserClient, bool>(c => c.Auntenticate(pharmacy, email, "Nueva1*")));

            string keyword = SiteFactory.Unique("key");
            Assert.True((await _site.WithService<IUserClient, MessageResult>(c => c.AddResetPassword(id, keyword, "https://tienda/reset"))).Success);
            var reset = await _site.WithService<IUserClient, UserResetPassword>(c => c.GetByKeyWord(keyword));
            Assert.True(reset.Active);
            Assert.Equal(id, reset.User.Id);
            // The two-argument ResetPassword takes no current password. It must also deactivate
            // the keyword reset created above, which the next line checks.
            Assert.True((await _site.WithService<IUserClient, MessageResult>(c => c.ResetPassword(id, "Tercera1*"))).Success);
            Assert.False((await _site.WithService<IUserClient, UserResetPassword>(c => c.GetByKeyWord(keyword))).Active);
            Assert.True(await _site.WithService<IUserClient, bool>(c => c.Auntenticate(pharmacy, email, "Tercera1*")));

            string rif = SiteFactory.Unique("J");
            // An invoice client with no pharmacy or e-mail, keyed by its CedRif, which is the
            // value GetClientById looks up.
            var invoice = new UserClient { Name = "Droguería", LastName = "Centro", Address = "Calle 1", CellPhone = "0212", CedRif = rif };
            Assert.True((await _site.WithService<IUserClient, MessageResult>(c => c.AddClient(invoice))).Success);
            Assert.Equal("Calle 1", (await _site.WithService<IUserClient, UserClient>(c => c.GetClientById(rif))).Address);
        }

        [Fact]
        public async Task Favorites_ByClientAndByPharmacy_AndNewsletter()
        {
            int pharmacy = await NewPharmacyAsync();
            string gtin = await NewProductAsync(pharmacy, SiteFactory.Unique("VITAMINA C "), prefix: "0");
            string email = SiteFactory.Unique("cli") + "@correo.local";
            long client = await NewClientAsync(pharmacy, email);

            // Favourites take the barcode as a number, so the string is parsed to long.
            Assert.True((await _site.WithService<IFavorite, MessageResult>(f => f.CreateProducFavorite(long.Parse(gtin), client))).Success);
            // 1 matches no product, so creating a favourite for it fails.
            Assert.False((await _site.WithService<IFavorite, MessageResult>(f => f.CreateProducFavorite(1, client))).Success);
            var favorite = Assert.Single(await _site.WithService<IFavorite, List<ProductFavorite>>(f => f.GetProductsFavorite(client)));
            Assert.Equal(gtin, favorite.GTIN);
            // The favourite's unit price comes from the pharmacy inventory's 120.50.
            Assert.Equal(120.50m, favorite.UnitPrice);
            var listed = Assert.Single(await _site.WithService<IFavorite, List<ClientFavorite>>(f => f.GetClientsFavorites(pharmacy)));
            Assert.Equal(client, listed.Id);
            var byId = await _site.WithService<IFavorite, ClientFavorite>(f => f.GetById(listed.IdFavorite));
            Assert.Equal(email, byId.Email);
            Assert.Equal(gtin, Assert.Single(byId.Products).GTIN);

            Assert.True((await _site.WithService<IFavorite, MessageResult>(f => f.CreateSuscription(email, pharmacy))).Success);
            // Exactly one subscription row may exist for this pharmacy and e-mail.
            Assert.Equal(1L, await SiteFactory.ScalarAsync("SELECT COUNT(*) FROM FARMACIASUSCRIPCION WHERE IFARMACIA = @f AND VCORREO = @e", ("@f", pharmacy), ("@e", email)));
            Assert.True((await _site.WithService<IFavorite, MessageResult>(f => f.DeleteProductFavorite(favorite.IdFavorite))).Success);
            Assert.False((await _site.WithService<IFavorite, MessageResult>(f => f.DeleteProductFavorite(favorite.IdFavorite))).Success);
        }

        [Fact]
        public async Task Cart_AddUpdateCheckout_ThenThePharmacyConfirmsTheOrder()
        {
            int pharmacy = await NewPharmacyAsync();
            string first = await NewProductAsync(pharmacy, SiteFactory.Unique("ALCOHOL "));
            string second = await NewProductAsync(pharmacy, SiteFactory.Unique("GASA "), price: 10m);
            long client = await NewClientAsync(pharmacy, SiteFactory.Unique("cli") + "@correo.local");

            Assert.True((await _site.WithService<ICart, MessageResult>(c => c.AddProductCard(pharmacy, first, client))).Success);
            // Sets the quantity of a product already in the cart to 3, replacing the 1 that
            // AddProductCard gave it.
            Assert.True((await _site.WithService<ICart, MessageResult>(c => c.UpdateProductCart(pharmacy, first, client, 3))).Success);
            Assert.True((await _site.WithService<ICart, MessageResult>(c => c.AddProductCard(pharmacy, second, client))).Success);
            // A barcode of "0" matches no product, so the add is refused.
            Assert.False((await _site.WithService<ICart, MessageResult>(c => c.AddProductCard(pharmacy, "0", client))).Success);
            var cart = await _site.WithService<ICart, List<Product>>(c => c.GetProductsCart(pharmacy, client));
            Assert.Equal(3, cart.Single(p => p.GTIN == first).Quantity);
            // The cart id is needed because DeleteProductCard works on the cart, not on pharmacy
            // and client.
            int idCart = Convert.ToInt32(await SiteFactory.ScalarAsync("SELECT ICESTA FROM CESTA WHERE IFARMACIA = @f AND ICLIENTE = @c", ("@f", pharmacy), ("@c", client)));
            Assert.True((await _site.WithService<ICart, MessageResult>(c => c.DeleteProductCart(idCart, second))).Success);

            // The returned MessageResult.Response holds the new order id as text.
            var checkout = await _site.WithService<ICart, MessageResult>(c => c.ProccessCheckout(pharmacy, client, 1, null));
            Assert.True(checkout.Success);
            long order = long.Parse(checkout.Response);
            Assert.Empty(await _site.WithService<ICart, List<Product>>(c => c.GetProductsCart(pharmacy, client)));
            // Checkout of the now-empty cart must fail, so an order is never created without
            // lines.
            Assert.False((await _site.WithService<ICart, MessageResult>(c => c.ProccessCheckout(pharmacy, client, 1, null))).Success);

            var news = Assert.Single(await _site.WithService<ICart, List<OrderInfoDto>>(c => c.GetOrdersNews(pharmacy)));
            // Only the first product remains after the delete: 3 × 120.50 = 361.50.
            Assert.Equal(361.50m, news.Total);
            Assert.Equal("Ana", news.User.Name);
            Assert.Equal(first, Assert.Single(news.Products).GTIN);
            Assert.Equal(3, Assert.Single(await _site.WithService<ICart, List<Product>>(c => c.GetDetailsOrder(order))).Quantity);

            // The pharmacy confirms 2 units at 100.25, with an OtherPrice of 3.
            var confirmed = new List<DetailsOrderStatusDto> { new DetailsOrderStatusDto { GTIN = first, UnitPrice = 100.25m, Quantity = 2, OtherPrice = 3m, Status = 1 } };
            Assert.True((await _site.WithService<ICart, MessageResult>(c => c.UpdateStatusOrders(confirmed, pharmacy, order, 2))).Success);
            // The same confirmation from another pharmacy's id is refused.
            Assert.False((await _site.WithService<ICart, MessageResult>(c => c.UpdateStatusOrders(confirmed, pharmacy + 100000, order, 2))).Success);
            var last = Assert.Single(await _site.WithService<ICart, List<Order>>(c => c.GetLastOrders(pharmacy, client)));
            Assert.Equal("CONFIRMADO", last.Status);
            // The confirmed total is 2 × 100.25 = 200.50; the OtherPrice of 3 is not added.
            Assert.Equal(200.50m, last.Total);
            Assert.Single(await _site.WithService<ICart, List<Order>>(c => c.GetOrders(pharmacy)));
            // Once confirmed with status 2, the order drops out of the new-orders list.
            Assert.Empty(await _site.WithService<ICart, List<OrderInfoDto>>(c => c.GetOrdersNews(pharmacy)));
            Assert.Equal(first, Assert.Single(await _site.WithService<IProduct, List<Product>>(p => p.GetTopProductBestSeller(pharmacy))).GTIN);
        }
    }
}
