/*
 * Exercises the organization screens (corporations, Cadena chains, zones, pharmacies and
 * parameters) through signed-in HTTP calls, then checks each outcome directly in the database with
 * SiteFactory.ScalarAsync. Small helpers post form-encoded data, demand a 200 before parsing a
 * JSON reply, and find new row ids by their stored name. NewUser inserts extra users that copy the
 * admin's password so they can sign in with AdminPassword. Names come from SiteFactory.Unique and
 * the site stores most of them upper-cased, so lookups use ToUpper. One test swaps the stored API
 * key and restores it in finally, because the database is shared across the collection.
 */
using Obvaria.Core.FrameWork.Models;
using Obvaria.Core.FrameWork.Services;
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
    /// Shares the SiteFactory fixture and its database with every other class in the "site"
    /// collection. Rows created here are not removed unless a test deletes them, which is why every
    /// name is made unique.
    /// </summary>
    [Collection("site")]
    public class OrganizationTests
    {
        private readonly SiteFactory _site;

        public OrganizationTests(SiteFactory site)
        {
            _site = site;
        }

        /// <summary>
        /// Awaits the request, asserts status 200 and returns the parsed root element. A redirect
        /// or error therefore fails the test here instead of failing later during parsing.
        /// </summary>
        private static async Task<JsonElement> Json(Task<HttpResponseMessage> call)
        {
            var response = await call;
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
        }

        /// <summary>
        /// Sends the fields as application/x-www-form-urlencoded, the same way a browser form posts
        /// them.
        /// </summary>
        private static Task<HttpResponseMessage> Post(HttpClient client, string url, Dictionary<string, string> fields)
        {
            return client.PostAsync(url, new FormUrlEncodedContent(fields));
        }

        private static async Task<long> IdOf(string sql, string name)
        {
            return Convert.ToInt64(await SiteFactory.ScalarAsync(sql, ("@n", name)));
        }

        /// <summary>
        /// Builds a complete pharmacy form. The tests expect state 4 to be ZULIA and city 7 to be
        /// MARACAIBO. The cadena and zone can be overridden. "Active" is sent as "true", so
        /// removing the key submits the pharmacy as inactive.
        /// </summary>
        private static Dictionary<string, string> PharmacyForm(string name, string cadenaId = "999", string zoneId = "1")
        {
            return new Dictionary<string, string>
            {
                { "Name", name }, { "Direction", "Av. Principal" }, { "State.Id", "4" }, { "City.Id", "7" },
                { "Mail", "Farmacia@Test.Local" }, { "Phone", "0261-5550000" }, { "Rif", "J-12345678-9" },
                { "Codnena", "REF-1" }, { "Cadena.Id", cadenaId }, { "Zone.IZona", zoneId }, { "Active", "true" }
            };
        }

        /// <summary>
        /// Posts the form to AgregarFarmacia, requires success to be true and returns the new
        /// pharmacy's id taken from the JSON reply.
        /// </summary>
        private async Task<long> AddPharmacy(HttpClient client, Dictionary<string, string> form)
        {
            var result = await Json(Post(client, "/Pharmacy/AgregarFarmacia", form));
            Assert.True(result.GetProperty("success").GetBoolean());
            return result.GetProperty("id").GetInt64();
        }

        /// <summary>
        /// Creates a user straight in the database and returns its login. The user gets its group
        /// by name, optional pharmacy and chain ids, and the admin's stored password value.
        /// </summary>
        private static async Task<string> NewUser(string group, long? pharmacy, long? cadena)
        {
            string login = SiteFactory.Unique("org");
            // The INSERT ... SELECT copies VPASSWORD from the 'admin' row and finds IGRUPO by
            // group name. If either row is missing, nothing is inserted.
            await SiteFactory.ScalarAsync("INSERT INTO USUARIO (VLOGIN, VNOMBRE, VPASSWORD, IGRUPO, IFARMACIA, ICADENA) SELECT @l, @l, u.VPASSWORD, g.IGRUPO, @f, @c FROM USUARIO u, GRUPO g WHERE u.VLOGIN = 'admin' AND g.VNOMBRE = @g",
                ("@l", login), ("@g", group), ("@f", pharmacy), ("@c", cadena));
            return login;
        }

        [Fact]
        public async Task Corporacion_AddListEditDelete_ThroughItsPage()
        {
            var client = await _site.SignInAsync();
            Assert.Contains("tbl-Corporacion", await client.GetStringAsync("/Corporacion/Index"));
            Assert.Contains("id=\"form1\"", await client.GetStringAsync("/Corporacion/OnNewCorporacion"));
            string name = SiteFactory.Unique("corp");

            var saved = await Json(Post(client, "/Corporacion/OnSaveCorporacion", new Dictionary<string, string> { { "Name", name } }));
            Assert.True(saved.GetProperty("success").GetBoolean());
            // The name was sent as typed but is looked up upper-cased. For example, "corp123" is
            // stored as "CORP123".
            long id = await IdOf("SELECT ICORPORACION FROM CORPORACION WHERE VDESCRIPCION = @n", name.ToUpper());
            Assert.Contains(name.ToUpper(), await client.GetStringAsync("/Corporacion/OnGetCorporacion"));
            // OnSelectCorporaciones is posted with no body and returns a JSON array whose items
            // carry an "id".
            var all = await Json(client.PostAsync("/Corporacion/OnSelectCorporaciones", null));
            Assert.Contains(all.EnumerateArray(), x => x.GetProperty("id").GetInt64() == id);
            Assert.Contains(name.ToUpper(), await client.GetStringAsync("/Corporacion/OnGetById?Id=" + id));

            // The update sends the name plus "b", so the stored description must become the
            // upper-cased name followed by "B".
            var updated = await Json(Post(client, "/Corporacion/OnUpdateCorporacion", new Dictionary<string, string> { { "Id", id.ToString() }, { "Name", name + "b" } }));
            Assert.True(updated.GetProperty("success").GetBoolean());
            Assert.Equal(name.ToUpper() + "B", await SiteFactory.ScalarAsync("SELECT VDESCRIPCION FROM CORPORACION WHERE ICORPORACION = @i", ("@i", id)));

            // A GET to the delete action must not succeed, and the row must still be there
            // afterwards. Only the POST that follows removes it.
            Assert.NotEqual(HttpStatusCode.OK, (await client.GetAsync("/Corporacion/OnDeleteCorporacion?Id=" + id)).StatusCode);
            Assert.NotNull(await SiteFactory.ScalarAsync("SELECT 1 FROM CORPORACION WHERE ICORPORACION = @i", ("@i", id)));
            Assert.True((await Json(Post(client, "/Corporacion/OnDeleteCorporacion", new Dictionary<string, string> { { "Id", id.ToString() } }))).GetProperty("success").GetBoolean());
            Assert.Null(await SiteFactory.ScalarAsync("SELECT 1 FROM CORPORACION WHERE ICORPORACION = @i", ("@i", id)));
        }

        [Fact]
        public async Task Cadena_AddListEditDelete_WithItsCorporation()
        {
            var client = await _site.SignInAsync();
            string corp = SiteFactory.Unique("corp");
            await Post(client, "/Corporacion/OnSaveCorporacion", new Dictionary<string, string> { { "Name", corp } });
            long corpId = await IdOf("SELECT ICORPORACION FROM CORPORACION WHERE VDESCRIPCION = @n", corp.ToUpper());
            Assert.Contains("tbl-Cadena", await client.GetStringAsync("/Cadena/Index"));
            Assert.Contains(corp.ToUpper(), await client.GetStringAsync("/Cadena/OnNewCadena"));
            string name = SiteFactory.Unique("cad");

            // The chain's corporation is bound through the nested "Corporacion.Id" field.
            var saved = await Json(Post(client, "/Cadena/OnSaveCadena", new Dictionary<string, string> { { "Name", name }, { "Corporacion.Id", corpId.ToString() } }));
            Assert.True(saved.GetProperty("success").GetBoolean());
            long id = await IdOf("SELECT ICADENA FROM CADENA WHERE VDESCRIPCION = @n", name.ToUpper());
            Assert.Contains(corp.ToUpper(), await client.GetStringAsync("/Cadena/OnGetCadena"));
            var all = await Json(client.PostAsync("/Cadena/OnSelectCadenas", null));
            // Single requires the new chain to appear exactly once, and its nested corporation id
            // must be the one posted.
            Assert.Equal(corpId, all.EnumerateArray().Single(x => x.GetProperty("id").GetInt64() == id).GetProperty("corporacion").GetProperty("id").GetInt64());
            Assert.Contains("selected=\"selected\" value=\"" + corpId + "\"", await client.GetStringAsync("/Cadena/OnGetById?Id=" + id));
            // Inserts a chain with no corporation. Its edit page must still render the form
            // instead of failing on the missing link.
            long alone = Convert.ToInt64(await SiteFactory.ScalarAsync("INSERT INTO CADENA (VDESCRIPCION) VALUES (@n); SELECT LAST_INSERT_ID();", ("@n", SiteFactory.Unique("CAD"))));
            Assert.Contains("id=\"form1\"", await client.GetStringAsync("/Cadena/OnGetById?Id=" + alone));

            await Post(client, "/Cadena/OnUpdateCadena", new Dictionary<string, string> { { "Id", id.ToString() }, { "Name", name + "b" }, { "Corporacion.Id", corpId.ToString() } });
            Assert.Equal(name.ToUpper() + "B", await SiteFactory.ScalarAsync("SELECT VDESCRIPCION FROM CADENA WHERE ICADENA = @i", ("@i", id)));

            // As with corporations, deletion by GET is refused and only the POST removes the row.
            Assert.NotEqual(HttpStatusCode.OK, (await client.GetAsync("/Cadena/OnDeleteCadena?Id=" + id)).StatusCode);
            Assert.NotNull(await SiteFactory.ScalarAsync("SELECT 1 FROM CADENA WHERE ICADENA = @i", ("@i", id)));
            Assert.True((await Json(Post(client, "/Cadena/OnDeleteCadena", new Dictionary<string, string> { { "Id", id.ToString() } }))).GetProperty("success").GetBoolean());
            Assert.Null(await SiteFactory.ScalarAsync("SELECT 1 FROM CADENA WHERE ICADENA = @i", ("@i", id)));
        }

        [Fact]
        public async Task MasterData_RefusesDuplicatesMissingCorporationOrCityAndDeletingWhatIsInUse()
        {
            var client = await _site.SignInAsync();
            string corp = SiteFactory.Unique("corp"), cad = SiteFactory.Unique("cad"), zone = SiteFactory.Unique("zona");
            await Post(client, "/Corporacion/OnSaveCorporacion", new Dictionary<string, string> { { "Name", corp } });
            long corpId = await IdOf("SELECT ICORPORACION FROM CORPORACION WHERE VDESCRIPCION = @n", corp.ToUpper());
            await Post(client, "/Cadena/OnSaveCadena", new Dictionary<string, string> { { "Name", cad }, { "Corporacion.Id", corpId.ToString() } });
            long cadId = await IdOf("SELECT ICADENA FROM CADENA WHERE VDESCRIPCION = @n", cad.ToUpper());
            await Post(client, "/Zone/AddZone", new Dictionary<string, string> { { "VDescripcion", zone } });
            long zoneId = await IdOf("SELECT IZONA FROM ZONA WHERE VDESCRIPCION = @n", zone.ToUpper());
            await AddPharmacy(client, PharmacyForm(SiteFactory.Unique("farm"), cadId.ToString(), zoneId.ToString()));
            string userCorp = SiteFactory.Unique("corp"), userCad = SiteFactory.Unique("cad");
            await Post(client, "/Corporacion/OnSaveCorporacion", new Dictionary<string, string> { { "Name", userCorp } });
            long userCorpId = await IdOf("SELECT ICORPORACION FROM CORPORACION WHERE VDESCRIPCION = @n", userCorp.ToUpper());
            // This second chain is saved under corpId, not userCorpId. userCorpId is tied to a
            // user only through the UPDATE below.
            await Post(client, "/Cadena/OnSaveCadena", new Dictionary<string, string> { { "Name", userCad }, { "Corporacion.Id", corpId.ToString() } });
            long userCadId = await IdOf("SELECT ICADENA FROM CADENA WHERE VDESCRIPCION = @n", userCad.ToUpper());
            await NewUser("CADENA", null, userCadId);
            // NewUser runs first and supplies the login. The UPDATE then gives that CORPORACION
            // user its corporation.
            await SiteFactory.ScalarAsync("UPDATE USUARIO SET ICORPORACION = @c WHERE VLOGIN = @l", ("@c", userCorpId), ("@l", await NewUser("CORPORACION", null, null)));
            string noCity = SiteFactory.Unique("farm");
            var noCityForm = PharmacyForm(noCity);
            // City id 0 stands for no city selected, which must make the pharmacy save fail.
            noCityForm["City.Id"] = "0";

            var refused = new[]
            {
                await Json(Post(client, "/Corporacion/OnSaveCorporacion", new Dictionary<string, string> { { "Name", corp.ToLower() } })),
                await Json(Post(client, "/Cadena/OnSaveCadena", new Dictionary<string, string> { { "Name", SiteFactory.Unique("cad") }, { "Corporacion.Id", "0" } })),
                await Json(Post(client, "/Zone/AddZone", new Dictionary<string, string> { { "VDescripcion", zone } })),
                await Json(Post(client, "/Pharmacy/AgregarFarmacia", noCityForm)),
                await Json(Post(client, "/Corporacion/OnDeleteCorporacion", new Dictionary<string, string> { { "Id", corpId.ToString() } })),
                await Json(Post(client, "/Cadena/OnDeleteCadena", new Dictionary<string, string> { { "Id", cadId.ToString() } })),
                await Json(Post(client, "/Zone/DeleteZone", new Dictionary<string, string> { { "Id", zoneId.ToString() } })),
                await Json(Post(client, "/Corporacion/OnDeleteCorporacion", new Dictionary<string, string> { { "Id", userCorpId.ToString() } })),
                await Json(Post(client, "/Cadena/OnDeleteCadena", new Dictionary<string, string> { { "Id", userCadId.ToString() } })),
            };

            Assert.All(refused, x => Assert.False(x.GetProperty("success").GetBoolean()));
            // COUNT(*) comes back as a long, hence 1L.
            Assert.Equal(1L, await SiteFactory.ScalarAsync("SELECT COUNT(*) FROM CORPORACION WHERE VDESCRIPCION = @n", ("@n", corp.ToUpper())));
            Assert.NotNull(await SiteFactory.ScalarAsync("SELECT 1 FROM CADENA WHERE ICADENA = @i", ("@i", cadId)));
            Assert.NotNull(await SiteFactory.ScalarAsync("SELECT 1 FROM ZONA WHERE IZONA = @i", ("@i", zoneId)));
            Assert.NotNull(await SiteFactory.ScalarAsync("SELECT 1 FROM CORPORACION WHERE ICORPORACION = @i", ("@i", userCorpId)));
            Assert.NotNull(await SiteFactory.ScalarAsync("SELECT 1 FROM CADENA WHERE ICADENA = @i", ("@i", userCadId)));
            // The refused no-city pharmacy must leave no row behind.
            Assert.Null(await SiteFactory.ScalarAsync("SELECT 1 FROM FARMACIA WHERE VDESCRIPCION = @n", ("@n", noCity.ToUpper())));
        }

        [Fact]
        public async Task Pharmacy_AddSendsItToOdoo_ThenListEditKeyDetailDelete()
        {
            var client = await _site.SignInAsync();
            Assert.Contains("tbl-Pharmacies", await client.GetStringAsync("/Pharmacy/Index"));
            string form = await client.GetStringAsync("/Pharmacy/NuevaFarmacia");
            Assert.Contains("id=\"form1\"", form);
            // The new-pharmacy form must already list the states, including ZULIA.
            Assert.Contains("ZULIA", form);
            string name = SiteFactory.Unique("farm");

            long id = await AddPharmacy(client, PharmacyForm(name));
            // Adding a pharmacy must also register it with the remote service set up in PARAMETRO,
            // which stores a positive IOBVARIAODOO on the row.
            object odooId = await SiteFactory.ScalarAsync("SELECT IOBVARIAODOO FROM FARMACIA WHERE IFARMACIA = @i", ("@i", id));
            Assert.True(Convert.ToInt64(odooId) > 0);
            string key = (string)await SiteFactory.ScalarAsync("SELECT VKEY FROM FARMACIA WHERE IFARMACIA = @i", ("@i", id));
            // A key of exactly 64 characters must be stored with the new pharmacy.
            Assert.Equal(64, key.Length);
            Assert.Contains(name.ToUpper(), await client.GetStringAsync("/Pharmacy/ObtenerFarmacias"));
            string edit = await client.GetStringAsync("/Pharmacy/GetById?Id=" + id);
            // The edit page must preselect city 7 and carry the stored IOBVARIAODOO value.
            Assert.Contains("selected=\"selected\" value=\"7\"", edit);
            Assert.Contains("value=\"" + odooId + "\"", edit);

            var changes = PharmacyForm(name + "b");
            changes.Add("Id", id.ToString());
            // The edit form sends the remote id back with the other fields, so the update keeps
            // it.
            changes.Add("ObvariaOdooId", odooId.ToString());
            Assert.True((await Json(Post(client, "/Pharmacy/ModificarFarmacia", changes))).GetProperty("success").GetBoolean());
            var pharmacy = await Json(Post(client, "/Pharmacy/GetPharmacy", new Dictionary<string, string> { { "IdPharmacy", id.ToString() } }));
            Assert.Equal(name.ToUpper() + "B", pharmacy.GetProperty("name").GetString());
            // GetPharmacy returns the city as a nested object, and id 7 must resolve to MARACAIBO.
            Assert.Equal("MARACAIBO", pharmacy.GetProperty("city").GetProperty("name").GetString());
            Assert.Equal(Convert.ToInt64(odooId), pharmacy.GetProperty("obvariaOdooId").GetInt64());

            // A GET to GenerarKey must neither succeed nor change the key. Only the POST must
            // replace it with a different value.
            Assert.NotEqual(HttpStatusCode.OK, (await client.GetAsync("/Pharmacy/GenerarKey?Id=" + id)).StatusCode);
            Assert.Equal(key, await SiteFactory.ScalarAsync("SELECT VKEY FROM FARMACIA WHERE IFARMACIA = @i", ("@i", id)));
            Assert.True((await Json(Post(client, "/Pharmacy/GenerarKey", new Dictionary<string, string> { { "Id", id.ToString() } }))).GetProperty("success").GetBoolean());
            Assert.NotEqual(key, await SiteFactory.ScalarAsync("SELECT VKEY FROM FARMACIA WHERE IFARMACIA = @i", ("@i", id)));
            // The detail view is fetched by POST and must return markup containing the
            // pharmacy-detail element.
            var detail = await Post(client, "/Pharmacy/PharmacyDetail", new Dictionary<string, string> { { "IdPharmacy", id.ToString() } });
            Assert.Equal(HttpStatusCode.OK, detail.StatusCode);
            Assert.Contains("pharmacy-detail", await detail.Content.ReadAsStringAsync());

            // A GET to the delete action must leave the row in place, and only the POST removes
            // it.
            Assert.NotEqual(HttpStatusCode.OK, (await client.GetAsync("/Pharmacy/EliminarFarmacia?Id=" + id)).StatusCode);
            Assert.NotNull(await SiteFactory.ScalarAsync("SELECT 1 FROM FARMACIA WHERE IFARMACIA = @i", ("@i", id)));
            Assert.True((await Json(Post(client, "/Pharmacy/EliminarFarmacia", new Dictionary<string, string> { { "Id", id.ToString() } }))).GetProperty("success").GetBoolean());
            Assert.Null(await SiteFactory.ScalarAsync("SELECT 1 FROM FARMACIA WHERE IFARMACIA = @i", ("@i", id)));
        }

        [Fact]
        public async Task AgregarFarmacia_WhenOdooRefusesTheKey_KeepsThePharmacyWithoutOdooId()
        {
            var client = await _site.SignInAsync();
            // A key the remote service rejects makes registration fail during AgregarFarmacia.
            await SiteFactory.ScalarAsync("UPDATE PARAMETRO SET VVALOR = 'wrong-key' WHERE VCODIGO = 'OBVARIA_ODOO_API_KEY'");
            try
            {
                // AddPharmacy still demands success true, so a failed remote registration must not
                // fail the save.
                long id = await AddPharmacy(client, PharmacyForm(SiteFactory.Unique("farm")));

                Assert.NotNull(await SiteFactory.ScalarAsync("SELECT 1 FROM FARMACIA WHERE IFARMACIA = @i", ("@i", id)));
                // The pharmacy row is kept, but IOBVARIAODOO stays NULL, which ScalarAsync returns
                // as DBNull.Value.
                Assert.Equal(DBNull.Value, await SiteFactory.ScalarAsync("SELECT IOBVARIAODOO FROM FARMACIA WHERE IFARMACIA = @i", ("@i", id)));
            }
            finally
            {
                // Restores the key in finally so later tests that expect registration to work
                // still see a valid key, even if an assertion above throws.
                await SiteFactory.ScalarAsync("UPDATE PARAMETRO SET VVALOR = 'obvaria-odoo-key' WHERE VCODIGO = 'OBVARIA_ODOO_API_KEY'");
            }
        }

        [Fact]
        public async Task PharmacyLookups_GiveStatesCitiesAndPharmaciesByCityAndByTheUsersChain()
        {
            var admin = await _site.SignInAsync();
            string corp = SiteFactory.Unique("corp"), cad = SiteFactory.Unique("cad");
            await Post(admin, "/Corporacion/OnSaveCorporacion", new Dictionary<string, string> { { "Name", corp } });
            long corpId = await IdOf("SELECT ICORPORACION FROM CORPORACION WHERE VDESCRIPCION = @n", corp.ToUpper());
            await Post(admin, "/Cadena/OnSaveCadena", new Dictionary<string, string> { { "Name", cad }, { "Corporacion.Id", corpId.ToString() } });
            long cadId = await IdOf("SELECT ICADENA FROM CADENA WHERE VDESCRIPCION = @n", cad.ToUpper());
            // Creates the chain's active pharmacy in city 7.
            long active = await AddPharmacy(admin, PharmacyForm(SiteFactory.Unique("farm"), cadId.ToString()));
            var inactiveForm = PharmacyForm(SiteFactory.Unique("farm"), cadId.ToString());
            // Dropping "Active" submits the second pharmacy of the same chain as inactive.
            inactiveForm.Remove("Active");
            await AddPharmacy(admin, inactiveForm);
            // IdOf is used here to insert a bare pharmacy with no city or chain and to read
            // LAST_INSERT_ID() back as its id.
            long withoutCity = await IdOf("INSERT INTO FARMACIA (VDESCRIPCION) VALUES (@n); SELECT LAST_INSERT_ID()", SiteFactory.Unique("farm"));

            var states = await Json(admin.GetAsync("/Pharmacy/ObtenerEstados"));
            Assert.Contains(states.EnumerateArray(), x => x.GetProperty("name").GetString() == "ZULIA");
            var cities = await Json(Post(admin, "/Pharmacy/ObtenerCiudades", new Dictionary<string, string> { { "IdState", "4" } }));
            // Cities of state 4 must be exactly these two, in this order.
            Assert.Equal(new[] { "CABIMAS", "MARACAIBO" }, cities.EnumerateArray().Select(x => x.GetProperty("name").GetString()));
            var byCity = await Json(Post(admin, "/Pharmacy/ObtenerFarmaciasPorCiudad", new Dictionary<string, string> { { "IdCity", "7" } }));
            var ids = byCity.EnumerateArray().Select(x => x.GetProperty("id").GetInt64()).ToList();
            Assert.Contains(active, ids);
            // The by-city lookup must leave out the pharmacy that has no city.
            Assert.DoesNotContain(withoutCity, ids);
            var xana = await Json(Post(admin, "/Pharmacy/ObtenerFarmaciasXANAPorCiudad", new Dictionary<string, string> { { "IdCity", "7" } }));
            // The XANA lookup for city 7 is expected to include the pharmacy that has no city.
            Assert.Contains(xana.EnumerateArray(), x => x.GetProperty("id").GetInt64() == withoutCity);
            // For the admin, ConsultarFarmacias must list even the bare pharmacy.
            Assert.Contains((await Json(admin.GetAsync("/Pharmacy/ConsultarFarmacias"))).EnumerateArray(), x => x.GetProperty("id").GetInt64() == withoutCity);

            // A CADENA user tied to the chain signs in with the admin password, which NewUser
            // copied.
            var chainUser = await _site.SignInAsync(await NewUser("CADENA", null, cadId), SiteFactory.AdminPassword);
            var ofChain = (await Json(chainUser.GetAsync("/Pharmacy/ConsultarFarmacias"))).EnumerateArray().Select(x => x.GetProperty("id").GetInt64());
            // That user must see only the chain's active pharmacy. The inactive one, the bare one
            // and every other pharmacy are left out.
            Assert.Equal(new[] { active }, ofChain);
        }

        [Fact]
        public async Task PharmacyUser_SeesItsLocationAndSavesItsCoordinates()
        {
            var admin = await _site.SignInAsync();
            string name = SiteFactory.Unique("farm");
            long id = await AddPharmacy(admin, PharmacyForm(name));
            // The admin can read any pharmacy's map data by id.
            Assert.Contains(name.ToUpper(), await admin.GetStringAsync("/Pharmacy/OnGetDataMap?Id=" + id));
            // A FARMACIA user is bound to the new pharmacy, so the ActivePharmacy endpoints act on
            // it without being given an id.
            var client = await _site.SignInAsync(await NewUser("FARMACIA", id, null), SiteFactory.AdminPassword);

            Assert.Contains(name.ToUpper(), await client.GetStringAsync("/Pharmacy/OnGetLocationActivePharmacy"));
            Assert.Contains("name=\"Latitud\"", await client.GetStringAsync("/Pharmacy/OnGetMapActivePharmacy"));
            var saved = await Json(Post(client, "/Pharmacy/UpdateLocationActivePharmacy", new Dictionary<string, string> { { "Latitud", "10.6427" }, { "Longitud", "-71.6125" } }));

            Assert.True(saved.GetProperty("success").GetBoolean());
            // CONCAT_WS joins latitude, longitude and address with '|'. The coordinates are stored
            // as sent, and the address "Av. Principal" comes back upper-cased.
            Assert.Equal("10.6427|-71.6125|AV. PRINCIPAL", await SiteFactory.ScalarAsync("SELECT CONCAT_WS('|', VLATITUD, VLONGITUD, VDIRECCION) FROM FARMACIA WHERE IFARMACIA = @i", ("@i", id)));
        }

        [Fact]
        public async Task Zone_AddListEditDelete_ThroughItsPage()
        {
            var client = await _site.SignInAsync();
            Assert.Contains("tbl-Zones", await client.GetStringAsync("/Zone/Index"));
            // The add dialog must contain the VDescripcion field.
            Assert.Contains("VDescripcion", await client.GetStringAsync("/Zone/AddZoneModal"));
            string name = SiteFactory.Unique("zona");

            Assert.True((await Json(Post(client, "/Zone/AddZone", new Dictionary<string, string> { { "VDescripcion", name } }))).GetProperty("success").GetBoolean());
            long id = await IdOf("SELECT IZONA FROM ZONA WHERE VDESCRIPCION = @n", name.ToUpper());
            Assert.Contains(name.ToUpper(), await client.GetStringAsync("/Zone/ObtenerZonas"));
            Assert.Contains(name.ToUpper(), await client.GetStringAsync("/Zone/GetById?Id=" + id));
            // Zones are edited by IZona and VDescripcion, the same names as the table's columns.
            await Post(client, "/Zone/EditZone", new Dictionary<string, string> { { "IZona", id.ToString() }, { "VDescripcion", name + "b" } });
            Assert.Equal(name.ToUpper() + "B", await SiteFactory.ScalarAsync("SELECT VDESCRIPCION FROM ZONA WHERE IZONA = @i", ("@i", id)));

            // GET requests to edit, delete and add must all fail.
            Assert.NotEqual(HttpStatusCode.OK, (await client.GetAsync("/Zone/EditZone?IZona=" + id + "&VDescripcion=" + name + "c")).StatusCode);
            Assert.NotEqual(HttpStatusCode.OK, (await client.GetAsync("/Zone/DeleteZone?Id=" + id)).StatusCode);
            Assert.NotEqual(HttpStatusCode.OK, (await client.GetAsync("/Zone/AddZone?VDescripcion=" + name + "d")).StatusCode);
            // Exactly one zone starts with the name, so neither the "c" edit nor the "d" add took
            // effect.
            Assert.Equal(1L, await SiteFactory.ScalarAsync("SELECT COUNT(*) FROM ZONA WHERE VDESCRIPCION LIKE @n", ("@n", name.ToUpper() + "%")));
            // The row must still hold the "B" name set by the POST edit.
            Assert.NotNull(await SiteFactory.ScalarAsync("SELECT 1 FROM ZONA WHERE IZONA = @i AND VDESCRIPCION = @n", ("@i", id), ("@n", name.ToUpper() + "B")));
            Assert.True((await Json(Post(client, "/Zone/DeleteZone", new Dictionary<string, string> { { "Id", id.ToString() } }))).GetProperty("success").GetBoolean());
            Assert.Null(await SiteFactory.ScalarAsync("SELECT 1 FROM ZONA WHERE IZONA = @i", ("@i", id)));
        }

        [Fact]
        public async Task Parameter_AddListEditDelete_AndDollarRate()
        {
            var client = await _site.SignInAsync();
            Assert.Contains("tbl-Parameters", await client.GetStringAsync("/Parameter/Index"));
            string name = SiteFactory.Unique("PARAM");

            var added = await Json(Post(client, "/Parameter/Add", new Dictionary<string, string> { { "Name", name }, { "Description", "d" }, { "Type", "STRING" }, { "Value", "v1" } }));
            Assert.True(added.GetProperty("success").GetBoolean());
            // The parameter is looked up by the exact name sent, with no ToUpper. The name already
            // comes from Unique("PARAM").
            long id = await IdOf("SELECT ICONFIGURACION FROM CONFIGURACIONGENERAL WHERE VNOMBRE = @n", name);
            Assert.Contains(name, await client.GetStringAsync("/Parameter/OnGetParameters"));
            // GetById returns the parameter as JSON with a "value" property.
            Assert.Equal("v1", (await Json(client.GetAsync("/Parameter/GetById?Id=" + id))).GetProperty("value").GetString());
            await Post(client, "/Parameter/Update", new Dictionary<string, string> { { "Id", id.ToString() }, { "Name", name }, { "Description", "d" }, { "Type", "STRING" }, { "Value", "v2" } });
            Assert.Equal("v2", await SiteFactory.ScalarAsync("SELECT VVALOR FROM CONFIGURACIONGENERAL WHERE ICONFIGURACION = @i", ("@i", id)));
            // A GET to Delete must fail and leave the row, and only the POST removes it.
            Assert.NotEqual(HttpStatusCode.OK, (await client.GetAsync("/Parameter/Delete?Id=" + id)).StatusCode);
            Assert.NotNull(await SiteFactory.ScalarAsync("SELECT 1 FROM CONFIGURACIONGENERAL WHERE ICONFIGURACION = @i", ("@i", id)));
            Assert.True((await Json(Post(client, "/Parameter/Delete", new Dictionary<string, string> { { "Id", id.ToString() } }))).GetProperty("success").GetBoolean());
            Assert.Null(await SiteFactory.ScalarAsync("SELECT 1 FROM CONFIGURACIONGENERAL WHERE ICONFIGURACION = @i", ("@i", id)));

            var rate = await Json(client.GetAsync("/Parameter/GetDollarRate"));
            // The rate must equal the newest TASADOLAR row. Ties on DFECHA are broken by the
            // higher ITASADOLAR.
            Assert.Equal(await SiteFactory.ScalarAsync("SELECT NTASA FROM TASADOLAR ORDER BY DFECHA DESC, ITASADOLAR DESC LIMIT 1"), rate.GetProperty("rate").GetDecimal());
        }

        [Fact]
        public async Task Services_GiveSettingsRatesStatesAndCities()
        {
            var client = await _site.SignInAsync();
            long pharmacy = await AddPharmacy(client, PharmacyForm(SiteFactory.Unique("farm")));

            string setting = SiteFactory.Unique("SET");
            await SiteFactory.ScalarAsync("INSERT INTO CONFIGURACIONGENERAL (VNOMBRE, VVALOR) VALUES (@n, 'valor')", ("@n", setting));
            Assert.Equal("valor", (await _site.WithService<IParameters, Parameter>(p => p.GetByName(setting))).Value);
            // Two rates are added to the same pharmacy, and only the first result is checked.
            Assert.True((await _site.WithService<IParameters, MessageResult>(p => p.AddRatePharmacy(pharmacy, 40.5m, "primera"))).Success);
            await _site.WithService<IParameters, MessageResult>(p => p.AddRatePharmacy(pharmacy, 41.25m, "segunda"));
            var rate = await _site.WithService<IParameters, RatePharmacy>(p => p.GetRateByPharmacy(pharmacy));
            // GetRateByPharmacy must return the later rate, 41.25 "segunda", as active.
            Assert.Equal((41.25m, "segunda", true), (rate.Value, rate.Description, rate.Active));

            var url = await _site.WithService<IParametro, Parametro>(p => p.GetParameter("OBVARIA_ODOO_URL"));
            // The URL parameter comes back with its value and its module name.
            Assert.Equal(("http://127.0.0.1:5101", "SINCRONIZACION_ODOO"), (url.Valor, url.Modulo));
            Assert.Equal("ZULIA", (await _site.WithService<IState, State>(s => s.ObtenerEstadoPorId(4))).Name);
            var cities = await _site.WithService<ICity, List<City>>(c => c.ObtenerCiudades(2));
            // Cities of state 2 must be exactly these three, in this order, and each must carry
            // state id 2.
            Assert.Equal(new[] { "GUARENAS", "LOS TEQUES", "PETARE" }, cities.Select(x => x.Name));
            Assert.All(cities, x => Assert.Equal(2, x.State.Id));
        }
    }
}
