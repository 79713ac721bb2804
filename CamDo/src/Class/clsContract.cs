/*
 * Contract business logic over the EF Core context: creating, editing, soft-deleting and settling
 * contracts, listing them by state, and computing fees and dashboard totals. A contract is open
 * while both deleted_at and end_at equal DateTime.MinValue. Setting deleted_at cancels it, setting
 * end_at settles it, and every list and total filters on these two fields. Fees come from
 * ThanhLy_PhiMotNgay, a rounded daily fee, multiplied by an inclusive day count from
 * ThanhLy_TinhSoNgay or ThanhLy_SoNgayThucTe. Settlement saves the contract first and then writes
 * receipts through the injected clsBill.
 */
using CamDo.Data;
using CamDo.Models;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CamDo.Class
{
    /// <summary>
    /// Members prefixed TB_ return totals over contracts or bills; members prefixed ThanhLy_ do the
    /// settlement arithmetic that the list methods also use.
    /// </summary>
    public interface IContract
    {
        public Contract Add(Contract contract);
        public Contract Edit(Contract contract);
        public Contract Detail(int id);
        public Contract Delete(int id);
        public ViewModelContactDetail ListContractsNew();
        public ViewModelContactDetail ListContractsOld();
        public ViewModelContactDetail ListContractsDenHan(DateTime denNgay);
        public ViewModelContactDetail ListContractsNoXau();
        public List<SelectListItem> getSelectListTypeContract();
        public void ThanhLy(string userName, ViewModelContract_ThanhLy model);
        public int ThanhLy_TinhSoNgay(DateTime tuNgay, DateTime denNgay);
        public int ThanhLy_SoNgayThucTe(Contract contract);
        public double ThanhLy_TongPhi(Contract contract);
        public double ThanhLy_PhiMotNgay(Contract contract);
        public double ThanhLy_TongPhaiTra(Contract contract);
        public double TB_SoDuHienTai();
        public int TB_TongHopDong();
        public double TB_TongGiaTriHopDong();
        public double TB_TongPhiHopDong();
    }
    public class clsContract : clsCommon, IContract
    {
        /// <summary>
        /// Maps status keys to Vietnamese labels. The extra key "-1" is a filter option covering
        /// every status, not a contract state.
        /// </summary>
        public Dictionary<string, string> statusContract;
        /// <summary>
        /// Maps each typeContractEnum name to its display label; getSelectListTypeContract builds
        /// dropdown items from it.
        /// </summary>
        public Dictionary<string, string> typeContract;
        private ApplicationDbContext db;
        private clsBill _bill;
        /// <summary>
        /// The IBill passed in must be a clsBill, or the cast throws InvalidCastException.
        /// Dictionary keys are the enum names produced by ToString, such as "Moi" or "ThueXe".
        /// </summary>
        public clsContract(ApplicationDbContext db, IBill bill)
        {
            this.db = db;
            this._bill = (clsBill)bill;
            statusContract = new Dictionary<string, string>();
            statusContract.Add("-1", "Tất cả");
            statusContract.Add(statusContractEnum.Moi.ToString(), "Mới");
            statusContract.Add(statusContractEnum.ThanhLy.ToString(), "Thanh lý");
            statusContract.Add(statusContractEnum.Huy.ToString(), "Hủy");

            typeContract = new Dictionary<string, string>();
            typeContract.Add(typeContractEnum.ThueXe.ToString(), "Thuê xe");
            typeContract.Add(typeContractEnum.ThueThietBi.ToString(), "Thuê thiết bị");
        }
        public enum statusContractEnum
        {
            Moi, ThanhLy, Huy
        }
        public enum typeContractEnum
        {
            ThueXe, ThueThietBi
        }
        /// <summary>
        /// Inserts only when no row has the same id. Otherwise it returns the argument unsaved and
        /// does not signal the duplicate.
        /// </summary>
        public Contract Add(Contract contract)
        {
            var contract1 = db.Contract.Find(contract.id);
            if (contract1 == null)
            {
                try
                {
                    db.Contract.Add(contract);
                    db.SaveChanges();
                }
                catch (Exception)
                {
                    throw;
                }
            }
            return contract;
        }
        /// <summary>
        /// Soft delete: it stamps deleted_at rather than removing the row, and only for an open
        /// contract. It returns null for an unknown id and the unchanged entity when the contract
        /// is already closed, so the result alone does not show whether anything was saved.
        /// </summary>
        public Contract Delete(int id)
        {
            Contract contract = db.Contract.Find(id);
            if(contract != null && contract.deleted_at.Equals(DateTime.MinValue) && contract.end_at.Equals(DateTime.MinValue))
            {
                try
                {
                    contract.deleted_at = DateTime.Now;//delete logic
                    db.Entry(contract).State = EntityState.Modified;
                    db.SaveChanges();
                }
                catch (Exception)
                {
                    throw;
                }
            }
            
            return contract;
        }

        /// <summary>
        /// Eager-loads customer because ThanhLy reads contract.customer.fullName. Returns null for
        /// an unknown id.
        /// </summary>
        public Contract Detail(int id)
        {
            return db.Contract.Include(x => x.customer).Where(x => x.id == id).FirstOrDefault();
        }

        /// <summary>
        /// The open-state check reads the passed object, not the stored row, so it depends on the
        /// caller sending current deleted_at and end_at values. Marking the entry Modified writes
        /// every column from the supplied object.
        /// </summary>
        public Contract Edit(Contract contract)
        {
            try
            {
                if (contract.deleted_at.Equals(DateTime.MinValue) && contract.end_at.Equals(DateTime.MinValue))
                {
                    contract.updated_at = DateTime.Now;
                    db.Entry(contract).State = EntityState.Modified;
                    db.SaveChanges();
                }
            }
            catch (Exception)
            {
                throw;
            }
            return contract;
        }
        //danh sách hợp đồng chưa thanh lý
        public ViewModelContactDetail ListContractsNew()
        {
            // Open contracts, newest first. ToShortDateString followed by DateTime.Parse drops the
            // time of day, so the day arithmetic below works on whole calendar days.
            List<Contract> contracts = db.Contract.Include(x => x.customer).Where(x => x.end_at.Equals(DateTime.MinValue) && x.deleted_at.Equals(DateTime.MinValue)).OrderByDescending(x=>x.created_at).ToList();
            ViewModelContactDetail model = new ViewModelContactDetail();
            model.contracts = new List<ModelContractDetail>();
            foreach(var item in contracts)
            {
                // ngayConLai example: for a contract created 3 days ago with numberDay 10, the due
                // date is 7 days ahead, so ngayConLai is 6. It turns negative once the due date
                // has passed. thanhTien uses the inclusive count of days elapsed so far.
                model.contracts.Add(new ModelContractDetail() { 
                    //Tính ngày còn lại = ngày đến hạn - ngày hiện tại - 1.
                    //Ngày đến hạn = ngày tạo hđ + số ngày thuê
                    contract = item,
                    ngayConLai= (Int32)((DateTime.Parse(item.created_at.AddDays(item.numberDay)
                    .ToShortDateString())-DateTime.Parse(DateTime.Now.ToShortDateString())).TotalDays)-1,
                    thanhTien= ThanhLy_SoNgayThucTe(item)*ThanhLy_PhiMotNgay(item) +item.money,//tiền gốc + phí thực tế
                    ngayDenHan=item.created_at.AddDays(item.numberDay)//ngày đến hạn
                });
            }

            //lấy ra tất cả hợp đồng chưa thanh lý
            IQueryable<Contract> contract1 = db.Contract.Where(x => x.deleted_at.Equals(DateTime.MinValue) && x.end_at.Equals(DateTime.MinValue));
            //tổng số hợp đồng chưa thanh lý.
            model.tongHopDong = contract1.Count();
            //tổng tiền nợ chưa tính lãi = tổng tiền gốc
            model.tongTienNoChuaTinhLai = contract1.Sum(x => x.money);
            //nợ gốc + phí
            contract1.ToList().ForEach(( item) => {
                // Day count is inclusive: a contract created today counts as 1 day. Example: money
                // 1,000,000 at percent 3 over 4 days gives 4 * 1,000 + 1,000,000 = 1,004,000.
                model.tongTienNoDaTinhLai += ((DateTime.Parse(DateTime.Now.ToShortDateString()) - DateTime.Parse(item.created_at.ToShortDateString())).Days+1)*ThanhLy_PhiMotNgay(item) + item.money;
            });

            return model;
        }
        //danh sách hợp đồng đã thanh lý hoặc đã hủy
        public ViewModelContactDetail ListContractsOld()
        {
            // Settled or cancelled contracts, in no set order.
            List<Contract> contracts = db.Contract.Include(x => x.customer).Where(x => !x.end_at.Equals(DateTime.MinValue) || !x.deleted_at.Equals(DateTime.MinValue)).ToList();
            ViewModelContactDetail model = new ViewModelContactDetail();
            model.contracts = new List<ModelContractDetail>();
            foreach (var item in contracts)
            {
                // A cancelled contract has no end_at; it ends when it was cancelled.
                var ngayKetThuc = item.end_at.Equals(DateTime.MinValue) ? item.deleted_at : item.end_at;
                // Here ngayConLai holds the inclusive length of the contract, not the days
                // remaining. A contract created and closed on the same day gives 1, so thanhTien
                // is one day's fee plus money.
                model.contracts.Add(new ModelContractDetail()
                {
                    //Số ngày còn lại
                    contract = item,
                    ngayConLai = ThanhLy_TinhSoNgay(item.created_at,ngayKetThuc),
                    thanhTien = ThanhLy_TinhSoNgay(item.created_at,ngayKetThuc) * ThanhLy_PhiMotNgay(item) + item.money  
                });
            }
            //Tổng số tiền nợ chưa bao gồm tiền lãi
            //Lấy danh sách chưa thanh lý
            IQueryable<Contract> contract1 = db.Contract.Where(x => x.deleted_at.Equals(DateTime.MinValue) && x.end_at.Equals(DateTime.MinValue));
            //tổng số hợp đồng chưa thanh lý.
            model.tongHopDong = contract1.Count();
            //tổng tiền nợ chưa tính lãi = tổng tiền gốc
            model.tongTienNoChuaTinhLai = contract1.Sum(x => x.money);
            // As in ListContractsNew, every total in this method, including this accrued sum,
            // covers open contracts rather than the closed ones in model.contracts.
            contract1.ToList().ForEach((item) => {
                model.tongTienNoDaTinhLai += ((DateTime.Parse(DateTime.Now.ToShortDateString()) - DateTime.Parse(item.created_at.ToShortDateString())).Days + 1) * ThanhLy_PhiMotNgay(item) + item.money;
            });
            return model;
        }
        //danh sách hợp đồng đến hạn
        public ViewModelContactDetail ListContractsDenHan(DateTime denNgay)
        {
            // Selects open contracts whose last rental day (created_at plus numberDay minus 1) is
            // on or before denNgay. This comparison keeps the time of day, so a denNgay at
            // midnight of that day does not match a created_at with a later time.
            List<Contract> contract = db.Contract.Include(x => x.customer)
                .Where(x => x.end_at.Equals(DateTime.MinValue) && x.deleted_at.Equals(DateTime.MinValue))
                .Where(x=> denNgay >= x.created_at.AddDays(x.numberDay-1)).ToList();
            ViewModelContactDetail model = new ViewModelContactDetail();
            model.contracts = new List<ModelContractDetail>();
            foreach(var item in contract){
                // soNgayCham counts inclusively from the day after ngayDenHan. With ngayDenHan on
                // day 10 and denNgay on day 14, TinhSoNgay(day 11, day 14) = 4. A contract
                // included on its last term day (day 9) gets -1.
                model.contracts.Add(new ModelContractDetail()
                {
                    contract = item,
                    thanhTien = ThanhLy_SoNgayThucTe(item) * ThanhLy_PhiMotNgay(item) + item.money,//thành tiền = tiền gốc + phí thực tế
                    ngayDenHan = item.created_at.AddDays(item.numberDay),//ngày đến hạn
                    soNgayCham = ThanhLy_TinhSoNgay(item.created_at.AddDays(item.numberDay+1), denNgay)//số ngày chậm
                });
            }
            
            return model;
        }

        //Danh sách hợp đồng quá hạn từ 10 ngày trở lên
        public ViewModelContactDetail ListContractsNoXau()
        {
            // Loads every contract that is not cancelled, and filters in memory.
            List<Contract> contract = db.Contract.Include(x => x.customer).Where(x => x.deleted_at.Equals(DateTime.MinValue)).ToList();
            ViewModelContactDetail model = new ViewModelContactDetail();
            model.contracts = new List<ModelContractDetail>();
            foreach (var item in contract)
            {
                // Open contracts are measured from the due date to now. The count is inclusive, so
                // with the due date on day 30 the contract qualifies from day 39 (39 - 30 + 1 =
                // 10).
                if (item.end_at.Equals(DateTime.MinValue))
                {
                    if(ThanhLy_TinhSoNgay(item.created_at.AddDays(item.numberDay), DateTime.Now) >= 10)
                    {
                        model.contracts.Add(new ModelContractDetail()
                        {
                            contract = item,
                            thanhTien = ThanhLy_SoNgayThucTe(item) * ThanhLy_PhiMotNgay(item) + item.money,//thành tiền = tiền gốc + phí thực tế
                            ngayDenHan = item.created_at.AddDays(item.numberDay),//ngày đến hạn
                            soNgayCham = ThanhLy_TinhSoNgay(item.created_at.AddDays(item.numberDay), DateTime.Now)//số ngày chậm
                        });
                    }
                }
                else
                {
                    // For a settled contract, both the lateness and thanhTien stop at end_at, so
                    // these figures stop growing after settlement.
                    if(ThanhLy_TinhSoNgay(item.created_at.AddDays(item.numberDay),item.end_at) >= 10 )
                    {
                        model.contracts.Add(new ModelContractDetail()
                        {
                            contract = item,
                            thanhTien = ThanhLy_TinhSoNgay(item.created_at, item.end_at) * ThanhLy_PhiMotNgay(item) + item.money,//thành tiền = tiền gốc + phí thực tế
                            ngayDenHan = item.created_at.AddDays(item.numberDay),//ngày đến hạn
                            soNgayCham = ThanhLy_TinhSoNgay(item.created_at.AddDays(item.numberDay), item.end_at)//số ngày chậm
                        });
                    }
                }

            }

            return model;
        }

        /// <summary>
        /// SelectListItem takes text first, so Text is the Vietnamese label and Value is the enum
        /// name.
        /// </summary>
        public List<SelectListItem> getSelectListTypeContract()
        {
            var items = new List<SelectListItem>();
            foreach (var item in typeContract)
            {
                items.Add(new SelectListItem(item.Value, item.Key));
            }
            return items;
        }

        /// <summary>
        /// Settlement stamps end_at and saves it before creating receipts. A failure while creating
        /// a receipt leaves the contract settled without that receipt, unless the caller's
        /// transaction rolls it back, as ContractController's does.
        /// </summary>
        public void ThanhLy(string userName, ViewModelContract_ThanhLy model)
        {
            try
            {
                // Detail loads customer, which the receipt text needs. An unknown id leaves
                // contract null, and the next line throws NullReferenceException.
                Contract contract = Detail(model.contract.id);
                // A contract that is already cancelled or settled is skipped without error or
                // receipts, so repeating a settlement does not duplicate the receipts.
                if (contract.deleted_at.Equals(DateTime.MinValue) && contract.end_at.Equals(DateTime.MinValue))
                {
                    contract.end_at = DateTime.Now;//update trạng thái thanh lý
                    db.Entry(contract).State = EntityState.Modified;
                    db.SaveChanges();
                    // The principal receipt is always contract.money from the stored row, whatever
                    // amount the form reports.
                    String nd = "Thu tiền gốc KH: " + contract.customer.fullName;
                    //Xác nhận thanh toán -> tạo phiếu thu gốc = money (money chính là tiền gốc)
                    _bill.CreatePhieuThuHopDong(userName, contract.money, model.contract.id, nd);
                    //Cộng thêm phí
                    Double sotienthu = model.tongTienThanhToan + model.themPhi;
                    //Tạo phiếu thu phí nếu số tiền thu sau khi thanh toán > số tiền nợ
                    if (sotienthu > contract.money)
                    {
                        // The fee receipt takes whatever is collected beyond principal. For
                        // example, money 1,000,000, tongTienThanhToan 1,004,000 and themPhi 500
                        // give a fee receipt of 4,500. When the total does not exceed money, only
                        // the principal receipt is created.
                        nd = "Thu tiền phí KH: " + contract.customer.fullName;
                        _bill.CreatePhieuThuHopDong(userName, sotienthu - contract.money, model.contract.id, nd);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Inclusive calendar-day count with times dropped. The same day gives 1, consecutive days
        /// give 2, and denNgay one day before tuNgay gives 0, with earlier dates going negative.
        /// The round trip goes through the current culture's short date format.
        /// </summary>
        public Int32 ThanhLy_TinhSoNgay(DateTime tuNgay, DateTime denNgay)
        {
            return (DateTime.Parse(denNgay.ToShortDateString()) - DateTime.Parse(tuNgay.ToShortDateString())).Days + 1;
        }

        /// <summary>
        /// Inclusive days from the creation date through today, so a contract created today already
        /// owes one day's fee.
        /// </summary>
        public Int32 ThanhLy_SoNgayThucTe(Contract contract)
        {
            return (DateTime.Parse(DateTime.Now.ToShortDateString()) - DateTime.Parse(contract.created_at.ToShortDateString())).Days+1;
        }

        /// <summary>
        /// Daily fee times the inclusive days elapsed, passed through LamTronSo from clsCommon. The
        /// list methods compute the same product without LamTronSo.
        /// </summary>
        public Double ThanhLy_TongPhi(Contract contract)
        {
            return LamTronSo(ThanhLy_PhiMotNgay(contract) * ThanhLy_SoNgayThucTe(contract));
        }

        /// <summary>
        /// Treats percent as a rate per 30 days: money 1,000,000 at percent 3 gives 3 × 1,000,000 /
        /// 100 / 30 = 1,000 per day. The result is rounded to a whole amount with halves away from
        /// zero, so money 500 at percent 3 (0.5) gives 1.
        /// </summary>
        public Double ThanhLy_PhiMotNgay(Contract contract)
        {
            return Math.Round(contract.percent * contract.money / 100 / 30, MidpointRounding.AwayFromZero);
        }
        /// <summary>
        /// Same formula, for amounts that are not yet on a Contract.
        /// </summary>
        public Double ThanhLy_PhiMotNgay(double money,double percent)
        {
            return Math.Round(percent * money / 100 / 30, MidpointRounding.AwayFromZero);
        }
        /// <summary>
        /// Principal plus fees accrued through today.
        /// </summary>
        public Double ThanhLy_TongPhaiTra(Contract contract)
        {
            return contract.money + ThanhLy_TongPhi(contract);
        }

        /// <summary>
        /// Cash balance from bills that are not deleted: NhapVon and PhieuThu add, XuatVon and
        /// PhieuChi subtract, and bills of any other type are ignored. Both sums run in the
        /// database.
        /// </summary>
        public double TB_SoDuHienTai()
        {
            double congTien = db.Bill
                   .Where(x => x.deleted_at.Equals(DateTime.MinValue) && (x.type == "NhapVon" || x.type == "PhieuThu"))
                   .Sum(x => x.money);

            double truTien = db.Bill
                .Where(x => x.deleted_at.Equals(DateTime.MinValue) && (x.type == "XuatVon" || x.type == "PhieuChi"))
                .Sum(x => x.money);
            return congTien- truTien;
        }

        /// <summary>
        /// Counts open contracts, using the same filter the lists use.
        /// </summary>
        public int TB_TongHopDong()
        {
            return db.Contract
                .Where(x => x.deleted_at.Equals(DateTime.MinValue) && x.end_at.Equals(DateTime.MinValue)).Count();
        }

        /// <summary>
        /// Sum of principal over open contracts, matching tongTienNoChuaTinhLai in the lists.
        /// </summary>
        public double TB_TongGiaTriHopDong()
        {
            return db.Contract
                .Where(x => x.deleted_at.Equals(DateTime.MinValue) && x.end_at.Equals(DateTime.MinValue)).Sum(x=>x.money);
        }

        /// <summary>
        /// Total daily fee of all open contracts, meaning what they accrue per day, not the fees
        /// accrued so far. Rows are loaded first because ThanhLy_PhiMotNgay runs in memory.
        /// </summary>
        public double TB_TongPhiHopDong()
        {
            List< Contract> contracts = db.Contract
                .Where(x => x.deleted_at.Equals(DateTime.MinValue) && x.end_at.Equals(DateTime.MinValue)).ToList();
            double tongPhi = 0;
            for(int i = 0; i < contracts.Count; i++)
            {
                tongPhi = tongPhi + ThanhLy_PhiMotNgay(contracts[i]);
            }
            return tongPhi;
        }
    }
}
