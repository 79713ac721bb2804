/*
 * Exercises the contract workflow over HTTP as the admin. It covers creating a contract with its
 * customer, editing, settling through ThanhLy and cancelling, as well as the Index, HopDongCu,
 * HopDongDenHan and NoXau lists and the CMND autocomplete. Each test checks the rendered pages and
 * also the Contract, Customer and Bill rows directly. Contracts use percent 3 and numberDay 7, and
 * MakeOld moves a start date back so that due and overdue cases arise without waiting.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace CamDo.Tests
{
    public class ContractTests : IClassFixture<AppFactory>
    {
        private readonly AppFactory app;
        public ContractTests(AppFactory app) => this.app = app;

        /// <summary>
        /// Posts the full create form, with money sent using thousands separators and created_at in
        /// the yyyy-MM-ddTHH:mm form.
        /// </summary>
        private static Task<HttpResponseMessage> PostCreate(HttpClient client, string device, string money = "1,000,000", string cmnd = "0790001") =>
            AppFactory.Post(client, "/Contract/Create", "/Contract/Create",
                ("customer.CMND", cmnd), ("customer.fullName", "Khách hàng"), ("customer.phoneNumber", "0901234567"),
                ("customer.address", "Q.1"), ("contract.morePhone", "0912345678"), ("contract.type", "ThueXe"),
                ("contract.created_at", DateTime.Now.ToString("yyyy-MM-ddTHH:mm")), ("contract.deviceName", device),
                ("contract.deviceDetail", "chi tiết"), ("contract.money", money), ("contract.percent", "3"),
                ("contract.numberDay", "7"), ("contract.paymentDate", "1"));

        private async Task<int> Create(HttpClient client, string device, string money = "1,000,000", string cmnd = "0790001")
        {
            // A redirect means the contract was stored; a rejected form comes back as 200, as the
            // empty-device test shows.
            Assert.Equal(HttpStatusCode.Redirect, (await PostCreate(client, device, money, cmnd)).StatusCode);
            // Device names are unique across the class, so Single finds exactly this contract.
            return app.WithDb(db => db.Contract.Single(x => x.deviceName == device).id);
        }

        private void MakeOld(int id, int daysAgo) => app.WithDb(db =>
        {
            db.Contract.Find(id).created_at = DateTime.Now.AddDays(-daysAgo);
            return db.SaveChanges();
        });

        [Fact]
        public async Task CreatedContractIsListedWithItsPayoutVoucher()
        {
            var client = await app.LoggedIn();
            var id = await Create(client, "Máy ảnh Canon");

            var index = await AppFactory.Page(client, "/Contract/Index");
            Assert.Contains("Máy ảnh Canon", index);
            // One day of a 3 %/month fee on 1,000,000 is 1,000.
            Assert.Contains("<td>1,001,000</td>", index);
            var voucher = app.WithDb(db => db.Bill.Single(x => x.id_contract == id));
            // Creating a contract books one PhieuChi voucher for the full amount lent.
            Assert.Equal(("PhieuChi", 1000000d), (voucher.type, voucher.money));
            Assert.Contains("Máy ảnh Canon", await AppFactory.Page(client, "/Contract/Details/" + id));
        }

        [Fact]
        public async Task AdminEditChangesMoneyOnIndexAndInTheVoucher()
        {
            var client = await app.LoggedIn();
            var id = await Create(client, "Laptop Dell");
            // The customer is found through its contract so that the edit can post back the same
            // id and the unchanged fields.
            var customer = app.WithDb(db => db.Customer.Single(x => x.contracts.Any(c => c.id == id)));

            var response = await AppFactory.Post(client, "/Contract/Edit/" + id, "/Contract/Edit",
                ("contract.id", id.ToString()), ("customer.id", customer.id), ("customer.CMND", customer.CMND),
                ("customer.fullName", "Tên Mới"), ("customer.phoneNumber", customer.phoneNumber), ("customer.address", customer.address),
                ("contract.morePhone", "0912345678"), ("contract.type", "ThueXe"), ("contract.created_at", DateTime.Now.ToString("yyyy-MM-ddTHH:mm")),
                ("contract.deviceName", "Laptop Dell"), ("contract.deviceDetail", "i5"), ("contract.money", "3,500,000"),
                ("contract.percent", "3"), ("contract.numberDay", "7"), ("contract.paymentDate", "1"));

            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
            var index = await AppFactory.Page(client, "/Contract/Index");
            Assert.Contains("<td>Tên Mới</td>", index);
            Assert.Contains("<td>3,500,000</td>", index);
            // The edit rewrites the contract's voucher as well as the contract.
            Assert.Equal(3500000d, app.WithDb(db => db.Bill.Single(x => x.id_contract == id).money));
        }

        [Fact]
        public async Task SettlingMovesTheContractToOldAndBooksPrincipalAndFee()
        {
            var client = await app.LoggedIn();
            var id = await Create(client, "Xe Vision");

            // The payment is the principal plus one day's fee, and themPhi adds 4,000 on top.
            await AppFactory.Post(client, "/Contract/ThanhLy/" + id, "/Contract/ThanhLy",
                ("contract.id", id.ToString()), ("tongTienThanhToan", "1,001,000"), ("themPhi", "4,000"));

            Assert.DoesNotContain("Xe Vision", await AppFactory.Page(client, "/Contract/Index"));
            Assert.Contains("Xe Vision", await AppFactory.Page(client, "/Contract/HopDongCu"));
            var receipts = app.WithDb(db => db.Bill.Where(x => x.id_contract == id && x.type == "PhieuThu").Select(x => x.money).ToList());
            // Expected receipts: 1,000,000 for the principal and 5,000 for the fee, which is
            // (1,001,000 − 1,000,000) + 4,000. Sorting keeps the check independent of insert
            // order.
            Assert.Equal(new[] { 1000000d, 5000d }, receipts.OrderByDescending(x => x));
        }

        [Fact]
        public async Task SettledContractBooksNoFeeAtThePrincipalAndCannotBeSettledEditedOrCancelledAgain()
        {
            var client = await app.LoggedIn();
            var id = await Create(client, "Máy khoan");
            (string, string)[] settle = { ("contract.id", id.ToString()), ("tongTienThanhToan", "1,000,000"), ("themPhi", "0") };

            // This settles at exactly the principal, with themPhi 0.
            await AppFactory.Post(client, "/Contract/ThanhLy/" + id, "/Contract/ThanhLy", settle);
            // A second settle and then a cancel are posted with a token from HopDongCu; neither
            // should change anything.
            await AppFactory.Post(client, "/Contract/HopDongCu", "/Contract/ThanhLy", settle);
            await AppFactory.Post(client, "/Contract/HopDongCu", "/Contract/Delete/" + id);

            // Only the principal receipt exists: no fee row is booked at 0, and the repeated
            // settle adds none.
            Assert.Equal(1, app.WithDb(db => db.Bill.Count(x => x.id_contract == id && x.type == "PhieuThu")));
            // deleted_at still at DateTime.MinValue shows that the cancel was refused.
            Assert.Equal(DateTime.MinValue, app.WithDb(db => db.Contract.Find(id).deleted_at));
            // For a settled contract, the Edit and ThanhLy pages redirect to the site root instead
            // of opening.
            Assert.Equal("/", (await client.GetAsync("/Contract/Edit/" + id)).Headers.Location.OriginalString);
            Assert.Equal("/", (await client.GetAsync("/Contract/ThanhLy/" + id)).Headers.Location.OriginalString);
        }

        [Fact]
        public async Task CancellingRemovesTheContractFromIndexAndALinkCancelsNothing()
        {
            var client = await app.LoggedIn();
            var id = await Create(client, "Đồng hồ Seiko");

            // A GET matches no Delete action, so the contract stays listed.
            await client.GetAsync("/Contract/Delete/" + id);
            Assert.Contains("Đồng hồ Seiko", await AppFactory.Page(client, "/Contract/Index"));
            await AppFactory.Post(client, "/Contract/Index", "/Contract/Delete/" + id);

            Assert.DoesNotContain("Đồng hồ Seiko", await AppFactory.Page(client, "/Contract/Index"));
        }

        [Fact]
        public async Task OldAndOverdueListsCountACancelledContractToItsCancellationAndASettledOneFromItsStart()
        {
            var client = await app.LoggedIn();
            var cancelled = await Create(client, "Máy giặt");
            var settled = await Create(client, "Bàn ủi", "2,000,000");
            // The contract to be cancelled starts 20 days back, and the one to be settled starts
            // 30 days back.
            MakeOld(cancelled, 20);
            MakeOld(settled, 30);

            await AppFactory.Post(client, "/Contract/Index", "/Contract/Delete/" + cancelled);
            await AppFactory.Post(client, "/Contract/ThanhLy/" + settled, "/Contract/ThanhLy",
                ("contract.id", settled.ToString()), ("tongTienThanhToan", "2,052,000"), ("themPhi", "0"));
            app.WithDb(db =>
            {
                // This places the settlement 5 days ago, and the lists must use that end instead
                // of today.
                db.Contract.Find(settled).end_at = DateTime.Now.AddDays(-5);
                return db.SaveChanges();
            });

            // For Bàn ủi at 2,000,000 the fee is 2,000 a day, so 26 days give 52,000 and a total
            // of 2,052,000, the same amount posted at settlement.
            var old = await AppFactory.Page(client, "/Contract/HopDongCu");
            // The cancelled contract, started 20 days back and cancelled today, shows 21 in its
            // row.
            Assert.Contains("<td>21</td>", AppFactory.Row(old, "Máy giặt"));
            // The fee runs over the 26 days from the start to the settlement: not to today, and
            // not only over the 19 past the due date.
            Assert.Contains("<td>2,052,000</td>", AppFactory.Row(old, "Bàn ủi"));
            var overdue = await AppFactory.Page(client, "/Contract/NoXau");
            // The cancelled contract is left off the overdue list even though it is 20 days old.
            Assert.DoesNotContain("Máy giặt", overdue);
            Assert.Contains("<td>2,052,000</td>", AppFactory.Row(overdue, "Bàn ủi"));
        }

        [Fact]
        public async Task DueListHoldsContractsDueByTheDateAndOverdueListThoseTenDaysLate()
        {
            var client = await app.LoggedIn();
            MakeOld(await Create(client, "Tivi Sony"), 20);
            await Create(client, "Tủ lạnh");

            // denNgay is sent as dd/MM/yyyy, 10 days back. Tivi Sony, started 20 days back with
            // numberDay 7, falls within that date, while the freshly made Tủ lạnh does not.
            var due = await AppFactory.Page(client, "/Contract/HopDongDenHan?denNgay=" + DateTime.Now.AddDays(-10).ToString("dd/MM/yyyy"));
            Assert.Contains("Tivi Sony", due);
            Assert.DoesNotContain("Tủ lạnh", due);
            // With no date given, the list runs to today.
            Assert.Contains("Tivi Sony", await AppFactory.Page(client, "/Contract/HopDongDenHan"));
            var overdue = await AppFactory.Page(client, "/Contract/NoXau");
            // Tivi Sony is more than ten days past its seven days, while Tủ lạnh is not.
            Assert.Contains("Tivi Sony", overdue);
            Assert.DoesNotContain("Tủ lạnh", overdue);
        }

        [Fact]
        public async Task CreateWithoutDeviceNameStoresNothingAndShowsTheFormAgain()
        {
            var client = await app.LoggedIn();

            // An empty device name must fail. The CMND is used by no other test, so the check
            // below can only find a row this test made.
            var response = await PostCreate(client, "", cmnd: "0799999");

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            // The form is shown again with the entered CMND still filled in.
            Assert.Contains("value=\"0799999\"", await response.Content.ReadAsStringAsync());
            Assert.False(app.WithDb(db => db.Customer.Any(x => x.CMND == "0799999")));
        }

        [Fact]
        public async Task AutoCompleteFindsTheCustomerByCmnd()
        {
            var client = await app.LoggedIn();
            await Create(client, "Loa JBL", cmnd: "0794242");

            // A five-character prefix of the CMND is enough to find the customer, and the JSON
            // returns the full CMND under value.
            var json = await client.GetStringAsync("/Customer/AutoComplete?Prefix=07942");

            Assert.Contains("\"value\":\"0794242\"", json);
        }
    }
}
