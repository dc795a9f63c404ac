/*
 * Drives the security features end to end through the real site and its database: local password
 * change, mailed password recovery, menu administration, groups, users and the password migration.
 * Tests reach the app three ways through the shared SiteFactory. They use HTTP clients that post
 * antiforgery-protected forms, services resolved in their own scope for one call, and raw SQL
 * scalars that read what was actually stored. Each test creates its own users, menus or groups
 * under unique names, so tests share one database without clashing. Sign-in success is judged by
 * the redirect status, because the clients never follow redirects.
 */
using Obvaria.Core.FrameWork.Migrations;
using Obvaria.Core.FrameWork.Models.Security;
using Obvaria.Core.FrameWork.Services.Security;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using WebSiteObvaria;
using Xunit;
using Group = Obvaria.Core.FrameWork.Models.Security.Group;

namespace Obvaria.Tests
{
    [Collection("site")]
    public class SecurityTests
    {
        /// <summary>
        /// Group id that every user created here is put in, including the updates that must keep
        /// it.
        /// </summary>
        private const int GrupoServicio = 5;
        private readonly SiteFactory _site;

        public SecurityTests(SiteFactory site)
        {
            _site = site;
        }

        /// <summary>
        /// Registers a fresh user through the registration service in its own scope, with one
        /// unique value serving as login, name and the local part of the email. The null second
        /// argument is passed as is.
        /// </summary>
        private Task<User> NewUserAsync(string password)
        {
            string login = SiteFactory.Unique("sec");
            return _site.WithService<IUserRegistration, User>(users => users.RegisterUserAsync(new UserRegistrationRequestDto { Login = login, Name = login, Email = login + "@obvaria.local", Password = password, GroupId = GrupoServicio }, null));
        }

        /// <summary>
        /// Reads the raw password column straight from the database, so tests can tell a bcrypt
        /// hash from plain text and check that a hash is left unchanged.
        /// </summary>
        private static async Task<string> StoredPasswordAsync(int userId)
        {
            return (string)await SiteFactory.ScalarAsync("SELECT VPASSWORD FROM USUARIO WHERE IUSUARIO = @id", ("@id", userId));
        }

        /// <summary>
        /// Tries the login on a new anonymous client, so no earlier session cookie can affect it. A
        /// redirect counts as success and any other status as failure.
        /// </summary>
        private async Task<bool> CanSignInAsync(string login, string password)
        {
            var response = await SiteFactory.PostFormAsync(_site.CreateAnonymousClient(), "/Login/Index", "/Login/Index", new Dictionary<string, string> { { "UserName", login }, { "Password", password } });
            return response.StatusCode == HttpStatusCode.Redirect;
        }

        /// <summary>
        /// Posts without an antiforgery token, fails the test unless the status is 200, and returns
        /// the parsed JSON root; the menu endpoints are called this way.
        /// </summary>
        private static async Task<JsonElement> PostJsonAsync(HttpClient client, string url, Dictionary<string, string> fields)
        {
            var response = await client.PostAsync(url, new FormUrlEncodedContent(fields));
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
        }

        /// <summary>
        /// Level is 1 for a top entry (parent 0) and 2 otherwise. Every entry gets the same action
        /// and order 0, so sibling order is left to the server.
        /// </summary>
        private static Dictionary<string, string> MenuFields(int parent, string name, bool isParent = false)
        {
            return new Dictionary<string, string> { { "ParentMenuId", parent.ToString() }, { "Level", parent == 0 ? "1" : "2" }, { "Name", name }, { "Action", "/Menu/GetAll" }, { "PictureHtml", "" }, { "Order", "0" }, { "IsParent", isParent ? "true" : "false" } };
        }

