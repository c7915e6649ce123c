/*
 * Turns a run result's rows into an HTML table for the detail page, or returns null when there are
 * no rows. Column headings and the Global ID column are taken from the first row only, and every
 * row is then written with that same layout.
 */
using System.Text;
using SelviTix.GeoData.Sentry.Data;

namespace SelviTix.GeoData.Sentry.Reports
{
  public class HtmlResultFactory
  {   
    /// <summary>
    /// The private constructor means the class is used only through its static Create method.
    /// </summary>
    private HtmlResultFactory()
    {
    }

    public static string Create(RunResult data)
		{    
			string html = DefaultCreate(data);
			return html;
		}

    private static string DefaultCreate(RunResult result)
    {		
      string html = null;
		  // No rows gives null rather than an empty table, and callers check for that.
		  if (result.Rows.Length > 0)
		  {
        StringBuilder sb = new StringBuilder();      
        sb.Append("<table bgcolor=\"#EFEFEF\" border='0' cellspacing='0' cellpadding='0'>\n");
        sb.Append("<tr align='left' valign='top'>\n");
        ResultRow firstRow = result.Rows[0];
        sb.Append("<td width ='" + HtmlReportFormatter.ErrorsFirstColumnWidth.ToString() + "'><font size='2'>&nbsp;OID&nbsp;</font></td>\n");
        bool haveGlobalID = false;
        // The Global ID column appears only if the first row has a GlobalId, and the same decision
        // then applies to every row.
        if (firstRow.GlobalId != null)
        {
          haveGlobalID = true;
          sb.Append("<td width ='" + HtmlReportFormatter.ErrorsGlobalIDColumnWidth.ToString() + "'><font size='2'>&nbsp;Global ID&nbsp;</font></td>\n");
        }
        foreach (ResultRow.ReferenceColumn column in firstRow.ReferenceColumns)
        {
          sb.Append("<td width ='" + HtmlReportFormatter.ErrorsFirstColumnWidth.ToString() + "'><font size='2'>&nbsp;" + column.Name + "&nbsp;</font></td>\n");
        }
        sb.Append("</tr>\n");

        foreach (ResultRow row in result.Rows)
        {
          sb.Append("<tr align='left' valign='top'>\n");
          sb.Append("<td width ='" + HtmlReportFormatter.ErrorsFirstColumnWidth.ToString() + "'><font size='2'>&nbsp;" + row.RowId + "&nbsp;</font></td>\n");
          if (haveGlobalID)
          {
            sb.Append("<td width ='" + HtmlReportFormatter.ErrorsGlobalIDColumnWidth.ToString() + "'><font size='2'>&nbsp;" + row.GlobalId + "&nbsp;</font></td>\n");
          }          
          // Each row writes its own reference columns, so the cells line up only when every row
          // has the same columns in the same order as the first row.
          foreach (ResultRow.ReferenceColumn column in row.ReferenceColumns)
          {
            sb.Append("<td width ='" + HtmlReportFormatter.ErrorsFirstColumnWidth.ToString() + "'><font size='2'>&nbsp;" + column.HtmlValue + "&nbsp;</font></td>\n");
          }
          sb.Append("</tr>\n");
        }
        sb.Append("</table>\n");

        html = sb.ToString();
		  }
      return html;
    }
  }
}
