// Stand-in for the ArcGIS Pro SDK's utility network (see Data/Geodatabase.cs): a utility network is a GDB_Items
// row of Type 'Utility Network' in the store; its Definition holds the network's XML definition.
namespace ArcGIS.Core.Data.UtilityNetwork
{
    public sealed class UtilityNetwork : Dataset
    {
        internal UtilityNetwork(Geodatabase geodatabase, string name) : base(geodatabase, name, 0) { }

        public override DatasetType Type => DatasetType.UtilityNetwork;
    }

    public sealed partial class UtilityNetworkDefinition : Definition
    {
        internal const string ItemType = "Utility Network";

        /// <summary>definition: the item's XML (see UtilityNetworkDefinition.cs).</summary>
        internal UtilityNetworkDefinition(string name, string definition) : base(name)
        {
            Load(definition);
        }
    }
}
