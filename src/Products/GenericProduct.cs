/*
 * Represents the single product this plugin exposes. It always reports that it can start, that it
 * is not running, and it answers no information queries. Its only real work is building a
 * configuration folder path under the owning plugin's installation set root and returning it only
 * if that folder exists.
 */
using System.IO;
using torneTec.SessionManagerInterfaces;
using System;
using torneTec.SessionManagerInterfaces.Plugins;

namespace torneTec.Engineering.Utilities.InstallBuilder.SessionManagerPlugin.Products
{
    internal class GenericProduct : torneTec.SessionManagerInterfaces.Plugins.IProduct, IMatlabDependentProduct
    {
        private SessionManagerPlugin SessionManagerPlugin { get; set; }

        public GenericProduct( SessionManagerPlugin plugin)
        {
            SessionManagerPlugin = plugin;
        }

        public IProductStartupInfo CanStart
        {
            get { return new ProductStartupInfo(string.Empty); }
        }

        public object GetInformation(object query)
        {
            return null;
        }

        public bool IsRunning
        {
            get { return false; }
        }

        public string GetProductConfigurationFolder()
        {
            // InstallationSetRoot is only assigned by the plugin's release check, so that check
            // must run before this. Example: root C:\Sets\R1\ is trimmed to C:\Sets\R1, and the
            // fixed suffix is appended to it.
            var potentialMatlabConfigFolderPath = SessionManagerPlugin.InstallationSetRoot.FullName.TrimEnd('\\') + @"\Matlab\Local";
            return Directory.Exists(potentialMatlabConfigFolderPath) ? potentialMatlabConfigFolderPath : string.Empty;
        }
    }
}
