/*
 * Razor Pages login model that signs a user in by user name and password through SignInManager.
 * The GET handler prepares the form: it shows any error passed in TempData, clears an external
 * sign-in cookie and loads the external providers for the page. The POST handler validates
 * InputModel, calls PasswordSignInAsync and maps the result to one of four outcomes: a redirect,
 * the two-factor page, the lockout page, or the form again with an error.
 */
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;

namespace CamDo.Areas.Identity.Pages.Account
{
    /// <summary>
    /// AllowAnonymous lets users who are not signed in reach this page.
    /// </summary>
    [AllowAnonymous]
    public class LoginModel : PageModel
    {
        private readonly UserManager<IdentityUser> _userManager;
        private readonly SignInManager<IdentityUser> _signInManager;
        private readonly ILogger<LoginModel> _logger;

        public LoginModel(SignInManager<IdentityUser> signInManager, 
            ILogger<LoginModel> logger,
            UserManager<IdentityUser> userManager)
        {
            _userManager = userManager;
            _signInManager = signInManager;
            _logger = logger;
        }

        [BindProperty]
        public InputModel Input { get; set; }

        public IList<AuthenticationScheme> ExternalLogins { get; set; }

        public string ReturnUrl { get; set; }

        /// <summary>
        /// TempData keeps a message set by another request across one redirect; OnGetAsync copies
        /// it into ModelState so the form shows it as a page-level error.
        /// </summary>
        [TempData]
        public string ErrorMessage { get; set; }

        public async Task OnGetAsync(string returnUrl = null)
        {
            if (!string.IsNullOrEmpty(ErrorMessage))
            {
                ModelState.AddModelError(string.Empty, ErrorMessage);
            }

            returnUrl = returnUrl ?? Url.Content("~/");

            // Clear the existing external cookie to ensure a clean login process
            await HttpContext.SignOutAsync(IdentityConstants.ExternalScheme);

            ExternalLogins = (await _signInManager.GetExternalAuthenticationSchemesAsync()).ToList();

            ReturnUrl = returnUrl;
        }

        public async Task<IActionResult> OnPostAsync(string returnUrl = "/Contract/HopDongDenHan")
        {
            returnUrl = returnUrl ?? Url.Content("~/");
            //quay lại contract
            returnUrl = "/Contract/HopDongDenHan";
            // Failed attempts are not counted toward lockout (lockoutOnFailure: false), so
            // IsLockedOut is only reported for an account already locked by other means.
            // Input.Email is passed as the user name argument.
            if (ModelState.IsValid)
            {
                // Login người dùng
                var result = await _signInManager.PasswordSignInAsync(Input.Email, Input.Password, Input.RememberMe, lockoutOnFailure: false);
                if (result.Succeeded)
                {
                    _logger.LogInformation("User logged in.");
                    // LocalRedirect accepts only local URLs; the target here is the fixed contract
                    // page assigned above.
                    return LocalRedirect(returnUrl);
                }
                if (result.RequiresTwoFactor)
                {
                    // RememberMe is passed to the two-factor page so the persistent-cookie choice
                    // carries over to the second step.
                    return RedirectToPage("./LoginWith2fa", new { ReturnUrl = returnUrl, RememberMe = Input.RememberMe });
                }
                if (result.IsLockedOut)
                {
                    _logger.LogWarning("User account locked out.");
                    return RedirectToPage("./Lockout");
                }
                else
                {
                    ModelState.AddModelError(string.Empty, "Invalid login attempt.");
                    return Page();
                }
            }

            // If we got this far, something failed, redisplay form
            return Page();
        }

        /// <summary>
        /// Email and Password must be non-empty for ModelState.IsValid to hold; RememberMe binds to
        /// false when the box is unchecked.
        /// </summary>
        public class InputModel
        {
            [Required]
            [Display(Name = "Tài khoản")]
            public string Email { get; set; }

            [Required]
            [DataType(DataType.Password)]
            [Display(Name = "Mật khẩu")]
            public string Password { get; set; }

            [Display(Name = "Ghi nhớ đăng nhập?")]
            public bool RememberMe { get; set; }
        }
    }
}
