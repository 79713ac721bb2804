/*
 * Runs a minimal SMTP server on a loopback TCP listener and points the app's Smtp settings at it.
 * It then registers an account through the Identity pages, so the confirmation mail can be
 * captured. ReceiveOne is started before the registration post and awaited afterwards with a
 * timeout. Using the captured mail, the test checks three things: the unconfirmed account cannot
 * sign in, the decoded confirmation link works, and the new user is refused contract editing.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace CamDo.Tests
{
    public class MailTests : IClassFixture<AppFactory>
    {
        private readonly AppFactory app;
        public MailTests(AppFactory app) => this.app = app;

        /// <summary>Answers one SMTP session on the listener up to the end of its message, and returns the message.</summary>
        private static async Task<string> ReceiveOne(TcpListener listener)
        {
            using var socket = await listener.AcceptTcpClientAsync();
            var reader = new StreamReader(socket.GetStream(), Encoding.ASCII);
            var writer = new StreamWriter(socket.GetStream(), Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
            // An SMTP client waits for this 220 greeting before sending any command.
            await writer.WriteLineAsync("220 localhost");
            // The DATA lines are joined with \n so the final decode can drop quoted-printable soft
            // breaks ("=\n") and turn hex escapes such as "=3D" back into "=".
            var message = new StringBuilder();
            // Until DATA is seen, every command (greeting, sender, recipient) gets a plain 250
            // reply.
            var inData = false;
            string line;
            while ((line = await reader.ReadLineAsync()) != null)
            {
                // A lone "." ends the message body. The loop breaks after acknowledging it, and
                // the socket closes when the using block disposes it.
                if (inData && line == ".") { await writer.WriteLineAsync("250 queued"); break; }
                else if (inData) message.Append(line).Append('\n');
                else if (line.StartsWith("DATA")) { inData = true; await writer.WriteLineAsync("354 go on"); }
                else await writer.WriteLineAsync("250 ok");
            }
            // Undo the quoted-printable body encoding.
            return Regex.Replace(message.ToString().Replace("=\n", ""), "=([0-9A-F]{2})", m => ((char)Convert.ToInt32(m.Groups[1].Value, 16)).ToString());
        }

        [Fact]
        public async Task RegistrationMailConfirmsTheAccountAndTheNewUserIsNoAdmin()
        {
            // Port 0 lets the operating system pick a free port, which is read back from
            // LocalEndpoint after Start.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // These settings are written before the registration post, so the mail it sends goes
            // to the listener.
            app.Settings["Smtp:Host"] = "127.0.0.1";
            app.Settings["Smtp:Port"] = ((IPEndPoint)listener.LocalEndpoint).Port.ToString();
            app.Settings["Smtp:EnableSsl"] = "false";
            // This task is deliberately not awaited here. The accept must be pending while the
            // registration post runs, because nothing connects before that post.
            var received = ReceiveOne(listener);
            var client = app.NewClient();

            await AppFactory.Post(client, "/Identity/Account/Register", "/Identity/Account/Register",
                ("Input.Email", "nv@shop.example"), ("Input.Password", "nv-pass"), ("Input.ConfirmPassword", "nv-pass"));

            // The 30-second bound makes a mail that is never sent fail with a TimeoutException
            // instead of hanging the test run.
            var message = await received.WaitAsync(TimeSpan.FromSeconds(30));
            listener.Stop();
            Assert.Contains("Subject: Confirm your email", message);
            // Until the mail's link is followed, the account cannot sign in.
            var early = await AppFactory.Login(app.NewClient(), "nv@shop.example", "nv-pass");
            Assert.Contains("Invalid login attempt.", await early.Content.ReadAsStringAsync());
            // The link sits in a single-quoted href. HTML-decoding turns "&amp;" in its query back
            // into "&" before the link is requested.
            var link = WebUtility.HtmlDecode(Regex.Match(message, "href='([^']+/Identity/Account/ConfirmEmail[^']+)'").Groups[1].Value);
            Assert.Contains("Thank you for confirming your email.", await client.GetStringAsync(link));

            var user = await app.LoggedIn("nv@shop.example", "nv-pass");
            // Contract 1 need not exist. The access-denied redirect shows that registering alone
            // does not grant the role this page needs.
            var edit = await user.GetAsync("/Contract/Edit/1");
            Assert.StartsWith("/Identity/Account/AccessDenied", edit.Headers.Location.PathAndQuery);
        }
    }
}
