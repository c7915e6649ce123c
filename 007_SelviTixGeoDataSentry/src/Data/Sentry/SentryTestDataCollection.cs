/*
 * Lookup by numeric id: IndexOf turns the id into text, sorts the whole list in place by Id, then
 * binary-searches a probe carrying that Id.
 */
namespace SelviTix.GeoData.Sentry.Data.Sentry;

[Serializable]
public class SentryTestDataCollection : List<WhereClauseData>
{
	private class SentryTestDataIdComparer : IComparer<WhereClauseData>
	{
		public int Compare(WhereClauseData x, WhereClauseData y)
		{
			// Compares Id as text, so "10" sorts before "9".
			return string.Compare(x.Id.ToString(), y.Id.ToString());
		}
	}

	public int IndexOf(long id)
	{
		WhereClauseData whereClauseData = new WhereClauseData();
		whereClauseData.Id = id.ToString();
		IComparer<WhereClauseData> comparer = new SentryTestDataIdComparer();
		Sort(comparer);
		return BinarySearch(whereClauseData, comparer);
	}

	public bool Contains(long id)
	{
		return IndexOf(id) > -1;
	}

	public WhereClauseData Get(long id)
	{
		// Throws ArgumentOutOfRangeException when no item matches.
		return base[IndexOf(id)];
	}
}
