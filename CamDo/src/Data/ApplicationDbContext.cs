using CamDo.Models;
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;

namespace CamDo.Data
{
    /// <summary>
    /// Holds the Identity users and roles beside the shop's vouchers, contracts and customers.
    /// </summary>
    public class ApplicationDbContext : IdentityDbContext
    {
        public ApplicationDbContext(DbContextOptions<ApplicationDbContext> options)
            : base(options)
        {
        }

        public DbSet<Bill> Bill { get; set; }
        public DbSet<Contract> Contract { get; set; }
        public DbSet<Customer> Customer { get; set; }
    }
}
