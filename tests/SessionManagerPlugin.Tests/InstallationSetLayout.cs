using torneTec.SessionManagerHost;
using torneTec.SessionManagerInterfaces.Plugins;
using System;
using System.IO;

namespace torneTec.Engineering.Utilities.InstallBuilder.SessionManagerPlugin.Tests
{
    /// <summary>
    /// An installation set root in a temporary folder, with the built plug-in in its InstallationSet\SessionManagerPlugins.
    /// One for all tests: Assembly.LoadFrom, as the host loads the plug-in, gives the assembly loaded first for every
    /// later path, and the plug-in finds its root from where its assembly was loaded.
    /// </summary>
    public sealed class InstallationSetLayout : IDisposable
    {
        /// <summary>
        /// A new folder name on each run, so nothing left behind by an earlier run is reused; "N"
        /// gives 32 hex digits without dashes.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        public readonly string PluginFolder;

        public InstallationSetLayout()
        {
            PluginFolder = Path.Combine(Root, "InstallationSet", "SessionManagerPlugins");
            Directory.CreateDirectory(PluginFolder);
            // File.Copy throws if the target exists. That never happens here, since Root is new
            // for each layout.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "plugin", "SessionManagerPlugin.dll"), Path.Combine(PluginFolder, "SessionManagerPlugin.dll"));
        }

        /// <summary>Loads the plug-in through the stand-in host, with the host's installation sets as its command line gives them.</summary>
        public IInstallationSet Load(string release, string rttVersion, string guid = null)
        {
            // A null release means the host lists no set of its own for the plug-in. A null
            // rttVersion means it lists no real-time set.
            return new SessionManager(Path.Combine(PluginFolder, "SessionManagerPlugin.dll"), release, guid, rttVersion).LoadPlugin();
        }

        /// <summary>Removes what a test laid out beside the plug-in.</summary>
        public void Clear()
        {
            // File.Delete does nothing when the sign file is absent. Its folder always exists, so
            // the call cannot throw.
            File.Delete(Path.Combine(PluginFolder, "ACTIVE"));
            // The plug-in folder and Root are kept, because the loaded assembly keeps pointing at
            // them for the later tests.
            foreach (var folder in new[] { "Matlab", "Setup", Path.Combine("InstallationSet", "Info") })
            {
                if (Directory.Exists(Path.Combine(Root, folder)))
                    Directory.Delete(Path.Combine(Root, folder), true);
            }
        }

        public void Dispose()
        {
            Directory.Delete(Root, true);
        }
    }
}
