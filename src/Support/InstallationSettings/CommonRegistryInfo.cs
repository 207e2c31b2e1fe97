/*
 * A support collector for registry settings. The constructor fetches a registry info service from
 * the provider and points it at a fixed SOFTWARE subkey under HKEY_LOCAL_MACHINE. Display and XML
 * text are read from that service whenever requested, and caption and documentation come from
 * resources. It lists no files. CollectNow only sets the flag that IsCollected reports.
 */
using torneTec.SessionManagerInterfaces.Support;
using torneTec.SessionManagerInterfaces.Support.Services;
using Microsoft.Win32;
using System;
using System.Collections.Generic;

namespace torneTec.Engineering.Utilities.InstallBuilder.SessionManagerPlugin.Support.InstallationSettings
{
    internal class CommonRegistryInfo : ISupportInformation, ICollectSupportInformation
    {
        private readonly IRegistryInfoService registryService;
        private bool isCollected;

        internal CommonRegistryInfo(IServiceProvider supportServices)
        {
            // The provider must supply this service: the cast throws if another type comes back,
            // and a null result fails when BaseKey is set on the next line.
            registryService = (IRegistryInfoService)supportServices.GetService(typeof(IRegistryInfoService));
            registryService.BaseKey = Registry.LocalMachine;
            registryService.RootKey = "SOFTWARE\\torneTec";
        }

        #region ISupportInformation Members

        public SupportCategory Category
        {
            get { return SupportCategory.Configuration; }
        }

        public string DisplayName
        {
            get { return Resources.CommonRegistryInfoCaption; }
        }

        public string Documentation
        {
            get { return Resources.CommonRegistryInfoDoc; }
        }

        public string DisplayRepresentation
        {
            get
            {
                string text = registryService.DisplayRepresentation;
                // A null or empty text from the service is replaced by a resource message.
                if (string.IsNullOrEmpty(text))
                    text = Resources.NoSettingsInfo;

                return text;
            }
        }

        public IEnumerable<string> Files
        {
            get
            {
                return new List<string>();
            }
        }

        public string XMLRepresentation
        {
            get { return registryService.XMLRepresentation; }
        }

        #endregion

        #region ICollectSupportInformation Members

        public void CollectNow()
        {
            // Nothing is gathered here; the content is still read live from the service's
            // properties.
            isCollected = true;
        }

        public bool IsCollected
        {
            get { return isCollected; }
        }
        
        #endregion
    }
}
