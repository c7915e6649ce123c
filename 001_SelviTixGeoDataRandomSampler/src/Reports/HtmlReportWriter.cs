/*
 * Writes one exported sample as a standalone HTML page and overwrites any file already at the
 * path. The public WriteToHtml passes the work to a static generator, which owns both writers and
 * writes the head with two inline CSS classes and a title. It then adds a label/value details
 * table followed by a data table with one row per sample row. Labels come from Settings and
 * ReportSettings and are written as they are. Free text such as names, comments and user ids goes
 * through WriteEncoded, while numbers and booleans are written directly.
 */
using System;
using System.IO;
using System.Web.UI;
using ESRI.ArcGIS.Framework;
using SelviTix.GeoData.RandomSampler.Domain;

namespace SelviTix.GeoData.RandomSampler.Reports
{
    public class HtmlReportWriter : IHtmlWriter
    {
        private readonly IApplication app;

        public HtmlReportWriter(IApplication app)
        {
            this.app = app;
        }

        /// <summary>
        /// sample.SampleDetails and sample.ExportSampleRows must both be non-null, because both
        /// tables read them without checks.
        /// </summary>
        public void WriteToHtml(string path, SampleExport sample)
        {
            GenerateHtmlReportForSample(path, sample);
        }

        private static void GenerateHtmlReportForSample(string path, SampleExport sample)
        {
            // The inner HtmlTextWriter is disposed before the StreamWriter. The Flush before the
            // end pushes all buffered markup into the file.
            using (var file = new StreamWriter(path))
            {
                using (var htmlWriter = new HtmlTextWriter(file))
                {
                    htmlWriter.WriteFullBeginTag("html");
                    htmlWriter.WriteLine();
                    htmlWriter.WriteFullBeginTag("head");
                    htmlWriter.WriteLine();
                    // WriteBeginTag leaves the tag open so attributes can follow. Writing
                    // TagRightChar closes it, which gives <style type="text/css">.
                    htmlWriter.WriteBeginTag("style");
                    htmlWriter.WriteAttribute("type", "text/css");
                    htmlWriter.Write(HtmlTextWriter.TagRightChar);
                    htmlWriter.WriteLine();
                    // The CSS sits inside an HTML comment so that browsers which do not handle
                    // style blocks do not show the rules as text.
                    htmlWriter.WriteLine("<!--");
                    //Used for the body tags inside table
                    htmlWriter.WriteLine(".style1 {");
                    htmlWriter.WriteLine("font-family: Arial, Helvetica, sans-serif;");
                    htmlWriter.WriteLine("font-size: 14px;");
                    htmlWriter.WriteLine("}");
                    //Used for header tags
                    htmlWriter.WriteLine(".tableHeader {");
                    htmlWriter.WriteLine("font-family: Arial, Helvetica, sans-serif;");
                    htmlWriter.WriteLine("font-size: 14px;");
                    htmlWriter.WriteLine("font-weight: bold;");
                    htmlWriter.WriteLine("}");
                    htmlWriter.WriteLine("-->");
                    htmlWriter.WriteEndTag("style");
                    htmlWriter.WriteEndTag("head");
                    htmlWriter.WriteLine();
                    htmlWriter.WriteFullBeginTag("body");
                    htmlWriter.WriteLine();
                    htmlWriter.WriteFullBeginTag("h1");
                    htmlWriter.Write("GeoData Random Sampler Report");
                    htmlWriter.WriteEndTag("h1");
                    htmlWriter.WriteBeginTag("h3");
                    htmlWriter.WriteAttribute("align", "left");
                    htmlWriter.Write(HtmlTextWriter.TagRightChar);
                    htmlWriter.Write("Sample Details");
                    htmlWriter.WriteEndTag("h3");

                    // Both tables are written inside body, the details first and the data second.
                    WriteSampleDetails(htmlWriter, sample);
                    WriteSampleData(htmlWriter, sample);

                    htmlWriter.WriteEndTag("body");
                    htmlWriter.WriteLine();
                    htmlWriter.WriteEndTag("html");
                    htmlWriter.Flush();
                }
            }
        }

