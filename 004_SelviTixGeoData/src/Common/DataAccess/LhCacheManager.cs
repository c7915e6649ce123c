/*
 * Caches in-memory spatial indexes of feature classes for the life of the process, keyed by
 * dataset name, where clause and whether terminals are loaded. GetData loads an index through
 * SpatialIndexUtils.LoadData on the first request for a key and returns that same index on later
 * requests until Clear runs. ProgressManager rescales a 0 to 100 percentage into a caller-chosen
 * sub-range before passing it to a callback.
 */
using System.Collections.Generic;
using SelviTix.GeoData.Common.Util;
using SelviTix.GeoData.Sentry.SpatialIndex;
using ArcGIS.Core.Data;

namespace SelviTix.GeoData.Common.DataAccess
{
	public class LhDataCacheDatasetPropertiesComparer : IEqualityComparer<LhDataCacheDatasetProperties>
	{
		public bool Equals(LhDataCacheDatasetProperties x, LhDataCacheDatasetProperties y)
		{
			return x.DatasetName == y.DatasetName
				   && x.WhereClause == y.WhereClause
				   && x.Terminals == y.Terminals;
		}

		public int GetHashCode(LhDataCacheDatasetProperties obj)
		{
			// Terminals is left out of the hash, so keys that differ only there share a hash
			// value, but Equals still keeps them apart.
			return (obj?.DatasetName?.GetHashCode() ?? 0) + (obj?.WhereClause?.GetHashCode() ?? 0);
		}
	}
	public class LhDataCacheDatasetProperties
	{
		public string DatasetName { get; set; }
		public string WhereClause { get; set; }
		public bool Terminals { get; set; }
	}

	public class ProgressManager
	{
		private double _minProgress;
		private double _maxProgress;
		private bool _dummy;

		public delegate void ProgressCallback(double? obj);
		private ProgressCallback _progressCallback;

		public ProgressManager(double minProgress, double maxProgress, ProgressCallback progressCallback)
		{
			this._minProgress = minProgress;
			this._maxProgress = maxProgress;
			this._progressCallback = progressCallback;
		}

		public ProgressManager()
		{
			// The parameterless form has no callback, so SetProgress does nothing.
			_dummy = true;
		}

		public void SetProgress(double progress)
		{
			if (_dummy) return;
			// Maps 0..100 onto the min..max range, e.g. min 20, max 60 and progress 50 give 20 +
			// 0.5 * 40 = 40.
			var finalProgress = _minProgress + (progress / 100.0) * (_maxProgress - _minProgress);
			_progressCallback.Invoke(finalProgress);
		}

		public void SetProgress(long enumerator, long denomenator)
		{
			// Truncates to a whole percent before rescaling, e.g. 1 of 3 gives 33, not 33.33.
			var progress = (long)((double)enumerator / denomenator * 100.0);
			SetProgress(progress);
		}
	}

	public static class LhDataCacheManager
	{

		private static Dictionary<LhDataCacheDatasetProperties, InMemorySpatialIndex<IndexFeature>> _indexCache = new Dictionary<LhDataCacheDatasetProperties, InMemorySpatialIndex<IndexFeature>>(new LhDataCacheDatasetPropertiesComparer());
		public static void Initialize()
		{
			Clear();
		}

		public static void Clear()
		{
			_indexCache.Clear();
		}

		public static InMemorySpatialIndex<IndexFeature> GetData(FeatureClass featureClass,
			string whereClause = "",
			bool loadTerminals = true,
			ICancelTracker cancelTracker = null,
			ProgressManager progressManager = null
		)
		{
			string datasetName = featureClass.GetName();
			var key = new LhDataCacheDatasetProperties()
			{
				DatasetName = datasetName,
				WhereClause = whereClause,
				Terminals = loadTerminals
			};
			// cancelTracker and progressManager only take effect when a key is first loaded; a
			// cache hit ignores them.
			if (!_indexCache.ContainsKey(key))
			{
				_indexCache.Add(key, SpatialIndexUtils.LoadData(featureClass, (short)-1, false, whereClause,
					loadTerminals, cancelTracker, progressManager));
			}

			return _indexCache[key];
		}
	}
}
