// Stand-in for the vendor's web service client, which can't be had here. It makes no network
// call: subscribers go to a local list file, one address a line, whose path the environment
// variable CSVIEWER_MAILLIST_PATH sets (default: CSViewer\maillist.txt in the application data folder).
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Morph.DataDrivers.EmServices.Dto;
using Morph.DataDrivers.EmServices.Models;

namespace Morph.DataDrivers.EmServices {
    internal class EmServicesWebApiClient : IEmServicesWebApiClient {
        static readonly Regex EmailPattern = new Regex(@"^[^@\s]+@[^@\s.]+(\.[^@\s.]+)+$");

        static string GetListPath() {
            string path = Environment.GetEnvironmentVariable("CSVIEWER_MAILLIST_PATH");
            return string.IsNullOrEmpty(path)
                ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "CSViewer", "maillist.txt")
                : path;
        }

        public Task PingAsync(CancellationToken token) {
            token.ThrowIfCancellationRequested();
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(GetListPath())));
            return Task.CompletedTask;
        }

        public Task MaillistsSubscribe(MaillistSubscribeRequestDto request, CancellationToken token) {
            token.ThrowIfCancellationRequested();
            string email = request.Email ?? "";
            if (!EmailPattern.IsMatch(email)) {
                throw new DataValidationException("The request is not valid.", $"Email: '{email}' is not a valid e-mail address.");
            }
            string path = GetListPath();
            if (!File.Exists(path) || !File.ReadLines(path).Any(line => string.Equals(line.Trim(), email, StringComparison.OrdinalIgnoreCase))) {
                File.AppendAllText(path, email + Environment.NewLine);
            }
            return Task.CompletedTask;
        }

        public void Dispose() {
        }
    }
}
