using Morph.DataDrivers.EmServices;
using Morph.DataDrivers.EmServices.Dto;
using Morph.DataDrivers.EmServices.Models;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Morph {
    /// <summary>
    /// Each subscription opens its own connection and disposes it afterwards.
    /// </summary>
    static class MorphServicesHelper
    {
        public const string ServicesUrl = "https://services.vendor.example";

        /// <summary>
        /// The access key is a setting, so it can be replaced without a new release; the built-in
        /// key is its default.
        /// </summary>
        public const string AccessKeyVariable = "CSVIEWER_SERVICES_ACCESS_KEY";
        const string DefaultAccessKey = "257859D2-E530-43BD-A45A-53AAF7722938";


        static async Task<IEmServicesWebApiClient> Connect()
        {
            // Options give a 20-second timeout; the third argument, 1, is passed as is. No
            // cancellation token is used, so only the timeout can end a stalled call.
            return await EmServicesAuthorizationBroker.AuthorizeAsync(
            new EmServicesConnectionOptions(new Uri(ServicesUrl), TimeSpan.FromSeconds(20), 1) { AccessKey = Environment.GetEnvironmentVariable(AccessKeyVariable) ?? DefaultAccessKey },
            CancellationToken.None);
        }

        public static async Task SubscribeMaillist(string emailAddress)
        {

            try {
                // connect to morph service
                using (var client = await Connect())
                {
                    // confirm the connection
                    await client.PingAsync(CancellationToken.None);

                    // if connected, subscribe the user the maillist
                    await client.MaillistsSubscribe(new MaillistSubscribeRequestDto() { Email = emailAddress}, CancellationToken.None);
                }
            } catch (DataValidationException ex) {
                // Only validation failures are rewrapped; any other exception passes through
                // unchanged.
                var validationMessage = ex.Message;

                // handle validation summary
                if (!string.IsNullOrEmpty(ex.ValidationSummary))
                    validationMessage += $"\n{ex.ValidationSummary}";

                // Rethrown as a plain Exception, so callers can't catch DataValidationException;
                // the summary is appended on a new line after the message.
                throw new Exception(validationMessage);


            }

        }
    }
}
