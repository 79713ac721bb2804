/*
 * Customer data access over ApplicationDbContext: adds, edits, deletes, finds and lists Customer
 * rows, saving each change immediately. Add refuses a second customer with the same CMND without
 * reporting it.
 */
using CamDo.Data;
using CamDo.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CamDo.Class
{
    public interface ICustomer
    {
        public void Add(Customer customer);
        public void Edit(Customer customer);
        public Customer Detail(String id);
        public void Delete(Customer customer);
        public List<Customer> ListCutomers();
    }
    
    public class clsCustomer : ICustomer
    {
        private ApplicationDbContext db;
        public clsCustomer(ApplicationDbContext db)
        {
            this.db = db;
        }

        /// <summary>
        /// With a duplicate CMND, Add returns without saving or throwing, so callers can't tell a
        /// skipped customer from a saved one.
        /// </summary>
        public void Add(Customer customer)
        {
            var countCMND = db.Customer.Where(x => x.CMND == customer.CMND).Count();
            if (countCMND  == 0)
            {
                try
                {
                    db.Customer.Add(customer);
                    db.SaveChanges();
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// The lookup uses the id, and the tracked instance it finds is removed.
        /// </summary>
        public void Delete(Customer customer)
        {
            var customer1 = db.Customer.Find(customer.id);
            if (customer1 != null)
            {
                try
                {
                    db.Customer.Remove(customer1);
                    db.SaveChanges();
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Find checks entities already tracked by db before querying, and returns null when no
        /// customer has that key.
        /// </summary>
        public Customer Detail(String id)
        {
            return db.Customer.Find(id);
        }

        /// <summary>
        /// Update attaches the object and marks all its properties modified, so every column is
        /// overwritten. If no row has that id, SaveChanges throws DbUpdateConcurrencyException.
        /// </summary>
        public void Edit(Customer customer)
        {
            try
            {
                db.Customer.Update(customer);
                db.SaveChanges();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Loads every customer without filtering or ordering.
        /// </summary>
        public List<Customer> ListCutomers()
        {
            return db.Customer.ToList();
        }
    }
}
