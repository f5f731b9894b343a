// Stand-in for the point-of-sale host's API, which no registry serves: only the members the
// plug-in calls. The host sets PluginContext; its licence check is the host's and is not here.
using System;

namespace Resto.Front.Api {
    public interface IFrontPlugin : IDisposable { }

    public interface ILog {
        void Info(string message);
        void Warn(string message);
        void Error(string message);
        void Error(string message, Exception exception);
    }

    public class Terminal {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }

    public class Restaurant {
        public string Name { get; set; }
        public string CompanyName { get; set; }
        public string DepartmentCode { get; set; }
    }

    public interface IOperationService {
        Terminal GetHostTerminal();
        Restaurant GetHostRestaurant();
    }

    public static class PluginContext {
        public static ILog Log { get; set; }
        public static IOperationService Operations { get; set; }
    }
}

namespace Resto.Front.Api.Attributes {
    public sealed class PluginLicenseModuleIdAttribute : Attribute {
        public PluginLicenseModuleIdAttribute(int moduleId) { }
    }
}
