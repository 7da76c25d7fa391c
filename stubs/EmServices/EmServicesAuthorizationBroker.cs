// Stand-in for the vendor's web service client, which can't be had here.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Morph.DataDrivers.EmServices {
    internal static class EmServicesAuthorizationBroker {
        public static Task<IEmServicesWebApiClient> AuthorizeAsync(EmServicesConnectionOptions options, CancellationToken token) {
            token.ThrowIfCancellationRequested();
            if (string.IsNullOrEmpty(options.AccessKey)) {
                throw new UnauthorizedAccessException("No access key.");
            }
            return Task.FromResult<IEmServicesWebApiClient>(new EmServicesWebApiClient());
        }
    }
}
