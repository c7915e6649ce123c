using System.Linq;

namespace SelviTix.GeoData.Sentry.Data
{
    /// <summary>
    /// The root of a .lh suites file: the suites in their saved order.
    /// </summary>
    public class RunSuites
    {
        private SuiteRunData[] data = new SuiteRunData[0];

        public SuiteRunData[] Data
        {
            get { return data; }
            set { data = value ?? new SuiteRunData[0]; }
        }

        public void Clear()
        {
            data = new SuiteRunData[0];
        }

        public void AddSuite(SuiteRunData suite)
        {
            data = data.Concat(new[] { suite }).ToArray();
        }

        /// <summary>
        /// Replaces the suite that has the same Id, or adds the suite when none has it.
        /// </summary>
        public void OverwriteSuite(SuiteRunData suite)
        {
            if (GetSuite(suite.Id) == null)
            {
                AddSuite(suite);
            }
            else
            {
                data = data.Select(s => s.Id == suite.Id ? suite : s).ToArray();
            }
        }

        /// <summary>
        /// Returns null when no suite has the Id.
        /// </summary>
        public SuiteRunData GetSuite(string id)
        {
            return data.FirstOrDefault(s => s.Id == id);
        }
    }
}
