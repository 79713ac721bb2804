using Microsoft.AspNetCore.Identity.UI.Services;
using Microsoft.Extensions.Configuration;
using System;
using System.Threading.Tasks;
using System.Net.Mail;
using System.Net;

namespace CamDo.Services
{
    /// <summary>
    /// Sends Identity mail, such as confirmation links, over SMTP on port 587 with TLS. The login
    /// account, Smtp:UserName with Smtp:Password, is also the From address.
    /// </summary>
    public class EmailSender : IEmailSender
    {
        private String _host = "smtp.gmail.com";
        private int _port = 587;
        private bool _enableSSL = true;
        private String _userName;
        private String _password;

        /// <summary>
        /// Smtp:Host, Smtp:Port and Smtp:EnableSsl point it at another server; each unset one keeps
        /// the value above.
        /// </summary>
        public EmailSender(IConfiguration configuration)
        {
            _host = configuration["Smtp:Host"] ?? _host;
            _port = configuration.GetValue("Smtp:Port", _port);
            _enableSSL = configuration.GetValue("Smtp:EnableSsl", _enableSSL);
            _userName = configuration["Smtp:UserName"];
            _password = configuration["Smtp:Password"];
        }

        async Task IEmailSender.SendEmailAsync(string email, string subject, string htmlMessage)
        {
            using SmtpClient client = new SmtpClient(_host, _port);
            client.Credentials = new NetworkCredential(_userName, _password);
            client.EnableSsl = _enableSSL;

            // A new client is created per message and released after it; the body is sent as HTML.
            using MailMessage message = new MailMessage(_userName, email, subject, htmlMessage)
            {
                IsBodyHtml = true
            };
            await client.SendMailAsync(message);
        }
    }
}
