/*
 * Sends one e-mail message over SMTP and records why a send failed. The constructor fixes sender,
 * recipient, subject and bodies, and uses the Email_From application setting in place of an empty
 * sender or recipient. Send then builds a MailMessage with a plain-text body and an optional HTML
 * alternate view, hands it to an SmtpClient configured from the application's mail settings, and
 * reports whether it went out. Failures do not reach the caller: Send returns false and leaves a
 * message in Error.
 */
using System;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.Net.Mail;
using System.Net.Mime;

namespace FenviTec.Publisher.WebUI.Controllers
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class Email
    {
        const string NoHostError = "No host defined";

        const string CouldNotSendError = "Could not send message.";
        const string FromToAddressNullError = "From or To addresses were null.";

        readonly string _from;
        readonly string _to;
        readonly string _subject;
        readonly string _bodyText;
        readonly string _bodyHtml;
        private string _error;

        public Email(string from, string to, string subject, string bodyText, string bodyHtml)
        {
            _from = from;
            if (string.IsNullOrEmpty(from)) _from = ConfigurationManager.AppSettings["Email_From"];
            _to = to;
            // An empty recipient also falls back to the Email_From setting, so such a message is
            // addressed to the sender address.
            if (string.IsNullOrEmpty(to)) _to = ConfigurationManager.AppSettings["Email_From"];
            _subject = subject;
            _bodyText = bodyText;
            _bodyHtml = bodyHtml;
        }
        /// <summary>
        /// Returns true only when the SMTP send completes; every other path returns false and
        /// writes _error, which no path clears.
        /// </summary>
        public bool Send()
        {
            var result = false;
            if (!string.IsNullOrEmpty(_from) && !string.IsNullOrEmpty(_to))
            {
                try
                {
                    var mailMsg = new MailMessage(_from, _to)
                    {
                        ReplyTo = new MailAddress(_from), Subject = _subject, Body = _bodyText
                    };
                    // The plain text stays the main body; the HTML is added as an alternate view,
                    // so clients able to render it can choose it.
                    if (!string.IsNullOrEmpty(_bodyHtml))
                    {
                        var contentType = new ContentType("text/html");
                        var altView = AlternateView.CreateAlternateViewFromString(_bodyHtml, contentType);
                        mailMsg.AlternateViews.Add(altView);
                    }
                    var smtpClient = new SmtpClient();
                    // The parameterless SmtpClient takes its host from configuration; with no host
                    // set, nothing is sent and NoHostError is recorded.
                    if (!string.IsNullOrEmpty(smtpClient.Host))
                    {
                        // Port 587 is the submission port that expects a secure connection, so SSL
                        // is switched on only there; Timeout is in milliseconds, so this allows 36
                        // seconds.
                        if (smtpClient.Port == 587) smtpClient.EnableSsl = true;
                        smtpClient.Timeout = 36000;
                        smtpClient.Send(mailMsg);
                        result = true;
                    }
                    else
                    {
                        _error = NoHostError;
                    }
                    smtpClient.Dispose();
                    mailMsg.Dispose();
                }
                catch (SmtpException ex)
                {
                    var bex = ex.GetBaseException();
                    _error = string.Concat(CouldNotSendError, " Error:", bex.Message);
                }
                catch (Exception ex)
                {
                    Exception baseEx = ex.GetBaseException();
                    _error = "Error: " + baseEx.Message;
                }
            }
            else
            {
                _error = FromToAddressNullError;
            }
            return result;
        }
        public string Error { get { return _error; } set { _error = value; } }
    }
}
