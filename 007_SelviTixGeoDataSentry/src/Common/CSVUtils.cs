/*
 * Turns a test type into the fixed, human-readable description reported when that test fails; the
 * mapping is a plain switch with no state.
 */
using SelviTix.GeoData.Sentry.Data;

namespace SelviTix.GeoData.Sentry.Common
{
    class CSVUtils
    {
       

        /// <summary>
        /// Several test types share one text: CodedDomain, RangeDomain and SubtypeDependency all
        /// give "Invalid Domain Value Detected", and EdgeToEdge and JunctionToEdge both give
        /// "Invalid Edge to Edge Connection Detected", so the text alone cannot tell those types
        /// apart.
        /// </summary>
        public static string TestDescriptionFromTestType(TestDataType testDataType)
        {

            // Each case returns directly, so there is no fall-through and every call produces
            // exactly one string.
            switch (testDataType)
            {
                case (TestDataType.CodedDomain):
                    return "Invalid Domain Value Detected";
                case (TestDataType.ColumnLength):
                    return "Invalid Value Length Detected";
                // The returned text ends in a space, so callers that join or compare this
                // description get it with that space.
                case (TestDataType.CustomQuery):
                    return "Invalid Values Detected Custom Query ";
                case (TestDataType.Duplicate):
                    return "Duplicate Geometry Detected";
                case (TestDataType.DuplicateVertex):
                    return "Duplicate Vertex Detected";
                case (TestDataType.MinimumLength):
                    return "Minimum Length Detected";
                case (TestDataType.DisconnectedEdge):
                    return "Disconnected Edge Detected";
                case (TestDataType.Cutback):
                    return "Cutback Detected";
                case (TestDataType.EdgeToEdge):
                    return "Invalid Edge to Edge Connection Detected";
                case (TestDataType.EdgeToEdgeWithFilters):
                    return "Invalid Edge to Edge via Junction  Connection";
                case (TestDataType.Geometry):
                    return "Invalid Geometry Detected";
                case (TestDataType.Intersect):
                    return "Non-intersecting Junction Data Detected";
                case (TestDataType.JunctionWithValentFilters):
                    return "Invalid Junction Valence Detected";
                case (TestDataType.JunctionToEdge):
                    return "Invalid Edge to Edge Connection Detected";
                case (TestDataType.NonStandardValues):
                    return "Non-Standard Values Detected";
                case (TestDataType.Null):
                    return "Null Values Detected";
                case (TestDataType.Overshoot):
                    return "Overshoots-UnderShoots Detected";
                case (TestDataType.Overlap):
                    return "Overlap Detected";
                case (TestDataType.RangeDomain):
                    return "Invalid Domain Value Detected";
                case (TestDataType.Relationship):
                    return "Non-Matching Relationship Key Value Detected";
                case (TestDataType.SingleValue):
                    return "Invalid Value Detected";
                case (TestDataType.SubtypeDependency):
                    return "Invalid Domain Value Detected";
                case (TestDataType.Subtype):
                    return "Invalid Subtype Value Detected";
                case (TestDataType.UniqueMultipleColumn):
                    return "Invalid Column Value Combination Detected";
                case (TestDataType.UniqueSingleColumn):
                    return "Duplicate Values Detected";
                // Any value without a case here, including enum members not listed above, yields
                // "Error" rather than an exception.
                default:
                    return "Error";
            }

        }
    }
}
