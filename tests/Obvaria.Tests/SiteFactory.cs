/*
 * Hosts the web site in memory for the tests as one fixture, shared by every class in the "site"
 * collection. Tests get HTTP clients that never follow redirects, sign in, post forms carrying the
 * antiforgery token read from a page, call scoped services, and run raw SQL on the same MySQL
 * database the site uses.
 */
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MySqlConnector;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using WebSiteObvaria;
using Xunit;

namespace Obvaria.Tests
{
    /// <summary>
    /// The site's own Program and Startup on the real database; one instance for all tests.
    /// </summary>
    public class SiteFactory : WebApplicationFactory<Program>
    {
        public const string AdminLogin = "admin";
        public const string AdminPassword = "Obvaria2026*";
        /// <summary>
        /// ScalarAsync and the migration tool use this string directly, outside the site's
        /// configuration.
        /// </summary>
        public const string ConnectionString = "Server=127.0.0.1;Port=3306;Database=obvaria;User ID=obvaria;Password=obvaria";

        protected override void ConfigureWebHost(IWebHostBuilder builder)
        {
            // Points the content root at the web project, so views and static files load from
            // source.
            builder.UseSolutionRelativeContentRoot("src/WebSiteObvaria");
            // Every test client calls from one address; the per-address limit is for visitors, not for the suite.
            builder.ConfigureAppConfiguration((context, configuration) => configuration.AddInMemoryCollection(new Dictionary<string, string> { { "IpRateLimiting:GeneralRules:0:Limit", "100000" } }));
        }

        public HttpClient CreateAnonymousClient()
        {
            // Redirects are not followed, so callers can read the status and Location themselves.
            // The client keeps cookies, so it stays signed in after SignInAsync.
            return CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });
        }

        public async Task<HttpClient> SignInAsync(string login = AdminLogin, string password = AdminPassword)
        {
            var client = CreateAnonymousClient();
            var response = await PostFormAsync(client, "/Login/Index", "/Login/Index", new Dictionary<string, string> { { "UserName", login }, { "Password", password } });
            // A redirect is the only sign of a successful login; anything else fails the test
            // here.
            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
            return client;
        }

        /// <summary>
        /// Posts the fields with the antiforgery token that the page at formUrl carries.
        /// </summary>
        public static async Task<HttpResponseMessage> PostFormAsync(HttpClient client, string formUrl, string postUrl, Dictionary<string, string> fields)
        {
            string page = await client.GetStringAsync(formUrl);
            // The pattern relies on the attributes being rendered in the order name, type, value.
            var token = Regex.Match(page, "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"");
            Assert.True(token.Success, "no antiforgery token on " + formUrl);
            // The caller's dictionary is copied, not altered; Add throws if fields already has a
            // token key.
            var form = new Dictionary<string, string>(fields) { { "__RequestVerificationToken", token.Groups[1].Value } };
            return await client.PostAsync(postUrl, new FormUrlEncodedContent(form));
        }

        public async Task<TResult> WithService<TService, TResult>(Func<TService, Task<TResult>> call)
        {
            // Each call gets its own scope, and the services resolved from it are disposed once
            // the awaited call completes.
            using (var scope = Services.CreateScope())
            {
                return await call(scope.ServiceProvider.GetRequiredService<TService>());
            }
        }

        public static async Task<object> ScalarAsync(string sql, params (string, object)[] parameters)
        {
            using (var connection = new MySqlConnection(ConnectionString))
            {
                await connection.OpenAsync();
                using (var command = new MySqlCommand(sql, connection))
                {
                    foreach (var (name, value) in parameters)
                    {
                        command.Parameters.AddWithValue(name, value);
                    }
                    // Returns the first column of the first row, null when there are no rows, and
                    // DBNull for an SQL null.
                    return await command.ExecuteScalarAsync();
                }
            }
        }

        public static string Unique(string prefix)
        {
            // Takes ten hex characters of a new guid; Unique("sec") yields "sec" followed by those
            // ten.
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 10);
        }
    }

    /// <summary>
    /// Tests in the "site" collection share one SiteFactory and run one after another, not in
    /// parallel.
    /// </summary>
    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<SiteFactory>
    {
    }
}
