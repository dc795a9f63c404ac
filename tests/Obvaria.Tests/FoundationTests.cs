/*
 * Drives the site end to end through the shared SiteFactory fixture. It covers signing in with the
 * right and the wrong password, redirects for anonymous and logged-out requests, and the error
 * page. It also checks the SqlData layer directly: it reads the seeded admin through the IUser
 * service and through a hand-made column map, and checks how the application name is written into
 * a connection string. ActiveApp.Name is static, so the test that sets it puts it back in a
 * finally block.
 */
using Obvaria.Core.DataProvider.Data;
using Obvaria.Core.FrameWork.Models.Security;
using Obvaria.Core.FrameWork.Services.Security;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Xunit;

namespace Obvaria.Tests
{
    /// <summary>
    /// The "site" collection makes xUnit give every test class in it the same SiteFactory instance
    /// and run those classes one after another. Database rows and static state therefore carry over
    /// between tests.
    /// </summary>
    [Collection("site")]
    public class FoundationTests
    {
        private readonly SiteFactory _site;

        /// <summary>
        /// xUnit supplies the collection's single SiteFactory through this constructor.
        /// </summary>
        public FoundationTests(SiteFactory site)
        {
            _site = site;
        }

        [Fact]
        public async Task SignIn_WithRightPassword_LandsOnHomeWithTheMenuFromTheDatabase()
        {
            var client = _site.CreateAnonymousClient();
            var response = await SiteFactory.PostFormAsync(client, "/Login/Index", "/Login/Index", new Dictionary<string, string> { { "UserName", SiteFactory.AdminLogin }, { "Password", SiteFactory.AdminPassword } });

            // A successful sign-in answers with a redirect to the root path rather than rendering
            // a page. The same client is reused, so the following GET is made as the signed-in
            // user.
            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
            Assert.Equal("/", response.Headers.Location.OriginalString);
            string home = await client.GetStringAsync("/Home/Index");
            // The home page must carry the menu link and the admin group's name, both read from
            // the database.
            Assert.Contains("/Menu/Index", home);
            Assert.Contains("Administrador", home);
        }

        [Fact]
        public async Task SignIn_WithWrongPassword_ShowsTheFormAgainWithItsMessage()
        {
            var client = _site.CreateAnonymousClient();
            var response = await SiteFactory.PostFormAsync(client, "/Login/Index", "/Login/Index", new Dictionary<string, string> { { "UserName", SiteFactory.AdminLogin }, { "Password", "wrong" } });

            // A failed sign-in is not redirected. The form comes back with status 200 and still
            // holds its Password field.
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            string page = await response.Content.ReadAsStringAsync();
            // Only the start of the error message is matched.
            Assert.Contains("Credenciales inv", page);
            Assert.Contains("name=\"Password\"", page);
        }

        [Fact]
        public async Task AnonymousRequest_AndRequestAfterLogout_GoToTheLoginPage()
        {
            // A protected page asked for without signing in is redirected. Only the path prefix is
            // compared, because a query string may follow it.
            var anonymous = await _site.CreateAnonymousClient().GetAsync("/Menu/Index");
            Assert.Equal(HttpStatusCode.Redirect, anonymous.StatusCode);
            Assert.StartsWith("/Login/Index", anonymous.Headers.Location.PathAndQuery);

            var client = await _site.SignInAsync();
            Assert.Equal(HttpStatusCode.OK, (await client.GetAsync("/Home/Index")).StatusCode);
            // Logout is reached with a plain GET. After it, the same client is sent back to the
            // login page like an anonymous one.
            await client.GetAsync("/Login/Logout");
            var afterLogout = await client.GetAsync("/Home/Index");
            Assert.Equal(HttpStatusCode.Redirect, afterLogout.StatusCode);
            Assert.StartsWith("/Login/Index", afterLogout.Headers.Location.PathAndQuery);
        }

        [Fact]
        public async Task HomeError_RendersForAnonymousVisitors()
        {
            // The error page must render with status 200 even when nobody is signed in.
            var response = await _site.CreateAnonymousClient().GetAsync("/Home/Error");

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        }

        [Fact]
        public async Task SqlData_FillsNestedPaths_LeavesDbNullAndLackingColumnsAtTheirDefault()
        {
            // GetByLogin must fill the nested Group object from the result columns. The admin has
            // no pharmacy, so that null column leaves IdPharmacy null.
            User admin = await _site.WithService<IUser, User>(users => users.GetByLogin(SiteFactory.AdminLogin));

            Assert.Equal("ADMINISTRADOR", admin.Group.Name);
            Assert.True(admin.Group.GroupId > 0);
            Assert.Null(admin.IdPharmacy);

            using (var data = new SqlData(SiteFactory.ConnectionString, "Microsoft.Data.SqlClient"))
            {
                data.Parametros.Add("@Login", SiteFactory.AdminLogin);
                // The map ties property names to result columns. UserId reads IUSUARIO, while Name
                // names a column the procedure does not return, so Name must stay at its default
                // of null instead of causing a failure.
                var esquema = new Dictionary<string, string> { { "UserId", "IUSUARIO" }, { "Name", "NO_SUCH_COLUMN" } };
                // Assert.Single requires exactly one row for the admin login, and that row's
                // UserId must match the one read through the service.
                var user = Assert.Single(data.EjecutarReader(new User(), "USP_SITE_OBTENERUSUARIO", data.Parametros, esquema).Valor);
                Assert.Equal(admin.UserId, user.UserId);
                Assert.Null(user.Name);
            }
        }

        [Fact]
        public void DataBase_TagsTheApplicationName_UnderTheAppKeyAlone()
        {
            // ActiveApp.Name is global. Clearing it in finally stops later tests from building
            // connection strings tagged "Web".
            ActiveApp.Name = "Web";
            try
            {
                using (var tagged = new SqlData("Server=apphost;Database=myapp;App=Old"))
                using (var untagged = new SqlData("Server=apphost;Database=myapp"))
                {
                    // An existing App value is replaced rather than duplicated, and a string with
                    // no App key gets one appended, so both results come out identical.
                    Assert.Equal("Server=apphost;Database=myapp;App=Web", tagged.ObtenerStringConnection());
                    Assert.Equal("Server=apphost;Database=myapp;App=Web", untagged.ObtenerStringConnection());
                }
            }
            finally
            {
                ActiveApp.Name = string.Empty;
            }
        }
    }
}
