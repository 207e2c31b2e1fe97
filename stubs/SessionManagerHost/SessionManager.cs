// Plain stand-in for the torneTec Session Manager program: its session manager lists the installation sets
// given on the command line, and it loads a plug-in the way the host does.
using torneTec.SessionManagerInterfaces;
using torneTec.SessionManagerInterfaces.Enums;
using torneTec.SessionManagerInterfaces.Plugins;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace torneTec.SessionManagerHost
{
    public class InstallationSet : torneTec.SessionManagerInterfaces.IInstallationSet
    {
        public string RootDirectory { get; set; }
        public string Release { get; set; }
        public string Version { get; set; }
        public InstallationSetKind Type { get; set; }
        public bool IsActive { get; set; }
        public IEnumerable<string> Products { get; set; }
        public string InstallationGuid { get; set; }
    }

    public class SessionManager : ISessionManager
    {
        private readonly string pluginPath;
        private readonly List<torneTec.SessionManagerInterfaces.IInstallationSet> installationSets = new List<torneTec.SessionManagerInterfaces.IInstallationSet>();

        /// <param name="release">Release of the plug-in's own installation set; null: the set is unknown to the host.</param>
        /// <param name="guid">InstallationGuid of the plug-in's own installation set.</param>
        /// <param name="rttVersion">Version of an active RealTimeTargetSystems set; null: there is none.</param>
        public SessionManager(string pluginPath, string release, string guid, string rttVersion)
        {
            this.pluginPath = pluginPath;
            if (release != null)
                installationSets.Add(new InstallationSet { RootDirectory = new FileInfo(pluginPath).Directory.Parent.Parent.FullName, Release = release, Version = release, Type = InstallationSetKind.Product, IsActive = true, Products = new[] { "MatlabUserScripts" }, InstallationGuid = guid });
            if (rttVersion != null)
                installationSets.Add(new InstallationSet { RootDirectory = "RealTimeTargetSystems " + rttVersion, Release = rttVersion, Version = rttVersion, Type = InstallationSetKind.RealTimeTargetSystems, IsActive = true, Products = new[] { "RealTimeTargetSystems" } });
        }

        public IEnumerable<torneTec.SessionManagerInterfaces.IInstallationSet> InstallationSets
        {
            get { return installationSets; }
        }

        /// <summary>Loads the plug-in, creates its start, initializes it and reads IsActive, as the host showing its plug-ins does.</summary>
        public torneTec.SessionManagerInterfaces.Plugins.IInstallationSet LoadPlugin()
        {
            var pluginType = Assembly.LoadFrom(pluginPath).GetExportedTypes()
                .First(type => typeof(torneTec.SessionManagerInterfaces.Plugins.IInstallationSet).IsAssignableFrom(type));
            var plugin = (torneTec.SessionManagerInterfaces.Plugins.IInstallationSet)Activator.CreateInstance(pluginType);
            plugin.InitPlugin(this);
            var activate = plugin as IActivate;
            if (activate != null)
                Console.WriteLine("Loaded {0}, IsActive: {1}", pluginType.FullName, activate.IsActive);
            return plugin;
        }
    }
}
