// Stand-in namespaces that the project imports but uses nothing from (ArcGIS.Core.Config, ArcGIS.Core.Data.Topology);
// each holds one internal type so that the using directives resolve.
namespace ArcGIS.Core.Config
{
    internal static class NamespacePlaceholder { }
}

namespace ArcGIS.Core.Data.Topology
{
    internal static class NamespacePlaceholder { }
}
