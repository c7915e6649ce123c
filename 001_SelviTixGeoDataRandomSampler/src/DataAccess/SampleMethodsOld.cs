namespace SelviTix.GeoData.RandomSampler.DataAccess
{
    /// <summary>
    /// Enum defining the table values for sample method
    /// </summary>
    public enum SampleMethodsOld
    {
        /// <summary>
        /// General sample type.
        /// </summary>
        General = 0,  
        
        /// <summary>
        /// Statistical sample type.
        /// </summary>
        Statistical = 1, 

        /// <summary>
        /// Where clause sample type.
        /// </summary>
        WhereClause = 2,
    }
}
