/*
 * Static helpers that map test data types to their reporting category and supply the comparison
 * choices as label and enum pairs for lists. GetTestCategory is a pure switch with no state, while
 * the equality list is one shared array built once.
 */
using SelviTix.GeoData.Sentry.Common;

namespace SelviTix.GeoData.Sentry.Data;

public class TestEqualityTypeMapper
{
	/// <summary>
	/// Holds six entries in alphabetical label order. GetEqualityTypeAsLhListItems hands out this
	/// same array, so changing one of its elements changes it for every later caller.
	/// </summary>
	private static readonly LhListItem[] TestEqualityTypeAsLhListItems = new LhListItem[]
	{
		new LhListItem("equal", TestEqualityType.EqualTo),
		new LhListItem("equal to or greater than", TestEqualityType.EqualToOrGreaterThan),
		new LhListItem("equal to or less than", TestEqualityType.EqualToOrLessThan),
		new LhListItem("greater than", TestEqualityType.GreaterThan),
		new LhListItem("less than", TestEqualityType.LessThan),
		new LhListItem("not equal to", TestEqualityType.NotEqualTo)
	};

	public static TestCategory GetTestCategory(TestDataType dataDataType)
	{
		// For example, SubtypeDependency yields SingleColumnAttribute and Relationship yields
		// ReferentialIntegrity. The groups are four connectivity types, ten single-column, two
		// multi-column, eight spatial and one referential. Any value not listed, including one
		// added to TestDataType later, throws a SentryException naming it.
		return dataDataType switch
		{
			TestDataType.EdgeToEdge => TestCategory.LogicalConnectivity, 
			TestDataType.JunctionToEdge => TestCategory.LogicalConnectivity, 
			TestDataType.EdgeToEdgeWithFilters => TestCategory.LogicalConnectivity, 
			TestDataType.JunctionWithValentFilters => TestCategory.LogicalConnectivity, 
			TestDataType.CodedDomain => TestCategory.SingleColumnAttribute, 
			TestDataType.RangeDomain => TestCategory.SingleColumnAttribute, 
			TestDataType.Subtype => TestCategory.SingleColumnAttribute, 
			TestDataType.NonStandardValues => TestCategory.SingleColumnAttribute, 
			TestDataType.Null => TestCategory.SingleColumnAttribute, 
			TestDataType.UniqueSingleColumn => TestCategory.SingleColumnAttribute, 
			TestDataType.SingleValue => TestCategory.SingleColumnAttribute, 
			TestDataType.ColumnLength => TestCategory.SingleColumnAttribute, 
			TestDataType.SubtypeDependency => TestCategory.SingleColumnAttribute, 
			TestDataType.SubtypeNull => TestCategory.SingleColumnAttribute, 
			TestDataType.CustomQuery => TestCategory.MultiColumnAttribute, 
			TestDataType.UniqueMultipleColumn => TestCategory.MultiColumnAttribute, 
			TestDataType.Intersect => TestCategory.SpatialRelationship, 
			TestDataType.Overshoot => TestCategory.SpatialRelationship, 
			TestDataType.Overlap => TestCategory.SpatialRelationship, 
			TestDataType.Duplicate => TestCategory.SpatialRelationship, 
			TestDataType.Geometry => TestCategory.SpatialRelationship, 
			TestDataType.MinimumLength => TestCategory.SpatialRelationship, 
			TestDataType.Cutback => TestCategory.SpatialRelationship, 
			TestDataType.DisconnectedEdge => TestCategory.SpatialRelationship, 
			TestDataType.Relationship => TestCategory.ReferentialIntegrity,
			_ => throw new SentryException($"TestDataType {dataDataType} does not map to a category."), 
		};
	}

	public static LhListItem[] GetEqualityTypeAsLhListItems()
	{
		return TestEqualityTypeAsLhListItems;
	}

	private static LhListItem CreateListItem(TestDataType dataType)
	{
		// Takes the label from the ToUiString extension on TestDataType and carries the enum value
		// as the item's second argument.
		return new LhListItem(dataType.ToUiString(), dataType);
	}
}
