/*
 * Holds a subtype check on one table, naming the subtype domain to test against, with nulls not
 * allowed.
 */
using SelviTix.GeoData.Sentry.Runs.WhereClause;

namespace SelviTix.GeoData.Sentry.Data.Sentry;

[Serializable]
public class SubtypeData : WhereClauseData
{
	private string subtypeDomainName;

	public string SubtypeDomainName
	{
		get
		{
			return subtypeDomainName;
		}
		set
		{
			subtypeDomainName = value;
		}
	}

	public SubtypeData()
	{
	}

	public SubtypeData(TableTestData tableTestData, string subtypeDomainName)
		: base(tableTestData, TestDataType.Subtype, allowNull: false)
	{
		this.subtypeDomainName = subtypeDomainName;
	}
}
