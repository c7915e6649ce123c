/*
 * Describes a referential-integrity check between two tables, exposing the base's first and second
 * tables as source and destination together with a direction, and creating a RelationshipRun to
 * execute it.
 */
using SelviTix.GeoData.Sentry.Runs;
using SelviTix.GeoData.Sentry.Runs.WhereClause;

namespace SelviTix.GeoData.Sentry.Data.Sentry;

[Serializable]
public class RelationshipData : WhereClauseData
{
	private RelationshipDirection direction;

	public RelationshipDirection Direction
	{
		get
		{
			return direction;
		}
		set
		{
			direction = value;
		}
	}

	public TableTestData SourceTable => base.TableOne;

	public TableTestData DestinationTable => base.TableTwo;

	public RelationshipData()
	{
		// Set here because this constructor passes no type to the base.
		base.TestDataType = TestDataType.Relationship;
	}

	public RelationshipData(TableTestData sourceTable, TableTestData destinationTable, RelationshipDirection direction)
		: base(sourceTable, destinationTable, TestDataType.Relationship)
	{
		this.direction = direction;
	}

	public override object Clone()
	{
		// Clones each table rather than sharing it, keeps the direction, then carries over Id.
		return new RelationshipData((TableTestData)SourceTable.Clone(), (TableTestData)DestinationTable.Clone(), direction)
		{
			Id = base.Id
		};
	}

	public override TestRun CreateRun()
	{
		return new RelationshipRun(this);
	}
}
