// Plain stand-in for the torneTec Session Manager program: runs one command of the host on the plug-in.
using torneTec.SessionManagerInterfaces.Plugins;
using torneTec.SessionManagerInterfaces.Support;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace torneTec.SessionManagerHost
{
    public static class Program
    {
        private static readonly string[] Options = { "--release", "--guid", "--rtt" };

        public static int Main(string[] args)
        {
            var words = new List<string>();
            var options = new Dictionary<string, string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (Options.Contains(args[i]) && i + 1 < args.Length)
                    options[args[i]] = args[++i];
                else
                    words.Add(args[i]);
            }

            string command = words.Count > 1 ? words[1] : null;
            bool withName = command == "product";
            if (words.Count != (withName ? 3 : 2) || !File.Exists(words[0]) || !new[] { "status", "activate", "deactivate", "product", "support" }.Contains(command))
            {
                Console.Error.WriteLine("usage: SessionManagerHost.exe <plug-in dll> status|activate|deactivate|product NAME|support [--release R] [--guid G] [--rtt V]");
                return 2;
            }

            string release, guid, rttVersion;
            options.TryGetValue("--release", out release);
            options.TryGetValue("--guid", out guid);
            options.TryGetValue("--rtt", out rttVersion);
            var sessionManager = new SessionManager(Path.GetFullPath(words[0]), release, guid, rttVersion);
            foreach (var set in sessionManager.InstallationSets)
                Console.WriteLine("Installation set {0}: {1} {2}, active: {3}", set.RootDirectory, set.Type, set.Version, set.IsActive);

            var plugin = sessionManager.LoadPlugin();
            var activate = (IActivate)plugin;
            switch (command)
            {
                case "status":
                    Console.WriteLine("IsActive: {0}", activate.IsActive);
                    Console.WriteLine("CanUserDeactivate: {0}", activate.CanUserDeactivate);
                    Console.WriteLine("StartMenuEntry: {0}", activate.StartMenuEntry);
                    Console.WriteLine("FileAssociations: {0}", string.Join(", ", activate.FileAssociations));
                    Console.WriteLine("DefaultAutomationServer: {0}", string.Join(", ", activate.DefaultAutomationServer));
                    Console.WriteLine("CustomConfigurations: {0}", plugin.CustomConfigurations.Count());
                    break;
                case "activate":
                    activate.Activate();
                    Console.WriteLine("IsActive: {0}", activate.IsActive);
                    break;
                case "deactivate":
                    activate.Deactivate();
                    Console.WriteLine("IsActive: {0}", activate.IsActive);
                    break;
                case "product":
                    var product = plugin.GetProduct(words[2]);
                    if (product == null)
                    {
                        Console.WriteLine("Product {0} is not provided.", words[2]);
                        break;
                    }
                    Console.WriteLine("CanStart: {0}", product.CanStart.CanStart);
                    Console.WriteLine("StartupRejectionReason: {0}", product.CanStart.StartupRejectionReason);
                    Console.WriteLine("IsRunning: {0}", product.IsRunning);
                    var matlabDependent = product as IMatlabDependentProduct;
                    if (matlabDependent != null)
                        Console.WriteLine("ProductConfigurationFolder: {0}", matlabDependent.GetProductConfigurationFolder());
                    break;
                case "support":
                    foreach (var item in (IEnumerable<ISupportInformation>)plugin.GetInformation(new SupportServices()))
                    {
                        var collect = item as ICollectSupportInformation;
                        if (collect != null)
                            collect.CollectNow();
                        Console.WriteLine("== {0}: {1}", item.Category, item.DisplayName);
                        Console.WriteLine(item.Documentation);
                        Console.WriteLine(item.DisplayRepresentation);
                        Console.WriteLine("Files: {0}", string.Join(", ", item.Files));
                        Console.WriteLine(item.XMLRepresentation);
                    }
                    break;
            }
            return 0;
        }
    }
}
