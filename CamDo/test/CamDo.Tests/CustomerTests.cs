/*
 * Drives the customer pages through an HTTP client from the shared AppFactory fixture, then checks
 * the outcome either in the rendered HTML or straight in the database through WithDb. Each test
 * uses its own CMND value, so the tests can share one fixture's database without seeing each
 * other's rows. The delete test skips HTTP and resolves ICustomer from a fresh service scope. The
 * last test creates a user with no role assignment and expects a redirect to the access-denied
 * page.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using CamDo.Class;
using CamDo.Models;
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace CamDo.Tests
{
    public class CustomerTests : IClassFixture<AppFactory>
    {
        private readonly AppFactory app;
        public CustomerTests(AppFactory app) => this.app = app;

        /// <summary>
        /// Only CMND and name vary between calls. Callers never read the response, so every test
        /// checks the result through a page or the database instead.
        /// </summary>
        private static Task<HttpResponseMessage> Create(HttpClient client, string cmnd, string name) =>
            AppFactory.Post(client, "/Customer/Create", "/Customer/Create",
                ("CMND", cmnd), ("fullName", name), ("phoneNumber", "0903333333"), ("address", "Q.9"));

        [Fact]
        public async Task CreatedCustomerIsListedAndASecondWithTheSameCmndIsNotAdded()
        {
            var client = await app.LoggedIn();

            await Create(client, "111222", "Võ Văn E");
            // This reuses the CMND with another name. The assertions below expect it to add no
            // row, so CMND works as a uniqueness key on create.
            await Create(client, "111222", "Võ Văn F");

            var list = await AppFactory.Page(client, "/Customer/DanhSachKhachHang");
            Assert.Contains("<td>Võ Văn E</td>", list);
            Assert.DoesNotContain("Võ Văn F", list);
            // Counting in the database catches a duplicate row even if the list page showed only
            // the first name.
            Assert.Equal(1, app.WithDb(db => db.Customer.Count(x => x.CMND == "111222")));
        }

        [Fact]
        public async Task AdminEditChangesTheStoredName()
        {
            var client = await app.LoggedIn();
            await Create(client, "333444", "Tên Cũ");
            // The id is read back from the database because the create response is not parsed.
            // Single throws if the CMND matched no row or several.
            var id = app.WithDb(db => db.Customer.Single(x => x.CMND == "333444").id);

            await AppFactory.Post(client, "/Customer/Edit/" + id, "/Customer/Edit",
                ("id", id), ("CMND", "333444"), ("fullName", "Tên Sửa"), ("phoneNumber", "0903333333"), ("address", "Q.9"));

            Assert.Equal("Tên Sửa", app.WithDb(db => db.Customer.Single(x => x.id == id).fullName));
        }

        [Fact]
        public async Task DeleteRemovesTheCustomerNamedByAnUntrackedCopy()
        {
            var client = await app.LoggedIn();
            await Create(client, "555666", "Khách Xóa");
            var id = app.WithDb(db => db.Customer.Single(x => x.CMND == "555666").id);

            // A new scope gives ICustomer its own services, apart from WithDb. The Customer passed
            // is a fresh object with only id and CMND set, never loaded by any context. The test
            // expects Delete to remove the stored row from that alone.
            using (var scope = app.Services.CreateScope())
            {
                scope.ServiceProvider.GetRequiredService<ICustomer>().Delete(new Customer { id = id, CMND = "555666" });
            }

            Assert.False(app.WithDb(db => db.Customer.Any(x => x.id == id)));
        }

        [Fact]
        public async Task UserOutsideTheAdminRoleIsRefusedEdit()
        {
            using (var scope = app.Services.CreateScope())
            {
                var users = scope.ServiceProvider.GetRequiredService<UserManager<IdentityUser>>();
                // The user is confirmed and gets no role, so the login can succeed while the role
                // check still refuses.
                await users.CreateAsync(new IdentityUser { UserName = "staff@shop.example", Email = "staff@shop.example", EmailConfirmed = true }, "staff-pass");
            }
            var client = await app.LoggedIn("staff@shop.example", "staff-pass");

            // The id "any" need not exist, because the test expects the redirect whatever the id.
            var response = await client.GetAsync("/Customer/Edit/any");

            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
            Assert.StartsWith("/Identity/Account/AccessDenied", response.Headers.Location.PathAndQuery);
        }
    }
}
