using CamDo.Class;
using CamDo.Data;
using CamDo.Models;
using CamDo.Services;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Identity.UI.Services;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Configuration.UserSecrets;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Hosting;
using System;
using System.Linq;

namespace CamDo
{
    public class Startup
    {
        public Startup(IConfiguration configuration)
        {
            Configuration = configuration;
        }

        public IConfiguration Configuration { get; }

        // This method gets called by the runtime. Use this method to add services to the container.
        public void ConfigureServices(IServiceCollection services)
        {
            // Needs a "DefaultConnection" connection string; this context also stores the Identity
            // users and roles.
            services.AddDbContext<ApplicationDbContext>(options =>
                options.UseSqlite(Configuration.GetConnectionString("DefaultConnection")));
            // A new account cannot sign in until its e-mail is confirmed, so registration depends
            // on the IEmailSender registered below.
            services.AddDefaultIdentity<IdentityUser>(options => options.SignIn.RequireConfirmedAccount = true)
                .AddRoles<IdentityRole>()
                .AddEntityFrameworkStores<ApplicationDbContext>();
            services.AddControllersWithViews();
            // With these settings any password of four or more characters is accepted.
            services.Configure<IdentityOptions>(x =>
            {
                x.Password.RequiredLength = 4; // số lượng ký tự
                x.Password.RequireDigit = false; // có bắt buộc phải có chữ số hay ko ?
                x.Password.RequiredUniqueChars = 0; // ký tự đặc biệt
                x.Password.RequireLowercase = false; // 1 ký tự viết thường
                x.Password.RequireUppercase = false; // 1 ký tự viết hoa
                x.Password.RequireNonAlphanumeric = false; // 1 ký tự khác chữ số và chữ cái
            });
            services.AddScoped<ICustomer, clsCustomer>();
            services.AddScoped<IContract, clsContract>();
            services.AddScoped<IBill, clsBill>();
            services.AddScoped<IEmailSender, EmailSender>();
            // Marked essential so the session cookie is set even without cookie consent; a session
            // expires after one day idle.
            services.AddSession(x =>
            {
                x.IdleTimeout = TimeSpan.FromDays(1); // thoi gian luu
                x.Cookie.IsEssential = true;
            });
            services.AddRazorPages().AddRazorRuntimeCompilation();
        }

        // This method gets called by the runtime. Use this method to configure the HTTP request pipeline.
        public void Configure(IApplicationBuilder app, IWebHostEnvironment env, ApplicationDbContext db, RoleManager<IdentityRole> _roleManager, UserManager<IdentityUser> _userManager)
        {
            SeedInit(db, _roleManager, _userManager);
            app.UseRequestLocalization();

            if (env.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
                app.UseDatabaseErrorPage();
            }
            app.UseHttpsRedirection();
            app.UseStaticFiles();

            app.UseRouting();

            // Authentication must follow UseRouting and come before UseAuthorization, or
            // authorization sees an anonymous user.
            app.UseAuthentication();
            app.UseAuthorization();

            // Session must be added before UseEndpoints or controllers cannot read it.
            app.UseSession();

            app.UseEndpoints(endpoints =>
            {
                // A bare URL opens Contract/Index.
                endpoints.MapControllerRoute(
                    name: "default",
                    pattern: "{controller=Contract}/{action=Index}/{id?}");
                endpoints.MapRazorPages();
            });
        }

        /// <summary>
        /// Applies migrations, then creates the roles and two Admin users only when missing, so a
        /// second run adds nothing. Their passwords are Seed:AdminPassword and Seed:ManagerPassword.
        /// </summary>
        private void SeedInit(ApplicationDbContext db, RoleManager<IdentityRole> _roleManager, UserManager<IdentityUser> _userManager)
        {
            // Migrate first, because the role and user lookups below need the tables.
            db.Database.Migrate();
            // tạo role nếu chưa có
            String[] _roleName = { "Admin", "Member" };
            foreach (var role in _roleName)
            {
                if (!db.Roles.Any(X => X.Name == role))
                {
                    _roleManager.CreateAsync(new IdentityRole(role)).Wait();
                }
            }
            // tạo user nếu chưa có
            var userAdmin = new IdentityUser
            {
                Email = "admin@shop.example",
                EmailConfirmed = true,
                UserName = "admin@shop.example"
            };
            // Existence is checked by UserName, not Email.
            if (!db.Users.Any(X => X.UserName == userAdmin.UserName))
            {
                _userManager.CreateAsync(userAdmin, Configuration["Seed:AdminPassword"]).Wait();
                _userManager.AddToRoleAsync(userAdmin, "Admin").Wait();
            }

            var userManagerSeed = new IdentityUser
            {
                Email = "manager@shop.example",
                EmailConfirmed = true,
                UserName = "shopmanager"
            };
            // This user's UserName differs from its Email, and the check uses UserName.
            if (!db.Users.Any(X => X.UserName == userManagerSeed.UserName))
            {
                _userManager.CreateAsync(userManagerSeed, Configuration["Seed:ManagerPassword"]).Wait();
                _userManager.AddToRoleAsync(userManagerSeed, "Admin").Wait();
            }
        }
    }
}