        /// <summary>
        /// The header row and every data row must produce the same columns. The custom column
        /// appears only when CustomColumnName is non-empty, and the same test runs for each row.
        /// With a custom column name there are 8 columns; without one there are 7.
        /// </summary>
        private static void WriteSampleData(HtmlTextWriter htmlWriter, SampleExport sample)
        {
            htmlWriter.WriteBeginTag("h3");
            htmlWriter.WriteAttribute("align", "left");
            htmlWriter.Write(HtmlTextWriter.TagRightChar);
            htmlWriter.Write("Sample Data");
            htmlWriter.WriteEndTag("h3");

            htmlWriter.WriteBeginTag("table");
            htmlWriter.WriteAttribute("border", "1");
            htmlWriter.WriteAttribute("bordercolor", "black");
            htmlWriter.WriteAttribute("cellpadding", "5");
            htmlWriter.WriteAttribute("cellspacing", "0");

            htmlWriter.Write(HtmlTextWriter.TagRightChar);

            htmlWriter.WriteBeginTag("tr");
            htmlWriter.WriteAttribute("class", "tableHeader");
            htmlWriter.WriteAttribute("style", "background-color:#CCCCCC");
            htmlWriter.Write(HtmlTextWriter.TagRightChar);
            htmlWriter.WriteFullBeginTag("th");
            htmlWriter.Write(Settings.Default.ObjectIdHeader);
            htmlWriter.WriteEndTag("th");
            // The same test is repeated inside the row loop. Changing only one of the two would
            // shift every later cell under the wrong header.
            if (!string.IsNullOrEmpty(sample.SampleDetails.CustomColumnName))
            {
                htmlWriter.WriteFullBeginTag("th");
                WriteEncoded(htmlWriter, sample.SampleDetails.CustomColumnName);
                htmlWriter.WriteEndTag("th");
            }
            htmlWriter.WriteFullBeginTag("th");
            htmlWriter.Write(Settings.Default.VisitedHeader);
            htmlWriter.WriteEndTag("th");
            htmlWriter.WriteFullBeginTag("th");
            htmlWriter.Write(Settings.Default.ErrorsCountHeader);
            htmlWriter.WriteEndTag("th");
            htmlWriter.WriteFullBeginTag("th");
            htmlWriter.Write(Settings.Default.FurtherActionHeader);
            htmlWriter.WriteEndTag("th");
            htmlWriter.WriteFullBeginTag("th");
            htmlWriter.Write(Settings.Default.UserIdHeader);
            htmlWriter.WriteEndTag("th");
            htmlWriter.WriteFullBeginTag("th");
            htmlWriter.Write(Settings.Default.DateHeader);
            htmlWriter.WriteEndTag("th");
            htmlWriter.WriteFullBeginTag("th");
            htmlWriter.Write(Settings.Default.CommentsHeader);
            htmlWriter.WriteEndTag("th");
            htmlWriter.WriteEndTag("tr");

            foreach (var row in sample.ExportSampleRows)
            {
                htmlWriter.WriteBeginTag("tr");
                htmlWriter.WriteAttribute("class", "style1");
                htmlWriter.Write(HtmlTextWriter.TagRightChar);
                htmlWriter.WriteFullBeginTag("td");
                // The object id and the numeric and boolean fields go through TextWriter.Write, so
                // booleans appear as True or False.
                htmlWriter.Write(row.SampleRow.ObjectId);
                htmlWriter.WriteEndTag("td");
                if (!string.IsNullOrEmpty(sample.SampleDetails.CustomColumnName))
                {
                    htmlWriter.WriteFullBeginTag("td");
                    WriteEncoded(htmlWriter, row.SampleRow.CustomColumnValue);
                    htmlWriter.WriteEndTag("td");
                }
                htmlWriter.WriteFullBeginTag("td");
                htmlWriter.Write(row.SampleRow.HasBeenVisited);
                htmlWriter.WriteEndTag("td");
                htmlWriter.WriteFullBeginTag("td");
                htmlWriter.Write(row.SampleRow.ErrorsCount);
                htmlWriter.WriteEndTag("td");
                htmlWriter.WriteFullBeginTag("td");
                htmlWriter.Write(row.SampleRow.IsFurtherActionRequired);
                htmlWriter.WriteEndTag("td");
                htmlWriter.WriteFullBeginTag("td");
                WriteEncoded(htmlWriter, row.SampleRow.UserId);
                htmlWriter.WriteEndTag("td");
                htmlWriter.WriteFullBeginTag("td");
                // A null edit time gives an empty cell; otherwise the text is in MM/dd/yyyy HH:mm
                // form.
                htmlWriter.Write(SampleExporter.GetDateAsString(row.SampleRow.LastEditedDateTime));
                htmlWriter.WriteEndTag("td");
                htmlWriter.WriteFullBeginTag("td");
                WriteEncoded(htmlWriter, row.SampleRow.Comments);
                htmlWriter.WriteEndTag("td");
                htmlWriter.WriteEndTag("tr");
            }

            htmlWriter.WriteEndTag("table");
        }

