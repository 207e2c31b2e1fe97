/*
 * A support collector that points a file list service at the set's Setup folder and looks only for
 * setup.ilg there, without descending into subfolders. The file list, display text and XML come
 * from that service. The caption, documentation and empty-result message come from resources.
 */
using torneTec.SessionManagerInterfaces.Support.Services;
using torneTec.SessionManagerInterfaces.Support;
using System.Collections.Generic;
using System;

namespace torneTec.Engineering.Utilities.InstallBuilder.SessionManagerPlugin.Support.InstallationSettings
{
    internal class SetupInformationFile : ISupportInformation
    {
        private readonly IFileListService fileService;

        internal SetupInformationFile(string rootDirectory, IServiceProvider supportServices)
        {
            // The provider must return an IFileListService, or the cast throws; a null result
            // fails on the next line.
            fileService = (IFileListService)supportServices.GetService(typeof(IFileListService));
            // Example: root C:\Sets\R1 gives C:\Sets\R1\Setup.
            fileService.RootFolders = new string[] { string.Format(@"{0}\Setup", rootDirectory) };
            fileService.SearchPatterns = new string[] { "setup.ilg" };
            fileService.SearchRecursively = false;
        }

        #region ISupportInformation Members

        public SupportCategory Category
        {
            get { return SupportCategory.Configuration; }
        }

        public string DisplayName
        {
            get { return Resources.SetupInformationFileCaption; }
        }

        public string Documentation
        {
            get { return Resources.SetupInformationFileDoc; }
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
