/*
 * A support collector that points a file list service at the set's InstallationSet\Info folder. It
 * searches only for InstallationSetInstance.xml there, without descending into subfolders. The
 * file list, display text and XML all come from that service, while the caption, documentation and
 * empty-result message come from resources.
 */
using torneTec.SessionManagerInterfaces.Support.Services;
using torneTec.SessionManagerInterfaces.Support;
using System;
using System.Collections.Generic;

namespace torneTec.Engineering.Utilities.InstallBuilder.SessionManagerPlugin.Support.InstallationSettings
{
    internal class SetupConfigFile : ISupportInformation
    {
        private readonly IFileListService fileService;

        internal SetupConfigFile(string rootDirectory, IServiceProvider supportServices)
        {
            // The provider must return an IFileListService, or the cast throws; a null result
            // fails on the next line.
            fileService = (IFileListService)supportServices.GetService(typeof(IFileListService));
            // Example: root C:\Sets\R1 gives C:\Sets\R1\InstallationSet\Info.
            fileService.RootFolders = new string[] { string.Format(@"{0}\InstallationSet\Info", rootDirectory) };
            fileService.SearchPatterns = new string[] {"InstallationSetInstance.xml"};
            fileService.SearchRecursively = false;
        }

        #region ISupportInformation Members

        public SupportCategory Category
        {
            get { return SupportCategory.Configuration; }
        }

        public string DisplayName
        {
            get { return Resources.SetupConfigFileCaption; }
        }

        public string Documentation
        {
            get { return Resources.SetupConfigFileDoc; }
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
