/*
 * Tests maillist subscription with the list redirected, through the CSVIEWER_MAILLIST_PATH
 * environment variable, to a file in a fresh temporary folder. Each new address is written as one
 * line, and an address differing only in case is not written again. An invalid address throws
 * before any file is written. Dispose clears the variable and deletes the folder.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Morph;
using Xunit;

namespace CSViewer.Tests {
    public class MaillistTests : IDisposable {
        readonly string m_folder = Path.Combine(Path.GetTempPath(), "maillist-" + Guid.NewGuid().ToString("N"));
        readonly string m_listPath;

        public MaillistTests() {
            m_listPath = Path.Combine(m_folder, "list.txt");
            Environment.SetEnvironmentVariable("CSVIEWER_MAILLIST_PATH", m_listPath);
        }

        public void Dispose() {
            Environment.SetEnvironmentVariable("CSVIEWER_MAILLIST_PATH", null);
            if (Directory.Exists(m_folder)) {
                Directory.Delete(m_folder, true);
            }
        }

        [Fact]
        public async Task SubscribeRecordsEachAddressOnce() {
            await MorphServicesHelper.SubscribeMaillist("ann@example.com");
            await MorphServicesHelper.SubscribeMaillist("bob@example.org");
            // Differs from the first address only in case, so nothing is added and the first
            // spelling stays.
            await MorphServicesHelper.SubscribeMaillist("Ann@Example.com");

            Assert.Equal(new[] { "ann@example.com", "bob@example.org" }, File.ReadAllLines(m_listPath));
        }

        [Fact]
        public async Task InvalidAddressThrowsWithSummaryLine() {
            Exception ex = await Assert.ThrowsAsync<Exception>(() => MorphServicesHelper.SubscribeMaillist("not-an-address"));

            // The message must hold exactly two lines, with the second one starting with "Email".
            string[] lines = ex.Message.Split('\n');
            Assert.Equal(2, lines.Length);
            Assert.StartsWith("Email", lines[1]);
            // Validation fails before the list file is created.
            Assert.False(File.Exists(m_listPath));
        }
    }
}
