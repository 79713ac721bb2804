/*
 * Starts the real web app in memory for a test class, pointed at a SQLite file of its own. It
 * gives tests helpers to sign in, to post forms with a valid antiforgery token, to read pages as
 * plain text and to reach the database directly. xUnit shares one factory across a class, so every
 * test in that class sees the rows that earlier tests left.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using CamDo.Data;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace CamDo.Tests
{
    /// <summary>
    /// The real Program and Startup over a temporary SQLite file, one per test class.
    /// </summary>
    public class AppFactory : WebApplicationFactory<Program>
    {
        public const string Admin = "admin@shop.example";
        public const string AdminPassword = "<admin-password>";
        /// <summary>
        /// A fresh GUID per factory keeps classes that run in parallel from sharing one database
        /// file.
        /// </summary>
        private readonly string dbFile = Path.Combine(Path.GetTempPath(), "camdo-test-" + Guid.NewGuid() + ".db");
        /// <summary>
        /// Entries must be in place before the host is first built, which is when ConfigureWebHost
        /// reads them.
        /// </summary>
        public Dictionary<string, string> Settings { get; } = new Dictionary<string, string>();

        protected override void ConfigureWebHost(IWebHostBuilder builder)
        {
            // Settings is added as a later configuration source, so this connection string takes
            // precedence over earlier ones.
            Settings["ConnectionStrings:DefaultConnection"] = "Data Source=" + dbFile;
            builder.ConfigureAppConfiguration(c => c.AddInMemoryCollection(Settings));
        }

        public T WithDb<T>(Func<ApplicationDbContext, T> work)
        {
            // Each call gets a new scope and a fresh context, which is disposed on return. work
            // must therefore fully read its result, for example with Single, Find or ToList,
            // before it returns.
            using var scope = Services.CreateScope();
            return work(scope.ServiceProvider.GetRequiredService<ApplicationDbContext>());
        }

        /// <summary>
        /// Redirects are not followed, so tests can assert on 302 responses and their Location
        /// headers.
        /// </summary>
        public HttpClient NewClient() =>
            CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });

        public async Task<HttpClient> LoggedIn(string user = Admin, string password = AdminPassword)
        {
            // The client keeps its own cookies, so the sign-in lasts for that client's later
            // requests.
            var client = NewClient();
            Assert.Equal(HttpStatusCode.Redirect, (await Login(client, user, password)).StatusCode);
            return client;
        }

        public static Task<HttpResponseMessage> Login(HttpClient client, string user, string password) =>
            Post(client, "/Identity/Account/Login", "/Identity/Account/Login", ("Input.Email", user), ("Input.Password", password));

        /// <summary>Reads the page at formUrl for its antiforgery token, then posts the fields to url.</summary>
        public static async Task<HttpResponseMessage> Post(HttpClient client, string formUrl, string url, params (string, string)[] fields)
        {
            var form = await client.GetStringAsync(formUrl);
            // The token is tied to the client's cookie, not to one form. A token read from any
            // page therefore serves any post, which is why tests read it from list pages before
            // posting Delete or ThanhLy.
            var token = Regex.Match(form, "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
            var values = new List<KeyValuePair<string, string>> { new("__RequestVerificationToken", token) };
            foreach (var (name, value) in fields)
            {
                values.Add(new(name, value));
            }
            return await client.PostAsync(url, new FormUrlEncodedContent(values));
        }

        /// <summary>The page as text, with Razor's HTML encoding undone.</summary>
        public static async Task<string> Page(HttpClient client, string url) =>
            WebUtility.HtmlDecode(await client.GetStringAsync(url));

        /// <summary>The inside of the page's table row that holds the text.</summary>
        public static string Row(string page, string text) =>
            Regex.Match(page, "<tr[^>]*>((?:(?!</tr>).)*" + text + "(?:(?!</tr>).)*)</tr>", RegexOptions.Singleline).Groups[1].Value;

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            File.Delete(dbFile);
        }
    }
}