        /// <summary>
        /// A null value writes nothing and leaves the cell empty. Any other value is turned to text
        /// and HTML-encoded, so A&amp;B&lt;C becomes A&amp;amp;B&amp;lt;C and the user's text
        /// cannot break the markup.
        /// </summary>
        private static void WriteEncoded(HtmlTextWriter htmlWriter, object value)
        {
            if (value == null)
                return;

            htmlWriter.WriteEncodedText(Convert.ToString(value));
        }

        /// <summary>
        /// Builds a 500-pixel-wide table with a grey background, one label/value pair per row.
        /// WriteLine only adds line breaks to the source, which a browser shows as spaces.
        /// </summary>
        private static void WriteSampleDetails(HtmlTextWriter htmlWriter, SampleExport sample)
        {
            var details = sample.SampleDetails;

            htmlWriter.WriteBeginTag("table");
            htmlWriter.WriteAttribute("width", "500");
            htmlWriter.WriteAttribute("bgcolor", "#CCCCCC");             
            htmlWriter.Write(HtmlTextWriter.TagRightChar);

            htmlWriter.WriteFullBeginTag("tr");
            htmlWriter.WriteFullBeginTag("td");
            htmlWriter.WriteLine(Settings.Default.SampleNameHeader);
            htmlWriter.WriteEndTag("td");
            htmlWriter.WriteFullBeginTag("td");
            WriteEncoded(htmlWriter, details.SampleName);
            htmlWriter.WriteLine();
            htmlWriter.WriteEndTag("td");
            htmlWriter.WriteEndTag("tr");

            htmlWriter.WriteFullBeginTag("tr");
            htmlWriter.WriteFullBeginTag("td");
            htmlWriter.WriteLine(Settings.Default.DataSetNameHeader);
            htmlWriter.WriteEndTag("td");
            htmlWriter.WriteFullBeginTag("td");
            WriteEncoded(htmlWriter, details.DataSetName);
            htmlWriter.WriteLine();
            htmlWriter.WriteEndTag("td");
            htmlWriter.WriteEndTag("tr");

            htmlWriter.WriteFullBeginTag("tr");
            // The method's ToString text is written without encoding.
            string sampleMethod = details.SampleMethod.ToString();
            htmlWriter.WriteFullBeginTag("td");
            htmlWriter.WriteLine(Settings.Default.SampleMethodHeader);
            htmlWriter.WriteEndTag("td");
            htmlWriter.WriteFullBeginTag("td");
            htmlWriter.WriteLine(sampleMethod);
            htmlWriter.WriteEndTag("td");
            htmlWriter.WriteEndTag("tr");

            htmlWriter.WriteFullBeginTag("tr");
            htmlWriter.WriteFullBeginTag("td");
            htmlWriter.WriteLine(ReportSettings.Default.Date);
            htmlWriter.WriteEndTag("td");
            htmlWriter.WriteFullBeginTag("td");
            // This row shows the date the report is generated, in the machine's long date format,
            // not when the sample was taken.
            htmlWriter.WriteLine(DateTime.Now.ToLongDateString());
            htmlWriter.WriteEndTag("td");
            htmlWriter.WriteEndTag("tr");

            htmlWriter.WriteFullBeginTag("tr");
            htmlWriter.WriteFullBeginTag("td");
            htmlWriter.WriteLine(ReportSettings.Default.TotalFeatures);
            htmlWriter.WriteEndTag("td");
            htmlWriter.WriteFullBeginTag("td");
            htmlWriter.WriteLine(details.SampleSize);
            htmlWriter.WriteEndTag("td");
            htmlWriter.WriteEndTag("tr");

            htmlWriter.WriteFullBeginTag("tr");
            htmlWriter.WriteFullBeginTag("td");
            htmlWriter.Write(ReportSettings.Default.AcceptableQualityLevel);
            htmlWriter.WriteEndTag("td");
            htmlWriter.WriteFullBeginTag("td");
            htmlWriter.Write(details.AcceptableQualityLevel);
            htmlWriter.WriteEndTag("td");
            htmlWriter.WriteEndTag("tr");

            htmlWriter.WriteFullBeginTag("tr");
            htmlWriter.WriteFullBeginTag("td");
            htmlWriter.WriteLine(Settings.Default.SampleSizeHeader);
            htmlWriter.WriteEndTag("td");
            htmlWriter.WriteFullBeginTag("td");
            htmlWriter.WriteLine(details.SampleSize);
            htmlWriter.WriteEndTag("td");
            htmlWriter.WriteEndTag("tr");

            // A rejection size of zero or less leaves this row out, so the table has 8 or 9 rows.
            if (details.RejectionSize > 0)
            {
                htmlWriter.WriteFullBeginTag("tr");
                htmlWriter.WriteFullBeginTag("td");
                htmlWriter.WriteLine(Settings.Default.RejectionSizeHeader);
                htmlWriter.WriteEndTag("td");
                htmlWriter.WriteFullBeginTag("td");
                htmlWriter.WriteLine(details.RejectionSize);
                htmlWriter.WriteEndTag("td");
                htmlWriter.WriteEndTag("tr");
            }

            htmlWriter.WriteFullBeginTag("tr");
            htmlWriter.WriteFullBeginTag("td");
            htmlWriter.WriteLine(Settings.Default.TotalErrorsHeader);
            htmlWriter.WriteEndTag("td");
            htmlWriter.WriteFullBeginTag("td");
            // The totals come from SampleDetails as stored; they are not recounted from the rows
            // written below.
            htmlWriter.WriteLine(sample.SampleDetails.ErrorsCount);
            htmlWriter.WriteEndTag("td");
            htmlWriter.WriteEndTag("tr");

            htmlWriter.WriteFullBeginTag("tr");
            htmlWriter.WriteFullBeginTag("td");
            htmlWriter.WriteLine(Settings.Default.TotalVisitedHeader);
            htmlWriter.WriteEndTag("td");
            htmlWriter.WriteFullBeginTag("td");
            htmlWriter.WriteLine(sample.SampleDetails.VisitedCount);
            htmlWriter.WriteEndTag("td");
            htmlWriter.WriteEndTag("tr");

            htmlWriter.WriteEndTag("span");
            htmlWriter.WriteEndTag("table");
        }
    }
}
