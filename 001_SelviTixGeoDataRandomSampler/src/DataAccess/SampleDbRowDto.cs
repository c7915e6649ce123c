using System;

namespace SelviTix.GeoData.RandomSampler.DataAccess
{
    /// <summary>
    /// Id is the row's OBJECTID; zero marks a sample not yet stored.
    /// </summary>
    public abstract class SampleDbRowDto
    {
        public int Id { get; set; }
        public string SampleName { get; set; }
        public Boolean IsLocked { get; set; }
        public string UserId { get; set; }
        public DateTime LastEditedDateTime { get; set; }
        public DateTime CreatedDateTime { get; set; }
        public string Version { get; set; }
        public int VersionMajor
        {
            get { return int.Parse(Version.Split('.')[0]); }
        }
        public int VersionMinor
        {
            get { return int.Parse(Version.Split('.')[1]); }
        }
        public int VersionRevision
        {
            get { return int.Parse(Version.Split('.')[2]); }
        }
    }
}
