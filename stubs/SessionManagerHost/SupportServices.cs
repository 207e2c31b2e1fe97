// Plain stand-in for the torneTec Session Manager's support services: lists of files from the disk and
// settings from the registry, a new service on each call, as the host hands them to its plug-ins.
using torneTec.SessionManagerInterfaces.Support.Services;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace torneTec.SessionManagerHost
{
    public class SupportServices : IServiceProvider
    {
        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IFileListService))
                return new FileListService();
            if (serviceType == typeof(IRegistryInfoService))
                return new RegistryInfoService();
            return null;
        }
    }

    public class FileListService : IFileListService
    {
        public string[] RootFolders { get; set; }
        public string[] SearchPatterns { get; set; }
        public bool SearchRecursively { get; set; }

        public IEnumerable<string> Files
        {
            get
            {
                var option = SearchRecursively ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
                return RootFolders.Where(Directory.Exists)
                    .SelectMany(folder => SearchPatterns.SelectMany(pattern => Directory.GetFiles(folder, pattern, option))).ToList();
            }
        }

        public string DisplayRepresentation
        {
            get { return string.Join(Environment.NewLine, Files); }
        }

        public string XMLRepresentation
        {
            get { return new XElement("Files", Files.Select(file => new XElement("File", file))).ToString(); }
        }
    }

    public class RegistryInfoService : IRegistryInfoService
    {
        public RegistryKey BaseKey { get; set; }
        public string RootKey { get; set; }

        public string DisplayRepresentation
        {
            get
            {
                var registry = Read();
                if (!registry.Descendants("Value").Any())
                    return string.Empty;

                return string.Join(Environment.NewLine, registry.Elements().Select(key => string.Format("[{0}]", (string)key.Attribute("Name"))
                    + string.Concat(key.Elements().Select(value => string.Format("{0}\"{1}\"=\"{2}\"", Environment.NewLine, (string)value.Attribute("Name"), value.Value)))));
            }
        }

        public string XMLRepresentation
        {
            get { return Read().ToString(); }
        }

        /// <summary>Reads BaseKey\RootKey and every key below it.</summary>
        private XElement Read()
        {
            return new XElement("Registry", Below(BaseKey.OpenSubKey(RootKey)).Select(key => new XElement("Key", new XAttribute("Name", key.Name),
                key.GetValueNames().Select(name => new XElement("Value", new XAttribute("Name", name), key.GetValue(name))))));
        }

        private static IEnumerable<RegistryKey> Below(RegistryKey key)
        {
            if (key == null)
                return new RegistryKey[0];

            return new[] { key }.Concat(key.GetSubKeyNames().SelectMany(name => Below(key.OpenSubKey(name))));
        }
    }
}
