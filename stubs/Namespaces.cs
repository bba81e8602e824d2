// Stand-in for the CAD host: namespaces that the add-in names in using lines and uses nothing from.
namespace Bentley.ResourceManagement { internal static class Namespace { } }
namespace Bentley.MicroStationManaged { internal static class Namespace { } }
namespace Bentley.MstnPlatformNET.InteropServices { internal static class Namespace { } }
namespace Bentley.DgnPlatformNET.Elements { internal static class Namespace { } }
namespace Bentley.GeometryNET { internal static class Namespace { } }
namespace Bentley.MicroStation.WPF { internal static class Namespace { } }
