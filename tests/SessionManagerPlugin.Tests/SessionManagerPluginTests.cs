using torneTec.SessionManagerInterfaces.Plugins;
using System;
using System.IO;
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
            layout.Clear();
        }

        [Fact]
        public void HandsOutItsProduct()
        {
            var plugin = layout.Load("2019-A", "2019-A");
            var product = plugin.GetProduct("MatlabUserScripts");
            Assert.True(product.CanStart.CanStart);
            Assert.False(product.IsRunning);
            Assert.Empty(plugin.CustomConfigurations);
            Assert.Null(plugin.GetProduct("Other"));
        }

        [Fact]
        public void ActivateWritesSignFileAndDeactivateDeletesIt()
        {
            var activate = (IActivate)layout.Load("2019-A", "2019-A");
            Assert.False(activate.IsActive);
            activate.Activate();
            Assert.True(File.Exists(Path.Combine(layout.PluginFolder, "ACTIVE")));
            Assert.True(activate.IsActive);
            activate.Deactivate();
            Assert.False(File.Exists(Path.Combine(layout.PluginFolder, "ACTIVE")));
            Assert.False(activate.IsActive);
        }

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
            var product = (IMatlabDependentProduct)layout.Load("2019-A", "2019-A").GetProduct("MatlabUserScripts");
            Assert.Equal(string.Empty, product.GetProductConfigurationFolder());
            Directory.CreateDirectory(Path.Combine(layout.Root, "Matlab", "Local"));
            Assert.Equal(layout.Root + @"\Matlab\Local", product.GetProductConfigurationFolder());
        }
    }
}
