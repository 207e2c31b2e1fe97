// Stand-in for the torneTec Session Manager's interface assembly (torneTec.SessionManagerInterfaces):
// only the types and members that the plug-in uses.
using torneTec.SessionManagerInterfaces.Enums;
using System.Collections.Generic;

namespace torneTec.SessionManagerInterfaces
{
    public interface ISessionManager
    {
        IEnumerable<IInstallationSet> InstallationSets { get; }
    }

    public interface IInstallationSet
    {
        string RootDirectory { get; }
        string Release { get; }
        string Version { get; }
        InstallationSetKind Type { get; }
        bool IsActive { get; }
        IEnumerable<string> Products { get; }
        string InstallationGuid { get; }
    }

    public interface IProductStartupInfo
    {
        bool CanStart { get; }
        string StartupRejectionReason { get; }
    }
}

namespace torneTec.SessionManagerInterfaces.Enums
{
    public enum InstallationSetKind
    {
        Product,
        RealTimeTargetSystems
    }
}

namespace torneTec.SessionManagerInterfaces.Plugins
{
    public interface IInstallationSet
    {
        void InitPlugin(ISessionManager sessionManager);
        IProduct GetProduct(string uniqueProductName);
        object GetInformation(object query);
        IEnumerable<ICustomConfigurator> CustomConfigurations { get; }
    }

    public interface IProduct
    {
        IProductStartupInfo CanStart { get; }
        object GetInformation(object query);
        bool IsRunning { get; }
    }

    public interface ICustomConfigurator
    {
    }

    public interface IActivate
    {
        void Activate();
        bool CanUserDeactivate { get; }
        void Deactivate();
        IEnumerable<string> DefaultAutomationServer { get; }
        IEnumerable<string> FileAssociations { get; }
        bool IsActive { get; }
        bool StartMenuEntry { get; }
    }

    public interface IMatlabDependentProduct
    {
        string GetProductConfigurationFolder();
    }
}
