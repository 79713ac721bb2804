/*
 * Drives the bill ledger over HTTP as the admin and checks the running balance shown on
 * ChiTietHangNgay. All tests in the class share one database, so each one measures changes against
 * a balance it reads first, and finds its bills by a note no other test uses.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using CamDo.Models;
using Xunit;

namespace CamDo.Tests
{
    public class BillTests : IClassFixture<AppFactory>
    {
        private readonly AppFactory app;
        public BillTests(AppFactory app) => this.app = app;

        private async Task<int> Create(HttpClient client, string type, string money, string note)
        {
            await AppFactory.Post(client, "/Bill/Create", "/Bill/Create", ("type", type), ("money", money), ("note", note));
            // Single throws if two bills in the class share this note.
            return app.WithDb(db => db.Bill.Single(x => x.note == note).id);
        }

        private static async Task<double> Balance(HttpClient client)
        {
            var page = await AppFactory.Page(client, "/Bill/ChiTietHangNgay");
            // The number after the balance label uses commas as thousands separators, so
            // "9,700,000" parses to 9700000.
            return double.Parse(Regex.Match(page, "Số dư hiện tại: <b>([-0-9,]+) VNĐ").Groups[1].Value, NumberStyles.Number, CultureInfo.InvariantCulture);
        }

        [Fact]
        public async Task NhapVonRaisesTheBalanceAndPhieuChiLowersIt()
        {
            var client = await app.LoggedIn();
            var before = await Balance(client);

            await Create(client, "NhapVon", "10,000,000", "vốn đầu ngày");
            Assert.Equal(before + 10000000, await Balance(client));
            // The earlier NhapVon added 10,000,000; this PhieuChi of 300,000 leaves the balance
            // 9,700,000 above where it started.
            await Create(client, "PhieuChi", "300,000", "tiền điện");
            Assert.Equal(before + 9700000, await Balance(client));
            Assert.Contains("tiền điện", await AppFactory.Page(client, "/Bill/ChiTietHangNgay"));
        }

        [Fact]
        public async Task AdminEditChangesTheMoney()
        {
            var client = await app.LoggedIn();
            var id = await Create(client, "PhieuThu", "50,000", "thu lẻ");

            // The Edit form page supplies the token, and the post goes to the Edit route without
            // an id, with the id carried in the body.
            await AppFactory.Post(client, "/Bill/Edit/" + id, "/Bill/Edit", ("id", id.ToString()), ("money", "70,000"), ("note", "thu lẻ"));

            Assert.Equal(70000d, app.WithDb(db => db.Bill.Find(id).money));
        }

        [Fact]
        public async Task DeletedVoucherLeavesTheLedgerAndTheBalanceAndALinkDeletesNothing()
        {
            var client = await app.LoggedIn();
            var id = await Create(client, "XuatVon", "1,000,000", "rút vốn");
            var before = await Balance(client);

            // A GET matches no action because Delete accepts only POST, so the balance must stay
            // the same.
            await client.GetAsync("/Bill/Delete/" + id);
            Assert.Equal(before, await Balance(client));
            await AppFactory.Post(client, "/Bill/ChiTietHangNgay", "/Bill/Delete/" + id);

            // The XuatVon of 1,000,000 had lowered the balance; once it is deleted, it no longer
            // counts.
            Assert.Equal(before + 1000000, await Balance(client));
            Assert.DoesNotContain("rút vốn", await AppFactory.Page(client, "/Bill/ChiTietHangNgay"));
        }

        [Fact]
        public async Task ContractVoucherIsMarkedAndHasNoEdit()
        {
            app.WithDb(db =>
            {
                // The bill is written straight to the database because this class creates no
                // Contract row for id_contract 99.
                db.Bill.Add(new Bill { type = "PhieuChi", money = 800000, id_contract = 99, note = "chi hợp đồng 99", created_at = DateTime.Now });
                return db.SaveChanges();
            });
            var client = await app.LoggedIn();

            var row = AppFactory.Row(await AppFactory.Page(client, "/Bill/ChiTietHangNgay"), "chi hợp đồng 99");

            Assert.Contains("PhieuChi (hợp đồng)", row);
            Assert.DoesNotContain("/Bill/Edit/", row);
        }
    }
}
