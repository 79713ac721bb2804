/*
 * Checks the application's starting state through the shared fixture. The admin account known to
 * AppFactory logs in and is redirected to the due contracts page, and a wrong password is refused.
 * A contract and a bill written straight into the database are expected to appear in the print
 * page, the contract list and the home page's figures. The pages are read as HTML strings and
 * matched against exact formatted fragments.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using CamDo.Models;
using Xunit;

namespace CamDo.Tests
{
    public class StartTests : IClassFixture<AppFactory>
    {
        private readonly AppFactory app;
        public StartTests(AppFactory app) => this.app = app;

        [Fact]
        public async Task SeededAdminLogsInAndGoesToDueContracts()
        {
            var response = await AppFactory.Login(app.NewClient(), AppFactory.Admin, AppFactory.AdminPassword);
            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
            Assert.Equal("/Contract/HopDongDenHan", response.Headers.Location.OriginalString);
        }

        [Fact]
        public async Task WrongPasswordIsRefused()
        {
            var response = await AppFactory.Login(app.NewClient(), AppFactory.Admin, "wrong");
            Assert.Contains("Invalid login attempt.", await response.Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task PrintShowsTheContractAndTheListsShowBalanceOpenContractsAndTheOwedTotal()
        {
            // The customer is nested in the contract, so one SaveChanges inserts both and fills
            // contract.id for the print URL below.
            var contract = new Contract
            {
                money = 2500000, percent = 3, numberDay = 7, created_at = DateTime.Now,
                deviceName = "Honda Wave", deviceDetail = "59X1-12345", morePhone = "0911111111",
                customer = new Customer { CMND = "079111", fullName = "Trần Văn In", phoneNumber = "0900000001", address = "Q.1" }
            };
            app.WithDb(db =>
            {
                db.Contract.Add(contract);
                // The balance asserted on the home page equals this bill's amount, 7,000,000.
                db.Bill.Add(new Bill { type = "NhapVon", money = 7000000, created_at = DateTime.Now });
                return db.SaveChanges();
            });
            var client = await app.LoggedIn();

            var print = await AppFactory.Page(client, "/Contract/Print/" + contract.id);
            Assert.Contains("Trần Văn In", print);
            Assert.Contains("Honda Wave", print);
            // Amounts are expected with comma thousands separators.
            Assert.Contains("2,500,000", print);
            // The owed total adds one day of the 3 %/month fee, as the contract's row does.
            Assert.Contains("<dd class=\"col-sm-8\">2,502,500</dd>", await AppFactory.Page(client, "/Contract/Index"));

            var home = await AppFactory.Page(client, "/Home/Index");
            Assert.Contains("Số dư hiện tại: <b>7,000,000 VNĐ</b>", home);
            // The literal newline and four spaces must match the page's markup exactly. The count
            // is 1 because this is the only contract this class's tests add.
            Assert.Contains("<dt>Tổng HĐ chưa thanh lý</dt>\n    <dd>1</dd>", home);
        }
    }
}
