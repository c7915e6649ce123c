/*
 * Holds the settings for a range-domain check on one table in one of three forms, chosen by
 * constructor: a named domain, text min and max bounds, or date bounds. Only the date form sets
 * IsDate, which tells readers which pair of bounds to use. Every property is a plain get and set
 * with no checks.
 */
using SelviTix.GeoData.Sentry.Runs.WhereClause;

namespace SelviTix.GeoData.Sentry.Data.Sentry;

[Serializable]
public class RangeDomainData : WhereClauseData
{
	public enum DomainType
	{
		RangeDomain,
		Date,
		DomainTable
	}

	private string max;

	private string min;

	private DateTime minDate;

	private DateTime maxDate;

	private bool isDate;

	private string domainName;

	public bool IsDate
	{
		get
		{
			return isDate;
		}
		set
		{
			isDate = value;
		}
	}

	public DateTime MinDate
	{
		get
		{
			return minDate;
		}
		set
		{
			minDate = value;
		}
	}

	public DateTime MaxDate
	{
		get
		{
			return maxDate;
		}
		set
		{
			maxDate = value;
		}
	}

	/// <summary>
	/// Treats DateTime.MaxValue as open-ended: a maxDate of MaxValue returns the current local
	/// time, and any other date is returned unchanged.
	/// </summary>
	public DateTime MaxDateConsideringToday
	{
		get
		{
			if (maxDate == DateTime.MaxValue)
			{
				return DateTime.Now;
			}
			return maxDate;
		}
	}

	public string Max
	{
		get
		{
			return max;
		}
		set
		{
			max = value;
		}
	}

	public string Min
	{
		get
		{
			return min;
		}
		set
		{
			min = value;
		}
	}

	public string DomainName
	{
		get
		{
			return domainName;
		}
		set
		{
			domainName = value;
		}
	}

	public RangeDomainData(TableTestData tableTestData, string domainName, bool allowNulls)
		: base(tableTestData, TestDataType.RangeDomain, allowNulls)
	{
		this.domainName = domainName;
	}

	/// <summary>
	/// Bounds are stored as the strings given, with no parsing.
	/// </summary>
	public RangeDomainData(TableTestData tableTestData, string min, string max, bool allowNulls)
		: base(tableTestData, TestDataType.RangeDomain, allowNulls)
	{
		this.max = max;
		this.min = min;
	}

	public RangeDomainData(TableTestData tableTestData, DateTime minDate, DateTime maxDate, bool allowNulls)
		: base(tableTestData, TestDataType.RangeDomain, allowNulls)
	{
		this.maxDate = maxDate;
		this.minDate = minDate;
		isDate = true;
	}

	/// <summary>
	/// Leaves every field of this class at its default.
	/// </summary>
	public RangeDomainData()
	{
	}
}
