/*
 * A support collector for installer logs. It points a file list service at a folder under the
 * machine-wide common application data path, keyed by the installation GUID. It collects every
 * file there, including files in all subfolders. File list, display text and XML come from the
 * service, and caption, documentation and empty-result message come from resources.
 */
using torneTec.SessionManagerInterfaces.Support.Services;
using torneTec.SessionManagerInterfaces.Support;
using System.Collections.Generic;
using System;

namespace torneTec.Engineering.Utilities.InstallBuilder.SessionManagerPlugin.Support.InstallationSettings
{
    internal class SetupLogFiles : ISupportInformation
    {
        private readonly IFileListService fileService;

        internal SetupLogFiles(string installationGuid, IServiceProvider supportServices)
        {
            // The provider must return an IFileListService, or the cast throws; a null result
            // fails on the next line.
            fileService = (IFileListService)supportServices.GetService(typeof(IFileListService));
            // Example: with common application data at C:\ProgramData and GUID G, the GUID becomes
            // the second segment below it. The plugin passes an empty GUID when no set matches its
            // root, which leaves that segment empty.
            fileService.RootFolders = new string[] { 
                string.Format(@"{0}\dSPACE\{1}\dSPACEInstaller", 
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), installationGuid)
            };
            // Combined with recursive search, this pattern takes every file in the whole folder
            // tree.
            fileService.SearchPatterns = new string[] { "*.*" };
            fileService.SearchRecursively = true;
        }

        #region ISupportInformation Members

        public SupportCategory Category
        {
            get { return SupportCategory.Configuration; }
        }

        public string DisplayName
        {
            get { return Resources.SetupLogFilesCaption; }
        }

        public string Documentation
        {
            get { return Resources.SetupLogFilesDoc; }
        }

        public string DisplayRepresentation
        {
            get
            {
                string text = fileService.DisplayRepresentation;
                // When the service finds nothing, its empty or null text is replaced by a no-files
                // resource message.
                if (string.IsNullOrEmpty(text))
                    text = Resources.NoFilesInfo;

                return text;
            }
        }

        public IEnumerable<string> Files
        {
            get { return fileService.Files; }
        }

        public string XMLRepresentation
        {
            get { return fileService.XMLRepresentation; }
        }

        #endregion
    }
}