        /// <summary>
        /// Walks up from the test binaries to the folder holding the solution file and returns its
        /// stubs/mail folder, where sent mails are read as files. If no ancestor holds the file,
        /// dir becomes null and the loop throws.
        /// </summary>
        private static string MailFolder()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "Obvaria.sln")))
            {
                dir = dir.Parent;
            }
            return Path.Combine(dir.FullName, "stubs", "mail");
        }

        [Fact]
        public async Task ChangePasswordLocal_StoresABcryptHash_NextSignInTakesTheNewPasswordOnly()
        {
            User user = await NewUserAsync("Vieja2026*");
            var client = await _site.SignInAsync(user.Login, "Vieja2026*");

            // The form is read from /Home/Index because that page, loaded by the signed-in client,
            // supplies the antiforgery token.
            var response = await SiteFactory.PostFormAsync(client, "/Home/Index", "/Login/ChangePasswordLocal", new Dictionary<string, string> { { "password", "Nueva2026*" } });

            Assert.Equal("true", await response.Content.ReadAsStringAsync());
            // The stored value must verify as bcrypt against the new password, which proves more
            // than a value that merely differs from the old one.
            Assert.True(BCrypt.Net.BCrypt.Verify("Nueva2026*", await StoredPasswordAsync(user.UserId)));
            Assert.True(await CanSignInAsync(user.Login, "Nueva2026*"));
            Assert.False(await CanSignInAsync(user.Login, "Vieja2026*"));
        }

        [Fact]
        public async Task SendPassword_MailsALinkWhoseFormSetsTheNewPasswordAndUsesTheToken()
        {
            User user = await NewUserAsync("Olvidada2026*");
            var client = _site.CreateAnonymousClient();

            var unknown = await SiteFactory.PostFormAsync(client, "/Login/Index", "/Login/SendPassword", new Dictionary<string, string> { { "email", SiteFactory.Unique("nadie") + "@obvaria.local" } });
            Assert.Equal("false", await unknown.Content.ReadAsStringAsync());
            // Counts the tokens before the blank request, so that comparing the count afterwards
            // shows a whitespace email creates no recovery row.
            long tokens = Convert.ToInt64(await SiteFactory.ScalarAsync("SELECT COUNT(*) FROM SECURITY.RECOVERPASSWORD"));
            var blank = await SiteFactory.PostFormAsync(client, "/Login/Index", "/Login/SendPassword", new Dictionary<string, string> { { "email", "  " } });
            Assert.Equal("false", await blank.Content.ReadAsStringAsync());
            Assert.Equal(tokens, Convert.ToInt64(await SiteFactory.ScalarAsync("SELECT COUNT(*) FROM SECURITY.RECOVERPASSWORD")));
            var sent = await SiteFactory.PostFormAsync(client, "/Login/Index", "/Login/SendPassword", new Dictionary<string, string> { { "email", user.Email } });
            Assert.Equal("true", await sent.Content.ReadAsStringAsync());

            // Exactly one mail file must be addressed to this user; Single throws if the folder
            // holds none or several.
            string mail = Directory.GetFiles(MailFolder()).Select(File.ReadAllText).Single(x => x.Contains("To: " + user.Email));
            // Only the path and query of the mailed link are kept, so the in-memory client can
            // request it. The id must be a 36-character lowercase-hex guid.
            string link = new Uri(Regex.Match(mail, @"http\S+/Login/ChangePassword\?id=[0-9a-f-]{36}").Value).PathAndQuery;
            string form = await client.GetStringAsync(link);
            // Hidden id of the recovery row, needed both to post the form and to check afterwards
            // that the row was deactivated.
            string recoverPasswordId = Regex.Match(form, "name=\"RecoverPasswordId\" value=\"(\\d+)\"").Groups[1].Value;
            Assert.Contains("name=\"UserId\" value=\"" + user.UserId + "\"", form);

            // The token is everything after id=; the form must echo it back as its Guid field.
            string guid = link.Substring(link.IndexOf("id=") + 3);
            Assert.Contains("name=\"Guid\" value=\"" + guid + "\"", form);

            // Without the link's token, or with it for another user, nothing changes.
            var fields = new Dictionary<string, string> { { "UserId", user.UserId.ToString() }, { "RecoverPasswordId", recoverPasswordId }, { "Password", "Ajena2026*" } };
            // The outcome is read from the redirect Location and not from the status, so each
            // attempt checks success=False there.
            var forged = await SiteFactory.PostFormAsync(client, link, "/Login/ChangePassword", fields);
            Assert.Contains("success=False", forged.Headers.Location.OriginalString);
            User other = await NewUserAsync("Otra2026*");
            fields["Guid"] = guid;
            fields["UserId"] = other.UserId.ToString();
            Assert.Contains("success=False", (await SiteFactory.PostFormAsync(client, link, "/Login/ChangePassword", fields)).Headers.Location.OriginalString);
            Assert.True(await CanSignInAsync(user.Login, "Olvidada2026*"));
            Assert.True(await CanSignInAsync(other.Login, "Otra2026*"));

            var changed = await SiteFactory.PostFormAsync(client, link, "/Login/ChangePassword", new Dictionary<string, string> { { "UserId", user.UserId.ToString() }, { "RecoverPasswordId", recoverPasswordId }, { "Guid", guid }, { "Password", "Recuperada2026*" } });

            Assert.Contains("success=True", changed.Headers.Location.OriginalString);
            Assert.Contains("Clave cambiada", await client.GetStringAsync(changed.Headers.Location.OriginalString));
            Assert.True(await CanSignInAsync(user.Login, "Recuperada2026*"));
            // After use the row is kept with Active set to 0, the same state the next test builds
            // to get an inactive link.
            Assert.Equal(0, Convert.ToInt32(await SiteFactory.ScalarAsync("SELECT Active FROM SECURITY.RECOVERPASSWORD WHERE RecoverPasswordId = @id", ("@id", recoverPasswordId))));
        }

        [Fact]
        public async Task ChangePassword_UnknownUsedOrExpiredLink_ShowsItsMessage()
        {
            User user = await NewUserAsync("Enlace2026*");
            string used = Guid.NewGuid().ToString();
            string expired = Guid.NewGuid().ToString();
            // Seeds two tokens through the service. One is valid for a day and then deactivated by
            // an Update that sets only its id; the other expired a minute ago.
            await _site.WithService<IRecoverPassword, bool>(async tokens =>
            {
                int id = await tokens.Add(new RecoverPassword { Guid = used, User = user, ExpirationDate = DateTime.Now.AddDays(1) });
                await tokens.Add(new RecoverPassword { Guid = expired, User = user, ExpirationDate = DateTime.Now.AddMinutes(-1) });
                return await tokens.Update(new RecoverPassword { RecoverPasswordId = id });
            });
            var client = _site.CreateAnonymousClient();

            // Each case, a guid that was never stored, the used one and the expired one, must
            // redirect to a page showing its own message and no password field.
            foreach (var (guid, message) in new[] { (Guid.NewGuid().ToString(), "Enlace invalido"), (used, "Enlace inactivo"), (expired, "Enlace expirado") })
            {
                var response = await client.GetAsync("/Login/ChangePassword?id=" + guid);
                Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
                string page = await client.GetStringAsync(response.Headers.Location.OriginalString);
                Assert.Contains(message, page);
                Assert.DoesNotContain("name=\"Password\"", page);
            }
        }

        [Fact]
        public async Task MenuAdmin_AddUpdateDelete_ShowInTheSideMenu()
        {
            var client = await _site.SignInAsync();
            Assert.Contains("menu-tree", await client.GetStringAsync("/Menu/Index"));
            string name = SiteFactory.Unique("Menu");

            // Adds an entry under menu 100 and reads back the id the server assigned.
            int menuId = (await PostJsonAsync(client, "/Menu/Add", MenuFields(100, name))).GetProperty("menuId").GetInt32();
            Assert.Contains(name, await client.GetStringAsync("/Home/Index"));
            // The tree JSON must list the entry with its id and parent both quoted as strings.
            Assert.Contains("\"id\":\"" + menuId + "\",\"text\":\"" + name + "\",\"parent\":\"100\"", await client.GetStringAsync("/Menu/GetAllTree"));

            var fields = MenuFields(100, name + "x");
            fields["MenuId"] = menuId.ToString();
            Assert.Equal(name + "x", (await PostJsonAsync(client, "/Menu/Update", fields)).GetProperty("name").GetString());
            Assert.Contains(name + "x", await client.GetStringAsync("/Home/Index"));
            Assert.Contains(name + "x", await client.GetStringAsync("/Menu/GetById?menuId=" + menuId));

            // A GET to Delete must not succeed and must leave the entry in place; only the POST
            // deletes it and returns true.
            Assert.NotEqual(HttpStatusCode.OK, (await client.GetAsync("/Menu/Delete?menuId=" + menuId)).StatusCode);
            Assert.Contains(name + "x", await client.GetStringAsync("/Home/Index"));
            Assert.True((await PostJsonAsync(client, "/Menu/Delete", new Dictionary<string, string> { { "menuId", menuId.ToString() } })).GetBoolean());
            // The check uses the name without its x suffix, so it also catches the renamed entry,
            // which starts with the same text.
            Assert.DoesNotContain(name, await client.GetStringAsync("/Home/Index"));
            Assert.DoesNotContain(name, await client.GetStringAsync("/Menu/GetAll"));
        }

        [Fact]
        public async Task MenuAdmin_UpDownSwapSiblingsButNotPastTheEnds_DeleteTakesTheChildren()
        {
            var client = await _site.SignInAsync();
            // Builds a top-level parent with two children. order() reads the child ids as a comma
            // list sorted by IORDEN, for example "41,42".
            int parent = (await PostJsonAsync(client, "/Menu/Add", MenuFields(0, SiteFactory.Unique("Carpeta"), true))).GetProperty("menuId").GetInt32();
            int first = (await PostJsonAsync(client, "/Menu/Add", MenuFields(parent, SiteFactory.Unique("A")))).GetProperty("menuId").GetInt32();
            int second = (await PostJsonAsync(client, "/Menu/Add", MenuFields(parent, SiteFactory.Unique("B")))).GetProperty("menuId").GetInt32();
            Func<Task<string>> order = async () => (string)await SiteFactory.ScalarAsync("SELECT GROUP_CONCAT(IMENU ORDER BY IORDEN) FROM MENU WHERE IMENUPADRE = @p", ("@p", parent));
            var menuId = new Func<int, Dictionary<string, string>>(id => new Dictionary<string, string> { { "menuId", id.ToString() } });

            // Moving the first child up and the last one down are no-ops at the ends, so the order
            // stays first,second.
            await PostJsonAsync(client, "/Menu/UpLevel", menuId(first));
            await PostJsonAsync(client, "/Menu/DownLevel", menuId(second));
            Assert.Equal(first + "," + second, await order());
            await PostJsonAsync(client, "/Menu/UpLevel", menuId(second));
            Assert.Equal(second + "," + first, await order());
            await PostJsonAsync(client, "/Menu/DownLevel", menuId(second));
            Assert.Equal(first + "," + second, await order());

            // Deleting the parent must remove both children too. MySQL returns COUNT(*) as a long,
            // hence 0L.
            await PostJsonAsync(client, "/Menu/Delete", menuId(parent));
            Assert.Equal(0L, await SiteFactory.ScalarAsync("SELECT COUNT(*) FROM MENU WHERE IMENU IN (@a, @b, @c)", ("@a", parent), ("@b", first), ("@c", second)));
        }

        [Fact]
        public async Task Groups_AddGetModifyDelete_KeepTheirMenuRights()
        {
            string name = SiteFactory.Unique("GRUPO");
            // The menu selection is a comma list of ids. The test expects 0 to be dropped and 100
            // to be stored beside 101.
            Group added = await _site.WithService<IGroup, Group>(groups => groups.Agregar(new Group { Name = name, MenuSelecteds = "0,101" }));
            Func<Task<string>> rights = async () => (string)await SiteFactory.ScalarAsync("SELECT GROUP_CONCAT(IMENU ORDER BY IMENU) FROM GRUPOMENU WHERE IGRUPO = @g", ("@g", added.GroupId));

            Assert.Equal(name, added.Name);
            Assert.Equal("100,101", await rights());
            // The returned group carries its menu tree, with selected flags that match the stored
            // rights.
            Assert.True(added.Menu.Single(x => x.Id == "101").State.Selected);
            Assert.False(added.Menu.Single(x => x.Id == "1").State.Selected);
            Assert.Equal(added.GroupId, (await _site.WithService<IGroup, Group>(groups => groups.GetByName(name))).GroupId);

            // Modify replaces the rights entirely, so only 1 remains afterwards.
            Group modified = await _site.WithService<IGroup, Group>(groups => groups.Modificar(new Group { GroupId = added.GroupId, Name = name + "X", IsPharmacy = true, MenuSelecteds = "1" }));
            Assert.Equal(name + "X", modified.Name);
            Assert.True(modified.IsPharmacy);
            Assert.Equal("1", await rights());
            Assert.Contains(await _site.WithService<IGroup, List<Group>>(groups => groups.GetAll()), x => x.Name == name + "X");

            Assert.True(await _site.WithService<IGroup, bool>(groups => groups.Eliminar(added.GroupId)));
            // After deletion GetById throws a plain Exception; ThrowsAsync requires that exact
            // type and does not accept a subclass.
            await Assert.ThrowsAsync<Exception>(() => _site.WithService<IGroup, Group>(groups => groups.GetById(added.GroupId)));
        }

        [Fact]
        public async Task Users_RegisterUpdateDelete_UpdateKeepsThePasswordAndRefusesATakenEmail()
        {
            User user = await NewUserAsync("Usuario2026*");
            // The hash is kept from before the update, to prove that an update without a password
            // leaves it as is.
            string hash = await StoredPasswordAsync(user.UserId);
            Assert.Equal(user.UserId, (await _site.WithService<IUser, User>(users => users.GetByEmail(user.Email))).UserId);
            Assert.Contains(await _site.WithService<IUser, List<User>>(users => users.GetAll()), x => x.Login == user.Login);

            // Registering a different login with an email that is already taken throws
            // InvalidOperationException.
            await Assert.ThrowsAsync<InvalidOperationException>(() => _site.WithService<IUserRegistration, User>(users => users.RegisterUserAsync(new UserRegistrationRequestDto { Login = SiteFactory.Unique("sec"), Email = user.Email, Password = "x", GroupId = GrupoServicio }, null)));
            User other = await NewUserAsync("Otro2026*");
            // Moving another user onto the same email through an update is refused the same way.
            await Assert.ThrowsAsync<InvalidOperationException>(() => _site.WithService<IUserRegistration, User>(users => users.UpdateUserAsync(new UserUpdateRequestDto { UserId = other.UserId, Login = other.Login, Email = user.Email, GroupId = GrupoServicio, Active = true })));

            // No password is given, so the stored hash must stay the same and still sign in.
            User updated = await _site.WithService<IUserRegistration, User>(users => users.UpdateUserAsync(new UserUpdateRequestDto { UserId = user.UserId, Login = user.Login, Name = "Nombre nuevo", Email = user.Email, GroupId = GrupoServicio, Active = true }));
            Assert.Equal("Nombre nuevo", updated.Name);
            Assert.Equal(hash, await StoredPasswordAsync(user.UserId));
            Assert.True(await CanSignInAsync(user.Login, "Usuario2026*"));

            Assert.True(await _site.WithService<IUser, bool>(users => users.Delete(user.UserId)));
            // After Delete, the lookup by login returns null instead of throwing, unlike the group
            // lookup by id.
            Assert.Null(await _site.WithService<IUser, User>(users => users.GetByLogin(user.Login)));
        }

        [Fact]
        public async Task MigratePasswords_RehashesAPlainPassword_WithoutStartingTheSite()
        {
            string login = SiteFactory.Unique("plano");
            // Adds the user through the plain IUser service, which stores the password as given,
            // as the next assertion confirms.
            User user = await _site.WithService<IUser, User>(users => users.Add(new User { Login = login, Name = login, Email = login + "@obvaria.local", Password = "Plano2026*", Group = new Group { GroupId = GrupoServicio }, Active = true }, null));
            Assert.Equal("Plano2026*", await StoredPasswordAsync(user.UserId));

            // Runs the program's entry point with the migration switch. The test expects it to
            // return after migrating rather than keep hosting the site.
            await Program.Main(new[] { "--migrate-passwords" });

            string stored = await StoredPasswordAsync(user.UserId);
            // A bcrypt hash begins with $2 and is 60 characters long.
            Assert.True(stored.StartsWith("$2") && stored.Length == 60);
            Assert.True(BCrypt.Net.BCrypt.Verify("Plano2026*", stored));
            Assert.True(await CanSignInAsync(login, "Plano2026*"));
        }

        [Fact]
        public async Task MigratePasswords_LeavesABcryptHashAlone()
        {
            User user = await NewUserAsync("Hash2026*");
            string hash = await StoredPasswordAsync(user.UserId);

            // Batch size 1 makes the tool take the users one row at a time. An existing hash must
            // come back unchanged.
            await new PasswordMigrationTool(SiteFactory.ConnectionString, batchSize: 1).ExecuteMigrationAsync();

            Assert.Equal(hash, await StoredPasswordAsync(user.UserId));
        }
    }
}
