/*
 * Sends one mail per call through SendGrid, from the sender configured in SendGridOptions to the
 * single recipient in MailSend. It returns true only for a 2xx response. Any other status, or any
 * exception, gives false; the exception's message is logged as a warning and the exception is not
 * rethrown.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Obvaria.Core.FrameWork.Models;
using Obvaria.Core.FrameWork.Services;
using SendGrid;
using SendGrid.Helpers.Mail;
using System;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Helpers
{
    /// <summary>
    /// Sends mail through the SendGrid API at the host the "SendGridMail" settings name.
    /// </summary>
    public class Mail : IMail
    {
        private readonly SendGridOptions _options;
        private readonly ILogger _logger;

        public Mail(IOptions<SendGridOptions> options, ILogger<Mail> logger)
        {
            _options = options.Value;
            _logger = logger;
        }

        public async Task<bool> SendMail(MailSend mail)
        {
            try
            {
                // An empty Host passes null, so the client uses its default endpoint.
                var client = new SendGridClient(_options.ApiKey, string.IsNullOrEmpty(_options.Host) ? null : _options.Host);
                // The plain-text part is null, so Body is sent only as HTML content.
                var message = MailHelper.CreateSingleEmail(new EmailAddress(_options.FromEmail, _options.FromName), new EmailAddress(mail.To), mail.Subject, null, mail.Body);
                var response = await client.SendEmailAsync(message).ConfigureAwait(false);
                return response.IsSuccessStatusCode;
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(SendMail), ex.Message);
                return false;
            }
        }
    }
}
