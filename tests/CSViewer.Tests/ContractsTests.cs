/*
 * Tests the contracts library with xUnit. It covers encrypting an XML attribute with a key,
 * reading the assembly version attribute, the text a language item shows, and saving and reloading
 * application settings. Each test instance gets its own temporary folder name, and Dispose deletes
 * that folder if a test created it.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Xml.Linq;
using Morph.CSContracts;
using Xunit;

namespace CSViewer.Tests {
    public class ContractsTests : IDisposable {
        /// <summary>
        /// Unique per instance because xUnit builds a new class instance for every test, so
        /// settings files from one test never meet another's.
        /// </summary>
        readonly string m_folder = Path.Combine(Path.GetTempPath(), "contracts-" + Guid.NewGuid().ToString("N"));

        public void Dispose() {
            // The folder exists only after a test has saved into it, and Directory.Delete throws
            // DirectoryNotFoundException on a missing folder.
            if (Directory.Exists(m_folder)) {
                Directory.Delete(m_folder, true);
            }
        }

        [Fact]
        public void ProtectedAttributes_RoundTripOnlyWithTheSameKey() {
            var e = new XElement("Source");
            ProtectedAttributes.WriteProtectedAttribute(e, "Password", "s3cret pass", "key one");
            Assert.NotEqual("s3cret pass", e.Attribute("Password").Value);
            Assert.Equal("s3cret pass", ProtectedAttributes.ReadProtectedAttribute(e, "Password", "key one"));

            string other;
            // A wrong key may throw CryptographicException or may decrypt to other text; both
            // outcomes are folded into a value that must not equal the plaintext.
            try {
                other = ProtectedAttributes.ReadProtectedAttribute(e, "Password", "key two");
            } catch (CryptographicException) {
                other = null;
            }
            Assert.NotEqual("s3cret pass", other);

            // A random IV makes every encryption of the same text differ.
            var again = new XElement("Source");
            ProtectedAttributes.WriteProtectedAttribute(again, "Password", "s3cret pass", "key one");
            Assert.NotEqual(e.Attribute("Password").Value, again.Attribute("Password").Value);
        }

        [Fact]
        public void ProtectedAttributes_EmptyPasswordWritesNothing() {
            var e = new XElement("Source");
            // An empty or null value adds no attribute, and reading an attribute that is absent
            // gives null rather than throwing.
            ProtectedAttributes.WriteProtectedAttribute(e, "Password", string.Empty, "key");
            ProtectedAttributes.WriteProtectedAttribute(e, "Other", null, "key");
            Assert.False(e.HasAttributes);
            Assert.Null(ProtectedAttributes.ReadProtectedAttribute(e, "Password", "key"));
        }

        [Fact]
        public void GetAssemblyVersion_GivesTheVersionInfo() {
            // The expected value comes straight from the assembly's VersionInfoAttribute, so
            // GetAssemblyVersion is checked against that attribute and not against a fixed string.
            string version = typeof(ProtectedAttributes).Assembly.GetCustomAttribute<VersionInfoAttribute>().Version;
            Assert.False(string.IsNullOrEmpty(version));
            Assert.Equal(version, ProtectedAttributes.GetAssemblyVersion());
        }

        [Fact]
        public void LanguageItem_ShowsTheDescription() {
            Assert.Equal("Japanese", new LanguageItem(Language.Japanese).ToString());
        }

        [Fact]
        public void AppSettings_SurviveSaveAndNewLoad() {
            // The "sub" folder does not exist yet, so Load must cope with a missing file and Save
            // must create the directories on the way.
            string path = Path.Combine(m_folder, "sub", "Settings.xml");
            var fresh = new AppSettings();
            // Loading from a path with no file leaves the defaults: the tutorial flag is on and no
            // window placement is set.
            fresh.Load(path);
            Assert.True(fresh.ShowQuickTutorial);
            Assert.False(fresh.ExportDialogLocationAndSize.IsSet());

            var settings = new AppSettings { ShowQuickTutorial = false };
            // The placement is changed in place before Save, so the settings must hand out the
            // live object rather than a copy.
            var w = settings.SearchDatasetWindowLocationAndSize;
            w.Left = -12.5;
            w.Top = 40;
            w.Width = 640.25;
            w.Height = 480;
            settings.Save(path);

            var loaded = new AppSettings();
            loaded.Load(path);
            Assert.False(loaded.ShowQuickTutorial);
            var l = loaded.SearchDatasetWindowLocationAndSize;
            // A negative left and a fractional width check that the doubles come back exactly
            // through the file.
            Assert.Equal(new[] { -12.5, 40, 640.25, 480 }, new[] { l.Left, l.Top, l.Width, l.Height });
            // A placement that was never assigned is still unset after the round trip.
            Assert.False(loaded.CellProfilerWindowLocationAndSize.IsSet());
        }
    }
}
