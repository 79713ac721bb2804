/*
 * Serves the daily bill ledger. Any signed-in user can view it and add a bill, but editing and
 * deleting need the Admin role. Every action hands its work to clsBill, and every write returns to
 * ChiTietHangNgay.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

using CamDo.Class;
using CamDo.Models;

namespace CamDo.Controllers
{
    [Authorize]
    public class BillController : Controller
    {
        private clsBill _bill;

        public BillController(IBill bill)
        {
            // The cast requires IBill to be registered as clsBill.
            _bill = (clsBill)bill;
        }

        public IActionResult ChiTietHangNgay()
        {
            return View(_bill.ChiTietHangNgay());
        }

        [HttpGet]
        public IActionResult Create()
        {
            ViewData["typeBill"] = _bill.getSelectListTypeBill();
            return View(_bill.InitBill());
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public IActionResult Create(Bill bill)
        {
            // The author is always the signed-in identity, whatever name the form may post.
            bill.userName = this.User.Identity.Name;
            _bill.Create(bill);
            return RedirectToAction(nameof(ChiTietHangNgay));
        }

        [Authorize(Roles = "Admin")]
        [HttpGet]
        public IActionResult Edit(int id)
        {
            return View(_bill.Detail(id));
        }

        [Authorize(Roles = "Admin")]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public IActionResult Edit(Bill bill)
        {
            // Only id, money and note are passed on, together with the current user's name; every
            // other posted field is dropped.
            _bill.Edit(bill.id, this.User.Identity.Name, bill.money, bill.note);
            return RedirectToAction(nameof(ChiTietHangNgay));
        }

        /// <summary>
        /// Delete accepts only POST, so following a plain link to it reaches no action and deletes
        /// nothing.
        /// </summary>
        [Authorize(Roles = "Admin")]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public IActionResult Delete(int id)
        {
            _bill.Delete(id);
            return RedirectToAction(nameof(ChiTietHangNgay));
        }
    }
}
