/*
 * Serves the contract screens: the new, old, HopDongDenHan and NoXau lists, plus create, details,
 * edit, ThanhLy, delete and print. It works through the injected contract, customer and bill
 * services cast to their concrete classes, and uses ApplicationDbContext only to open
 * transactions. Writes that touch the contract together with its customer or voucher run inside
 * one transaction. Every action needs a signed-in user, and Edit and Delete also need the Admin
 * role.
 */
using System;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;

using CamDo.Class;
using CamDo.Data;
using CamDo.Models;

namespace CamDo.Controllers
{
    [Authorize]
    public class ContractController : Controller
    {
        private clsContract _contract;
        private clsCustomer _customer;
        private clsBill _bill;
        private ApplicationDbContext _db;

        public ContractController(IContract contract, ICustomer customer, IBill bill, ApplicationDbContext db)
        {
            // Each cast throws InvalidCastException if dependency injection supplies a different
            // implementation of the interface.
            _contract = (clsContract)contract;
            _customer = (clsCustomer)customer;
            _bill = (clsBill)bill;
            _db = db;
        }
        // GET: ContractController
        public ActionResult Index()
        {
            var contractVM = _contract.ListContractsNew();
            return View(contractVM);
        }
        public ActionResult HopDongCu()
        {
            var contractVM = _contract.ListContractsOld();
            return View(contractVM);
        }
        public ActionResult HopDongDenHan(string denNgay="")
        {
            // With no date given, the list runs up to today; the text must be in dd/MM/yyyy form,
            // because ParseExact throws FormatException on any other form.
            if(string.IsNullOrEmpty(denNgay))
            {
                denNgay = DateTime.Now.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
            }
            // The date string actually used is handed back to the view through ViewData.
            ViewData["denNgay"] = denNgay;
            var contractVM = _contract.ListContractsDenHan(DateTime.ParseExact(denNgay, "dd/MM/yyyy",System.Globalization.CultureInfo.InvariantCulture));
            return View(contractVM);
        }
        public ActionResult NoXau()
        {
            var contractVM = _contract.ListContractsNoXau();
            return View(contractVM);
        }

        // GET: ContractController/Details/5
        public ActionResult Details(int id)
        {
            // Model binding gives 0 when no id is supplied, so that case goes back to the list.
            if (id == 0)
            {
                return RedirectToAction(nameof(Index));
            }
            var model = new ViewModelContract(id,_contract);

            return View(model);
        }

        // GET: ContractController/Create
        public ActionResult Create()
        {
            var model = new ViewModelContract(_contract);
            return View(model);
        }

        // POST: ContractController/Create
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create(ViewModelContract model)
        {
            try
            {
                // The contract and its voucher are saved together or not at all.
                using var transaction = _db.Database.BeginTransaction();
                var userName = this.User.Identity.Name;
                // The signed-in user is recorded on the contract, and the customer from the form
                // is attached to it before Add.
                model.contract.userName = userName;
                model.contract.customer = model.customer;
                model.contract.note = "Hợp đồng của khách hàng: " + model.customer.fullName;
                var contract = _contract.Add(model.contract);
                
                // Format "0,0" gives at least two digits with grouping in the current culture: id
                // 5 prints as "05", and id 1234 as "1,234" under en-US or "1.234" under vi-VN.
                string noteBill = "Hợp đồng số: " + contract.id.ToString("0,0") + ". Khách hàng: " + contract.customer.fullName;

                // The payout voucher needs the id returned by Add, so it must come after it. An
                // exception here also lands in the catch below, and the contract is rolled back.
                _bill.CreatePhieuChiHopDong(userName,contract.money, contract.id, noteBill);
                transaction.Commit();

                return RedirectToAction(nameof(Index));
            }
            catch
            {
                ModelState.AddModelError("", "Không lưu được hợp đồng");
                // The type dropdown is not posted back with the form, so it is rebuilt before the
                // form is shown again.
                model.contractType = _contract.getSelectListTypeContract();
                return View(model);
            }
        }

        // GET: ContractController/Edit/5
        [Authorize(Roles ="Admin")]
        public ActionResult Edit(int id)
        {
            var contract = _contract.Detail(id);
            // Only a contract with no end_at and no deleted_at can be edited; any other state
            // sends the user back to the list.
            if (id == 0 || !contract.end_at.Equals(DateTime.MinValue) || !contract.deleted_at.Equals(DateTime.MinValue))
            {
                return RedirectToAction(nameof(Index));
            }
            var model = new ViewModelContract(id,_contract);
            return View(model);
        }

        // POST: ContractController/Edit/5
        [Authorize(Roles ="Admin")]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(CamDo.Models.ViewModelContract model)
        {
            try
            {
                using var transaction = _db.Database.BeginTransaction();
                // The contract, its customer and the contract's voucher change together, and the
                // voucher amount is set to the new contract money so the payout matches the
                // contract.
                _contract.Edit(model.contract);
                _customer.Edit(model.customer);
                var userName = this.User.Identity.Name;
                _bill.EditWithContract(model.contract.id, userName, model.contract.money);
                transaction.Commit();

                return RedirectToAction(nameof(Index));
            }
            catch
            {
                ModelState.AddModelError("", "Không lưu được hợp đồng");
                model.contractType = _contract.getSelectListTypeContract();
                return View(model);
            }
        }

        // GET: ContractController/ThanhLy/5
        [Authorize]
        [HttpGet]
        public ActionResult ThanhLy(int id)
        {
            var contract = _contract.Detail(id);
            // Same guard as Edit: a contract that has ended or been deleted cannot be settled.
            if (id == 0 || !contract.end_at.Equals(DateTime.MinValue) || !contract.deleted_at.Equals(DateTime.MinValue))
            {
                return RedirectToAction(nameof(Index));
            }
            var model = new ViewModelContract_ThanhLy(id, _contract);
            return View(model);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult ThanhLy(ViewModelContract_ThanhLy data)
        {
            var userName = this.User.Identity.Name;
            // The settlement and its receipts are saved together or not at all.
            using var transaction = _db.Database.BeginTransaction();
            // There is no try here, so an exception leaves before Commit; disposing the
            // transaction then discards the partial writes, and the error reaches the framework.
            _contract.ThanhLy(userName,data);
            transaction.Commit();
            return RedirectToAction(nameof(Index));
        }

        // POST: ContractController/Delete/5
        [Authorize(Roles ="Admin")]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Delete(int id)
        {
            // Runs without a transaction and redirects to the list whatever the outcome.
            _contract.Delete(id);
            return RedirectToAction(nameof(Index));
        }

        /// <summary>
        /// With no id given, contract 1 is printed.
        /// </summary>
        public ActionResult Print(int id=1)
        {
            var model = new ViewModelContract(id, _contract);

            return View(model);
        }
    }
}
