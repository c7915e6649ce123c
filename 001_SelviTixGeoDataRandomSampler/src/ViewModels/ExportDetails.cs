/*
 * Holds the sample ids, path, extra field names and export type for an export.
 */
using System;

namespace SelviTix.GeoData.RandomSampler.ViewModels
{
    public class ExportDetails
    {
        public int[] SampleIds { get; set; }
        public String Path { get; set; }
        public String[] AdditionalFields { get; set; }
        public ExportType ExportType { get; set; }
    }
}
