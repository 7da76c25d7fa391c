// Stand-in for the vendor's web service client, which can't be had here.
using System;
using System.Threading;
using System.Threading.Tasks;
using Morph.DataDrivers.EmServices.Dto;

namespace Morph.DataDrivers.EmServices {
    internal interface IEmServicesWebApiClient : IDisposable {
        Task PingAsync(CancellationToken token);
        Task MaillistsSubscribe(MaillistSubscribeRequestDto request, CancellationToken token);
    }
}
