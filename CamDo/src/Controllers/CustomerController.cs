/*
 * Handles the customer list, creation, admin-only editing and a JSON lookup for customer
 * suggestions. Most work goes to the clsCustomer service, but the lookup queries
 * ApplicationDbContext directly. Every action needs a signed-in user.
 */
using System;
using System.Linq;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using CamDo.Models;
using CamDo.Class;

using CamDo.Data;

namespace CamDo.Controllers
{
    [Authorize]
    public class CustomerController : Controller
    {
        private clsCustomer cls;
        private ApplicationDbContext db;
        public CustomerController(ICustomer customer, ApplicationDbContext db)
        {
            // The cast throws InvalidCastException unless ICustomer is registered as clsCustomer.
            cls = (clsCustomer)customer;
            this.db = db;
        }

        public IActionResult DanhSachKhachHang()
        {
            return View(cls.ListCutomers());
        }

        [HttpGet]
        public IActionResult Create()
        {
            return View();
        }
        [Authorize(Roles ="Admin")]
        [HttpGet]
        public IActionResult Edit(string id)
        {
            // Customers are keyed by a string id here, and whatever Detail returns goes straight
            // to the view.
            var customer = cls.Detail(id);
            return View(customer);
        }

        [Authorize(Roles ="Admin")]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public IActionResult Edit(Customer data)
        {
            // Both Edit and Create hand the bound Customer to the service and then redirect to the
            // list.
            cls.Edit(data);
            return RedirectToAction("DanhSachKhachHang");
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public IActionResult Create(Customer customer)
        {
            cls.Add(customer);
            return RedirectToAction("DanhSachKhachHang");
        }
        public JsonResult AutoComplete(string Prefix)
        {
            // The prefix is lowercased before matching, and a null Prefix makes ToLower throw;
            // Contains matches the text anywhere in the field, not only at its start.
            Prefix = Prefix.ToLower();
            // Matches on CMND, phone number or name and returns at most 10 suggestions. The label
            // joins CMND, name and phone with hyphens.
            var customer = (from x in db.Customer
                                where x.CMND.Contains(Prefix) || x.phoneNumber.Contains(Prefix) || x.fullName.Contains(Prefix)
                                select new
                                {
                                    // The CMND is the submitted value, while name, phone and
                                    // address travel with each suggestion.
                                    value = x.CMND,
                                    label = x.CMND + "-" + x.fullName + "-" + x.phoneNumber,
                                    name = x.fullName,
                                    phone = x.phoneNumber,
                                    address = x.address
                                }
                                ).Take(10).ToList();
            return Json(customer);
        }
    }
}
