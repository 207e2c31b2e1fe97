using torneTec.SessionManagerHost;
using torneTec.SessionManagerInterfaces.Plugins;
using torneTec.SessionManagerInterfaces.Support;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace torneTec.Engineering.Utilities.InstallBuilder.SessionManagerPlugin.Tests
{
    public class SessionManagerPluginTests : IClassFixture<InstallationSetLayout>, IDisposable
    {
        private readonly InstallationSetLayout layout;

        public SessionManagerPluginTests(InstallationSetLayout layout)
        {
            this.layout = layout;
        }

        public void Dispose()
        {
            // Runs after every test, failed ones included, so an ACTIVE file left by an activation
            // test cannot make a later test start active.
            layout.Clear();
        }

        [Fact]
        public void HandsOutItsProduct()
        {
            // Both sets carry release 2019-A: the plug-in's own set and an active real-time set of
            // the same version.
            var plugin = layout.Load("2019-A", "2019-A");
            var product = plugin.GetProduct("MatlabUserScripts");
            Assert.True(product.CanStart.CanStart);
            Assert.False(product.IsRunning);
            Assert.Empty(plugin.CustomConfigurations);
            // A name the plug-in does not provide gives null, not an exception.
            Assert.Null(plugin.GetProduct("Other"));
        }

        [Fact]
        public void ActivateWritesSignFileAndDeactivateDeletesIt()
        {
            var activate = (IActivate)layout.Load("2019-A", "2019-A");
            // Starts inactive because no ACTIVE file is left from an earlier test; the asserts
            // below show IsActive following that file's presence in the plug-in folder.
            Assert.False(activate.IsActive);
            activate.Activate();
            Assert.True(File.Exists(Path.Combine(layout.PluginFolder, "ACTIVE")));
            Assert.True(activate.IsActive);
            activate.Deactivate();
            Assert.False(File.Exists(Path.Combine(layout.PluginFolder, "ACTIVE")));
            Assert.False(activate.IsActive);
        }

        /// <summary>
        /// First case: the real-time version 2020-A differs from the own release 2019-A, so
        /// Activate leaves IsActive false. Second case: with no sets known to the host, Activate
        /// makes it true.
        /// </summary>
        [Theory]
        [InlineData("2019-A", "2020-A", false)]
        [InlineData(null, null, true)]
        public void IsActiveAfterActivateOnlyWithCorrespondingRelease(string release, string rttVersion, bool expected)
        {
            var activate = (IActivate)layout.Load(release, rttVersion);
            activate.Activate();
            Assert.Equal(expected, activate.IsActive);
        }

        [Fact]
        public void ProductNamesMatlabLocalWhereItExists()
        {
            // The cast throws if the product does not implement IMatlabDependentProduct, which
            // fails the test.
            var product = (IMatlabDependentProduct)layout.Load("2019-A", "2019-A").GetProduct("MatlabUserScripts");
            // While the folder does not exist, the result is an empty string, not null.
            Assert.Equal(string.Empty, product.GetProductConfigurationFolder());
            Directory.CreateDirectory(Path.Combine(layout.Root, "Matlab", "Local"));
            // The expected path is joined with a backslash, so this check holds only with Windows
            // separators. It shows that the plug-in finds the folder from the root it derives from
            // where its assembly was loaded.
            Assert.Equal(layout.Root + @"\Matlab\Local", product.GetProductConfigurationFolder());
        }

        [Fact]
        public void HandsItsSupportItemsToTheHost()
        {
            // The same new value names the log subfolder and the settings subkey, and it is passed
            // as the own set's InstallationGuid, so this run's data does not mix with data left by
            // other runs.
            var guid = Guid.NewGuid().ToString();
            var logFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "dSPACE");
            // Records whether the shared log folder and settings key existed before, so the
            // finally block deletes the whole folder or key only when this test made it, and
            // otherwise deletes just the guid part.
            bool logFolderMade = !Directory.Exists(logFolder), settingsMade = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\torneTec") == null;
            try
            {
                Directory.CreateDirectory(Path.Combine(layout.Root, "InstallationSet", "Info"));
                File.WriteAllText(Path.Combine(layout.Root, "InstallationSet", "Info", "InstallationSetInstance.xml"), "<InstallationSet />");
                Directory.CreateDirectory(Path.Combine(layout.Root, "Setup"));
                File.WriteAllText(Path.Combine(layout.Root, "Setup", "setup.ilg"), "setup");
                // One log file sits in a subfolder. Item 3 expects both files, so that item has to
                // search recursively.
                Directory.CreateDirectory(Path.Combine(logFolder, guid, "dSPACEInstaller", "Sub"));
                File.WriteAllText(Path.Combine(logFolder, guid, "dSPACEInstaller", "Install.txt"), "log");
                File.WriteAllText(Path.Combine(logFolder, guid, "dSPACEInstaller", "Sub", "More.txt"), "log");
                Registry.LocalMachine.CreateSubKey(@"SOFTWARE\torneTec\" + guid).SetValue("Language", "English");

                // No real-time set is given: the host lists only the plug-in's own set, which
                // carries the guid.
                var plugin = layout.Load("2019-A", null, guid);
                // GetInformation returns object. For a service provider it is the list of support
                // items, checked here by position: settings, set info, setup log, installer logs.
                var items = ((IEnumerable<ISupportInformation>)plugin.GetInformation(new SupportServices())).ToList();
                Assert.Contains("\"Language\"=\"English\"", items[0].DisplayRepresentation);
                Assert.EndsWith("InstallationSetInstance.xml", items[1].Files.Single());
                Assert.EndsWith("setup.ilg", items[2].Files.Single());
                // Sorted by name because the order in which files are listed is not fixed.
                Assert.Equal(new[] { "Install.txt", "More.txt" }, items[3].Files.Select(Path.GetFileName).OrderBy(name => name));
                // A query that is not a service provider gives null.
                Assert.Null(plugin.GetInformation("other"));
            }
            finally
            {
                // Runs even when an assertion fails, so no machine-wide data from this run
                // remains.
                Directory.Delete(logFolderMade ? logFolder : Path.Combine(logFolder, guid), true);
                Registry.LocalMachine.DeleteSubKeyTree(settingsMade ? @"SOFTWARE\torneTec" : @"SOFTWARE\torneTec\" + guid);
            }
        }

        [Fact]
        public void SupportItemsSayWhenThereIsNothing()
        {
            // No sets, no guid and nothing laid out, so every item has nothing to show.
            var items = ((IEnumerable<ISupportInformation>)layout.Load(null, null).GetInformation(new SupportServices())).ToList();
            Assert.Equal("No settings found.", items[0].DisplayRepresentation);
            Assert.All(items.Skip(1), item => Assert.Equal("No files found.", item.DisplayRepresentation));
            // The settings item collects on demand: IsCollected stays false until CollectNow is
            // called, even though its DisplayRepresentation was already read above.
            var registry = (ICollectSupportInformation)items[0];
            Assert.False(registry.IsCollected);
            registry.CollectNow();
            Assert.True(registry.IsCollected);
        }
    }
}
