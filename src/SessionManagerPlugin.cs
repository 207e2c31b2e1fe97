/*
 * Plugs one installation set into the session manager host. InitPlugin stores the host and starts
 * an empty configurator list, GetProduct hands out the single generic product by name, and
 * GetInformation builds four support collectors for the set. Activation is kept as a marker file
 * named ACTIVE under InstallationSet\SessionManagerPlugins; Activate creates it and Deactivate
 * deletes it, and both swallow any error. IsActive needs both the marker and a passing release
 * check. That check finds the set root two directory levels above the running assembly and caches
 * it together with the release version and a matched active set; InstallationSetRoot is only
 * assigned there, so other members that use the root depend on it having run.
 */
using torneTec.Engineering.Utilities.InstallBuilder.SessionManagerPlugin.Products;
using torneTec.Engineering.Utilities.InstallBuilder.SessionManagerPlugin.Support.InstallationSettings;
using torneTec.SessionManagerInterfaces;
using torneTec.SessionManagerInterfaces.Enums;
using torneTec.SessionManagerInterfaces.Plugins;
using torneTec.SessionManagerInterfaces.Support;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace torneTec.Engineering.Utilities.InstallBuilder.SessionManagerPlugin
{
    public class SessionManagerPlugin : torneTec.SessionManagerInterfaces.Plugins.IInstallationSet, IActivate
    {
        /// <summary>
        /// Created once in the constructor and returned on every matching GetProduct call, so all
        /// callers share one instance.
        /// </summary>
        private readonly torneTec.SessionManagerInterfaces.Plugins.IProduct productGeneric;
        private string myReleaseVersion;
        private torneTec.SessionManagerInterfaces.IInstallationSet releaseInstallationSet;

        internal DirectoryInfo InstallationSetRoot { get; private set; }
        /// <summary>
        /// Null until InitPlugin runs; the explicit CustomConfigurations property returns this same
        /// list.
        /// </summary>
        internal List<ICustomConfigurator> CustomConfigurators { get; set; }

        public SessionManagerPlugin()
        {
            productGeneric = new GenericProduct(this);
        }

        internal ISessionManager SessionManager { get; private set; }

        public void InitPlugin(ISessionManager sessionManager)
        {
            SessionManager = sessionManager;
            CustomConfigurators = new List<ICustomConfigurator>();
        }

        public torneTec.SessionManagerInterfaces.Plugins.IProduct GetProduct(string uniqueProductName)
        {
            // Any name that does not match, including null, yields null.
            if (uniqueProductName == Resources.UniqueProductName)
                return productGeneric;

            return null;
        }

        public object GetInformation(object query)
        {
            // Only a service provider query yields support information; any other query object, or
            // null, returns null.
            var supportServices = query as IServiceProvider;
            if (supportServices != null)
            {
                // Sets are matched by exact string equality on the root path, so a trailing
                // backslash or different casing finds no set, and the log collector then gets an
                // empty GUID.
                var ownInstallationSet = SessionManager.InstallationSets.Where(set => set.RootDirectory == InstallationSetRoot.FullName).FirstOrDefault();
                return new List<ISupportInformation>
                {
                    new CommonRegistryInfo(supportServices),
                    new SetupConfigFile(InstallationSetRoot.FullName, supportServices),
                    new SetupInformationFile(InstallationSetRoot.FullName, supportServices),
                    new SetupLogFiles((ownInstallationSet != null) ? ownInstallationSet.InstallationGuid : string.Empty, supportServices)
                };
            }

            return null;
        }

        IEnumerable<ICustomConfigurator> torneTec.SessionManagerInterfaces.Plugins.IInstallationSet.CustomConfigurations
        {
            get { return CustomConfigurators; }
        }

        #region Implementation of IActivate

        void IActivate.Activate()
        {
            // Any failure, such as a missing folder or no write access, is swallowed, so the
            // plugin just stays inactive.
            try
            {
                //Create sign file
                if (!File.Exists(InstallationSetRoot.FullName.TrimEnd('\\') + @"\InstallationSet\SessionManagerPlugins\ACTIVE"))
                {
                    // One zero byte is written and only the file's existence matters to IsActive;
                    // the existence check above leaves an existing marker untouched.
                    using (var fs = File.Create(InstallationSetRoot.FullName.TrimEnd('\\') + @"\InstallationSet\SessionManagerPlugins\ACTIVE"))
                    {
                        fs.WriteByte(0);
                    }
                }
            }
            catch (Exception)
            { 
            }
        }

        bool IActivate.CanUserDeactivate
        {
            get { return true; }
        }

        void IActivate.Deactivate()
        {
            //Delete sign file
            try
            {
                // Errors, including a missing folder, are swallowed, so deactivation never reports
                // a failure.
                File.Delete(InstallationSetRoot.FullName.TrimEnd('\\') + @"\InstallationSet\SessionManagerPlugins\ACTIVE");
            }
            catch (Exception)
            { 
            }
        }

        IEnumerable<string> IActivate.DefaultAutomationServer
        {
            get { return new List<string>(); }
        }

        IEnumerable<string> IActivate.FileAssociations
        {
            get { return new List<string>(); }
        }

        bool IActivate.IsActive
        {
            get
            {
                // The release check runs first because it also assigns InstallationSetRoot, which
                // the marker path is built from.
                if (CheckIfCorrespondingReleaseIsActive())
                    return File.Exists(InstallationSetRoot.FullName.TrimEnd('\\') + @"\InstallationSet\SessionManagerPlugins\ACTIVE");

                return false;
            }
        }

        bool IActivate.StartMenuEntry
        {
            get { return false; }
        }

        private bool CheckIfCorrespondingReleaseIsActive()
        {
            // The cached values are rebuilt when the version or the matched set is missing, or
            // when that set is no longer active; otherwise the earlier result is reused.
            if (myReleaseVersion == null || releaseInstallationSet == null || (releaseInstallationSet != null && !releaseInstallationSet.IsActive))
            {
                try
                {
                    // Example: an assembly in C:\Sets\R1\InstallationSet\SessionManagerPlugins
                    // gives root C:\Sets\R1, two levels above the assembly folder, which matches
                    // the marker path.
                    var dir = new FileInfo(Assembly.GetExecutingAssembly().Location).Directory;
                    if (dir == null)
                        return false;

                    var parentDir = dir.Parent;
                    if (parentDir == null)
                        return false;

                    parentDir = parentDir.Parent;
                    if (parentDir == null)
                        return false;

                    InstallationSetRoot = parentDir;
                }
                catch (Exception) { return false; }

                //Find out corresponding release name
                var ownInstallationSet =
                    SessionManager.InstallationSets.Where(set => set.RootDirectory == InstallationSetRoot.FullName).FirstOrDefault();
                // This is the release of the set registered at this root, or empty when no set is
                // registered there.
                myReleaseVersion = (ownInstallationSet != null) ? ownInstallationSet.Release : string.Empty;

                //Find corresponding release instance
                releaseInstallationSet =
                    SessionManager.InstallationSets.SelectMany(set => set.Products, (set, product) => new { set, product })
                    .Where(m => m.set.Type == InstallationSetKind.RealTimeTargetSystems && m.set.IsActive)
                    .Select(m => m.set).FirstOrDefault();
            }

            // An empty version passes outright, so IsActive then rests on the marker file alone.
            if (string.IsNullOrEmpty(myReleaseVersion))
                return true;

            // The matched set is the first active RealTimeTargetSystems set that has at least one
            // product, because SelectMany drops sets without products; it is chosen without regard
            // to version. The check passes only if its Version equals this set's Release, and
            // fails when no such set exists.
            if (releaseInstallationSet != null)
                return releaseInstallationSet.Version == myReleaseVersion;

            return false;
        }

        #endregion
    }
}
