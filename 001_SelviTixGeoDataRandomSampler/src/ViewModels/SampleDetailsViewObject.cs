/*
 * Wraps a SampleDetails so a grid or list can bind to flat values: names, counts, a lock icon, a
 * completion percentage, a comma-joined dataset list and a formatted creation time. Every getter
 * reads the wrapped object on each access, so values follow later changes to it, and the Reviewer
 * setter writes straight through to it. The two lock icons are loaded once from embedded resources
 * and shared by all instances.
 */
namespace SelviTix.GeoData.RandomSampler.ViewModels
{
    using System;
    using System.Drawing;
    using System.Text;

    using global::SelviTix.GeoData.RandomSampler.DataAccess;
    using global::SelviTix.GeoData.RandomSampler.Domain;

    /// <summary>
    /// View object wrapping a SampleDetails for display, exposing its values
    /// as simple data, e.g. string, int, rather than arrays.
    /// </summary>
    public class SampleDetailsViewObject
    {
        /// <summary>
        /// Icons shared by every instance; both are created once in the static constructor.
        /// </summary>
        private static readonly Image LockedImage;

        private static readonly Image UnLockedImage;  

        private readonly SampleDetails details;

        static SampleDetailsViewObject()
        {
            // Each resource image is copied into a new Bitmap so the copy stays usable after the
            // stream and the source image are disposed when the using blocks end.
            using (var stream = typeof(SampleDetailsViewObject).Assembly.GetManifestResourceStream("SelviTix.GeoData.RandomSampler.Icons.lock.png"))
            using (var image = Image.FromStream(stream))
            {
                LockedImage = new Bitmap(image);
            }

            using (var stream = typeof(SampleDetailsViewObject).Assembly.GetManifestResourceStream("SelviTix.GeoData.RandomSampler.Icons.blank_icon.png"))
            using (var image = Image.FromStream(stream))
            {
                UnLockedImage = new Bitmap(image);
            }
        }

        /// <summary>
        /// The details object is held by reference, not copied, and must be non-null for every
        /// getter to work.
        /// </summary>
        public SampleDetailsViewObject(SampleDetails details)
        {
            this.details = details;
        }

        public SampleDetails SampleDetails
        {
            get
            {
                return this.details;
            }
        }

        public string SampleName
        {
            get
            {
                return this.details.SampleName;
            }
        }

        public SampleMethods SampleMethod
        {
            get
            {
                return this.details.SampleMethod;
            }
        }

        public int SampleSize
        {
            get
            {
                return this.details.SampleSize;
            }
        }

        public int ErrorsCount
        {
            get
            {
                return this.details.ErrorsCount;
            }
        }

        public bool IsLocked
        {
            get
            {
                return this.details.IsLocked;
            }
        }

        public Image IsLockedImage
        {
            get
            {
                return this.details.IsLocked ? LockedImage : UnLockedImage;
            }
        }

        public string LastEditUserId
        {
            get
            {
                return this.details.LastEditUserId;
            }
        }

        public string SampleType
        {
            get
            {
                return this.details.SampleType.ToString();
            }
        }

        public int VisitedCount
        {
            get
            {
                return this.details.VisitedCount;
            }
        }

        /// <summary>
        /// The visited fraction is rounded to four decimals before scaling, giving two decimals of
        /// percent: 1 visited of 3 gives 0.3333 times 100, about 33.33.
        /// </summary>
        public double PercentComplete
        {
            get
            {
                var result = 0.0;
                // A zero or negative SampleSize yields 0 instead of dividing by zero.
                if (this.SampleSize > 0)
                {
                    result = Math.Round((double)this.VisitedCount / this.SampleSize, 4) * 100; 
                }

                return result;
            }
        }

        /// <summary>
        /// Joins dataset names with commas, so A and B give "A,B"; null or empty Datasets give an
        /// empty string.
        /// </summary>
        public string DatasetsAsString
        {
            get
            {
                var result = string.Empty;
                if (this.details.Datasets != null && this.details.Datasets.Length > 0)
                {
                    var builder = new StringBuilder();
                    foreach (var dataset in this.details.Datasets)
                    {
                        builder.Append(dataset).Append(",");
                    }
                    // remove last character - extra ","
                    result = builder.Remove(builder.Length - 1, 1).ToString();
                }

                return result;
            }
        }

        public string CreatedAsString
        {
            get
            {
                // Month/day/year with 24-hour time; the '/' is replaced by the current culture's
                // date separator.
                return this.details.CreatedDateTime.ToString("MM/dd/yyyy HH:mm");
            }
        }

        /// <summary>
        /// The only writable property; assigning it changes the wrapped SampleDetails directly.
        /// </summary>
        public string Reviewer
        {
            get
            {
                return this.details.Reviewer;
            }

            set
            {
                this.details.Reviewer = value;
            }
        }
    }
}
