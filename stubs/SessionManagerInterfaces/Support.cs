// Stand-in for the support part of the torneTec Session Manager's interface assembly
// (torneTec.SessionManagerInterfaces): only the types and members that the plug-in uses.
using Microsoft.Win32;
using System.Collections.Generic;

namespace torneTec.SessionManagerInterfaces.Support
{
    public enum SupportCategory
    {
        Configuration
    }

    public interface ISupportInformation
    {
        SupportCategory Category { get; }
        string DisplayName { get; }
        string Documentation { get; }
        string DisplayRepresentation { get; }
        IEnumerable<string> Files { get; }
        string XMLRepresentation { get; }
    }

    public interface ICollectSupportInformation
    {
        void CollectNow();
        bool IsCollected { get; }
    }
}

namespace torneTec.SessionManagerInterfaces.Support.Services
{
    public interface IFileListService
    {
        string[] RootFolders { set; }
        string[] SearchPatterns { set; }
        bool SearchRecursively { set; }
        string DisplayRepresentation { get; }
        IEnumerable<string> Files { get; }
        string XMLRepresentation { get; }
    }

    public interface IRegistryInfoService
    {
        RegistryKey BaseKey { set; }
        string RootKey { set; }
        string DisplayRepresentation { get; }
        string XMLRepresentation { get; }
    }
}
