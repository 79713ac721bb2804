/*
 * Records cash vouchers in the Bill table through the injected ApplicationDbContext, each being a
 * receipt, a payout, or capital in or out, stored by its enum name in the type field. Vouchers are
 * soft-deleted: deleted_at stays DateTime.MinValue while a voucher is live, and both list queries
 * keep only those rows. The contract helpers build a voucher with InitBill, attach the contract id
 * and save at once, so a caller that wants the voucher saved together with its contract must open
 * the transaction itself. Edits and deletes load a row by key, change fields and save immediately.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CamDo.Data;
using CamDo.Models;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc.Rendering;
namespace CamDo.Class
{
    /// <summary>
    /// Cash vouchers: the daily list, the voucher operations and the contract receipts and payouts.
    /// </summary>
    public interface IBill
    {
        public Bill Create(Bill bill);
        public void Edit(int id, string userName, double money, string note);
        public void EditWithContract(int id_contract, string userName, double money);
        public void Delete(int id);
        public Bill InitBill();
        public List<ModelChiTietHangNgay> ChiTietHangNgay();
        public Bill Detail(int id);
        public void CreatePhieuThuHopDong(string userName, double money, int id_contract, string note = "");
        public void CreatePhieuChiHopDong(string userName, double money, int id_contract, string note = "");
        public List<SelectListItem> getSelectListTypeBill();
    }

    public class clsBill : clsCommon, IBill
    {
        /// <summary>
        /// Maps each typeBillEnum name to its Vietnamese display label; GetBills indexes into it,
        /// so a voucher whose type has no entry here makes GetBills throw KeyNotFoundException.
        /// </summary>
        public Dictionary<string, string> typeBill;
        /// <summary>
        /// Same name-to-label mapping, for the voucher status values.
        /// </summary>
        public Dictionary<string,string> statusBill;
        public enum typeBillEnum
        {
            PhieuThu,
            PhieuChi,
            NhapVon,
            XuatVon
        }
        public enum statusBillEnum
        {
            Moi,
            Huy
        }
        ApplicationDbContext db;
        /// <summary>
        /// Both maps are built once per instance; Dictionary.Add throws on a repeated key, so each
        /// enum name can appear only once.
        /// </summary>
        public clsBill(ApplicationDbContext db)
        {
            this.db = db;
            typeBill = new Dictionary<string, string>();
            typeBill.Add(typeBillEnum.PhieuThu.ToString(),"Phiếu thu");
            typeBill.Add(typeBillEnum.PhieuChi.ToString(), "Phiếu chi");
            typeBill.Add(typeBillEnum.NhapVon.ToString(), "Nhập vốn");
            typeBill.Add(typeBillEnum.XuatVon.ToString(), "Xuất vốn");

            statusBill = new Dictionary<string, string>();
            statusBill.Add(statusBillEnum.Moi.ToString(), "Mới");
            statusBill.Add(statusBillEnum.Huy.ToString(), "Đã hủy");
        }

        /// <summary>
        /// Tạo phiếu thu chi mới
        /// </summary>
        /// <param name="bill"></param>
        /// <returns></returns>
        public Bill Create(Bill bill)
        {
            // Returns the same instance it was given, so values EF Core fills in on save, such as
            // a generated id, can be read from the result.
            db.Bill.Add(bill);
            db.SaveChanges();
            return bill;
        }

        /// <summary>
        /// Sửa phiếu thu chi
        /// </summary>
        /// <param name="id"></param>
        /// <param name="userName"></param>
        /// <param name="money"></param>
        /// <param name="note"></param>
        public void Edit(int id, string userName, double money, string note)
        {
            // Find looks up by primary key, and an unknown id makes the method do nothing; type,
            // contract link and deleted_at keep their old values.
            var bill = db.Bill.Find(id);
            if (bill != null)
            {
                bill.userName = userName;
                bill.money = money;
                bill.note = note;
                bill.updated_at = DateTime.Now;
                // Marking the whole entry Modified makes EF Core write every column of the row,
                // not only the four set above.
                db.Entry(bill).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
                db.SaveChanges();
            }
        }
        public void EditWithContract(int id_contract, string userName, double money)
        {
            // Takes the first voucher linked to the contract and changes only its user and amount;
            // the note is left as it was.
            var editBill = db.Bill.Where(x=>x.id_contract==id_contract).First();
            if (editBill != null)
            {
                editBill.userName = userName;
                editBill.money = money;
                editBill.updated_at = DateTime.Now;
                db.Entry(editBill).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
                db.SaveChanges();
            }
        }
        /// <summary>
        /// Xóa một bill
        /// </summary>
        /// <param name="id"></param>
        public void Delete(int id)
        {
            // The row is kept; stamping deleted_at is what drops it from GetBills and
            // ChiTietHangNgay, which keep only rows whose deleted_at is still DateTime.MinValue.
            var bill = db.Bill.Find(id);
            if (bill != null)
            {
                bill.deleted_at = DateTime.Now;
                db.Entry(bill).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
                db.SaveChanges();
            }
        }

        /// <summary>
        /// Khởi tạo Entity
        /// </summary>
        /// <returns></returns>
        public Bill InitBill(typeBillEnum type)
        {
            // Stores the enum name, so typeBillEnum.PhieuChi gives type "PhieuChi", the key used
            // by typeBill.
            return new Bill()
            {
                created_at = DateTime.Now,
                type = Enum.GetName(typeof(typeBillEnum), type)
            };
        }
        /// <summary>
        /// Takes the type text as given, without checking it against typeBill.
        /// </summary>
        public Bill InitBill(string type)
        {
            return new Bill()
            {
                created_at = DateTime.Now,
                type = type
            };
        }
        /// <summary>
        /// The parameterless form is the one IBill declares; it defaults to a receipt.
        /// </summary>
        public Bill InitBill()
        {
            return new Bill
            {
                type = Enum.GetName(typeof(typeBillEnum), typeBillEnum.PhieuThu),
                created_at = DateTime.Now
            };
        }

        /// <summary>
        /// Lấy ds Bill theo type
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<Bill> GetBills(string type)
        {
            // Returns the live vouchers of one type with type replaced by its label, so "PhieuThu"
            // comes back as "Phiếu thu".
            var bills = db.Bill.Where(x => x.type == type && x.deleted_at.Equals(DateTime.MinValue)).ToList();
            bills.ForEach(x => x.type = typeBill[x.type]);
            return bills;
        }

        public List<ModelChiTietHangNgay> ChiTietHangNgay()
        {
            // Newest first by id. Deleted vouchers are left out, as in GetBills.
            var bills = db.Bill.Where(x => x.deleted_at.Equals(DateTime.MinValue)).OrderByDescending(x=>x.id).ToList();
            var model = new List<ModelChiTietHangNgay>();
            bills.ForEach(x => {
                // A voucher tied to a contract gets a suffix on its raw type key, so "PhieuChi"
                // becomes "PhieuChi (hợp đồng)"; the key is not turned into its label here.
                if (x.id_contract > 0)
                {
                    x.type += " (hợp đồng)";
                }
                model.Add(new ModelChiTietHangNgay { bill = x });
            });
            return model;
        }
        public Bill Detail(int id)
        {
            // Find returns null for an unknown id, and soft-deleted vouchers are still returned.
            return db.Bill.Find(id);
        }
        public void CreatePhieuThuHopDong(string userName, double money, int id_contract, string note = "")
        {
            // Receipt for money taken in on a contract, saved straight away.
            var bill = InitBill(typeBillEnum.PhieuThu);
            bill.userName = userName;
            bill.money = money;
            bill.id_contract = id_contract;
            bill.note = note;
            db.Bill.Add(bill);
            db.SaveChanges();
        }
        public void CreatePhieuChiHopDong(string userName, double money, int id_contract, string note = "")
        {
            // Same as the receipt helper but typed PhieuChi; ContractController.Create uses it for
            // the money paid out on a new contract.
            var bill = InitBill(typeBillEnum.PhieuChi);
            bill.userName = userName;
            bill.money = money;
            bill.id_contract = id_contract;
            bill.note = note;
            db.Bill.Add(bill);
            db.SaveChanges();
        }
        public List<SelectListItem> getSelectListTypeBill()
        {
            var select = new List<SelectListItem>();
            foreach (var i in typeBill)
            {
                // SelectListItem(text, value) shows the label and posts back the enum name, giving
                // one item per typeBill entry.
                select.Add(new SelectListItem(i.Value, i.Key));
                
            }
            return select;
        }
    }
}
