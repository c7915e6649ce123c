namespace SelviTix.GeoData.RandomSampler.DataAccess
{
    /// <summary>
    /// Producer interface for creating new instances of <see cref="GdrsTable" />.
    /// </summary>
    public interface IGdrsTableFactory
    {
        /// <summary>
        /// Each call produces a new GdrsTable instance.
        /// </summary>
        GdrsTable GetGdrsTable();

        string GeoDataRandomSamplesFullTableName { get; }
    }
}
