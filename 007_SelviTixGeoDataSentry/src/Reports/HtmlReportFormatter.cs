/*
 * Writes a run's results as a small framed HTML site inside the report folder. index.htm splits
 * the window between top.htm, which holds the run details and view links, and a main frame that
 * shows summary.htm. errorsOnlySummary.htm is the alternative summary view, and errors.htm holds
 * the details of failed or errored tests. Write runs the steps in a fixed order: SetupDir clears
 * and prepares the folder, then the index, top and both summary pages are written. Writing summary
 * rows sets the shared haveFailures field, which Write reads afterwards to decide whether
 * errors.htm is produced. Summary rows link into errors.htm through anchors built from the suite
 * and test ids.
 */
using System;
using System.IO;
using System.Windows.Forms;


using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Common;
using SelviTix.GeoData.Common;

namespace SelviTix.GeoData.Sentry.Reports
{
	public class HtmlReportFormatter : AbstractReportFormatter
	{	 
	  /// <summary>
	  /// Names of the generated pages. WriteIndex embeds the literal names 'top.htm' and
	  /// 'summary.htm' instead of using these constants, so renaming a page means changing both
	  /// places.
	  /// </summary>
	  public const string IndexFilename = "index.htm";
	  public const string ErrorsOnlySummaryFilename = "errorsOnlySummary.htm";
	  public const string TopFilename = "top.htm";	  
	  public const string SummaryFilename = "summary.htm";	  
	  public const string ErrorsFilename = "errors.htm";	  
    public const string StyleSheet =  "style.css";
    /// <summary>
    /// Pixel widths for the label column of the detail tables and for the columns of result tables;
    /// HtmlResultFactory reads both of them.
    /// </summary>
    internal const int ErrorsFirstColumnWidth = 150;
    internal const int ErrorsGlobalIDColumnWidth = 300;
    public const string LogoImage = "GeoDataSentryLogo.jpg";
    /// <summary>
    /// The value carries its own double quotes because it is concatenated directly into a bgcolor
    /// attribute with no quotes around it.
    /// </summary>
    internal const string TableBgColor = "\"#EFEFEF\"";
    private const string TaleTagEnd = "</table>";
    private const string RowTagEnd = "</tr>";

		#region overrides

		/// <summary>
		/// Set to true by WriteSummaryRow whenever it writes a row for a Failed or ErrorOccured
		/// test. Write reads it only after both summaries are written to decide whether to build
		/// errors.htm.
		/// </summary>
		private bool haveFailures;
    /// <summary>
    /// Creates a formatted HTML easier-to-read version of a report.
    /// </summary>
    /// <exception cref="LhException">Thrown when a problem is encountered while creating the output.</exception>
		public override void Write(Report report)
		{				
			// Any exception from file or directory work, or from the report data, is rethrown as
			// LhException. Its message starts with "Failed to create HTML report: " and the
			// original exception is kept as the inner exception.
			try
			{				 
        // A null report produces no files and no error.
        if (report != null)
        {			
          // This has to run first because it deletes the earlier contents of the folder, and it
          // creates the folder the writers below expect.
          SetupDir(report);
          WriteIndex(report);
          WriteTop(report);
          WriteSummary(report, false, HtmlReportFormatter.SummaryFilename);                
          WriteSummary(report, true, HtmlReportFormatter.ErrorsOnlySummaryFilename);                
          // The flag is only meaningful here because both WriteSummary calls have run. Either pass
          // sets it, since the errors-only page also lists every test that did not pass.
          if (haveFailures)
          {
            WriteErrors(report);			  			  
          }		  
        }
      }
			catch(System.Exception err)
			{
				throw new LhException("Failed to create HTML report: " + err.Message, err);
			}			
		}

    #region Index....

    /// <summary>
    /// Writes the frameset page that ties top.htm and summary.htm together; its title uses the run
    /// data's Id.
    /// </summary>
    private static void WriteIndex(Report report)
    {
      StreamWriter sw = new StreamWriter(CreateFileLocation(report, HtmlReportFormatter.IndexFilename));
      string title = "Report for " + report.RunResult.Data.Id;

      sw.WriteLine("<html>");
      sw.WriteLine("<head>");
      sw.WriteLine("<title>" + title + "</title>");
      sw.WriteLine("<meta http-equiv=\"Content-Type\" content=\"text/html;  \"charset=iso-8859-1\">");
      sw.WriteLine("<link rel=\"stylesheet\" href=\"" + StyleSheet + "\" type=\"text/css\">");
      sw.WriteLine("</head>");

      // The top frame is a fixed 325 pixels high and cannot be resized or scrolled; the main frame
      // fills the rest of the window.
      sw.WriteLine("<frameset rows=\"325,*\" frameborder=\"NO\" border=\"0\" framespacing=\"10\" cols=\"*\">");
      sw.WriteLine("<frame name=\"topFrame\" scrolling=\"NO\" noresize src='top.htm' >");
      sw.WriteLine("<frame name='mainFrame' src='summary.htm'>");
      sw.WriteLine("</frameset>");
      sw.WriteLine("<noframes> ");
      sw.WriteLine("<body bgcolor=\"#FFFFFF\" text=\"#000000\">");
      sw.WriteLine("</body>");
      sw.WriteLine("</noframes>");
      sw.WriteLine("</html>");

      sw.Close();
    }

    #endregion

    #region Top....

    /// <summary>
    /// Writes the header frame: the logo, the connection string, a table of run facts, a
    /// colour-coded completion status and links that switch the main frame between the two
    /// summaries.
    /// </summary>
    private static void WriteTop(Report report)
    {      
      QueueRunResult result = report.RunResult;
      RunQueueData info = (RunQueueData)result.Data;
      TextWriter top = new StreamWriter(CreateFileLocation(report, HtmlReportFormatter.TopFilename));
      top.WriteLine("<html><head><title></title><meta http-equiv=\"Content-Type\" content=\"text/html; charset=iso-8859-1\"><link rel=\"stylesheet\" href=\"" + StyleSheet + "\" type=\"text/css\"></head>");
      top.WriteLine("<body bgcolor=\"#FFFFFF\" text=\"#000000\">");
      top.WriteLine("  <table width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"0\">");
      top.WriteLine("      <tr align=\"left\" valign=\"top\" >");
      top.WriteLine("          <td colspan='2' height=\"1\" bgcolor=\"#6699CC\">&nbsp;</td>");
      top.WriteLine("      </tr>");
      
      top.WriteLine("      <tr  align=\"left\" valign=\"top\" >");
      // The relative path points at the images subfolder that SetupDir creates and fills with the
      // logo.
      top.WriteLine("          <td width=\"72\" ><img src=\"images\\" + LogoImage + "\" ></td>");
      top.WriteLine("          <td ><font color=\"#6699CC\">Test Results for " + SessionManager.Instance.GeodatabaseManager.FullLastConnectionString + "</font></td>");
      top.WriteLine("      </tr>");
      
      top.WriteLine("      <tr align=\"left\" valign=\"top\" >");
      top.WriteLine("          <td colspan='2' height=\"1\" bgcolor=\"#6699CC\">&nbsp;</td>");
      top.WriteLine("      </tr>");
      top.WriteLine("  </table>");
      top.WriteLine("</br>");
      
      top.WriteLine("<table width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"0\">");
      top.WriteLine("<tr align=\"left\" valign=\"top\">");
      top.WriteLine("<td width =\"19%\"><b>Run Name:</b></font></td>");
      top.WriteLine("<td width =\"81%\">" + info.Id + "</font></td>");
      top.WriteLine(RowTagEnd);

      top.WriteLine("<tr align=\"left\" valign=\"top\">");
      top.WriteLine("<td width =\"19%\"><b>Report Location:</b> </font></td>");
      top.WriteLine("<td width =\"81%\">" + report.Location + "</font></td>");
      top.WriteLine(RowTagEnd);

      top.WriteLine("<tr align=\"left\" valign=\"top\">");
      top.WriteLine("<td width =\"19%\"><b>Run Date:</b></font></td>");
      top.WriteLine("<td width =\"81%\">" + report.Date.ToLongDateString() + " " + report.Date.ToLongTimeString() + "</font></td>");
      top.WriteLine(RowTagEnd);
      
      top.WriteLine("<tr align=\"left\" valign=\"top\">");
      top.WriteLine("<td width =\"19%\"><b>Run Time:</b></font></td>");
      top.WriteLine("<td width =\"81%\">" + report.RunResult.RunTimeAsString + "</font></td>");
      top.WriteLine(RowTagEnd);

      top.WriteLine("<tr align=\"left\" valign=\"top\">");
      top.WriteLine("<td width =\"19%\"><b>Exception Filter Enabled:</b> </font></td>");
      top.WriteLine("<td width =\"81%\">" + ExceptioFilterEnabledString() + "</font></td>");
      top.WriteLine(RowTagEnd);

      top.WriteLine("<tr align=\"left\" valign=\"top\">");
      top.WriteLine("<td width =\"19%\"><b>Maximum Errors Shown:</b> </font></td>");
      top.WriteLine("<td width =\"81%\">" + info.MaxErrors.ToString() + "</font></td>");
      top.WriteLine(RowTagEnd);
      
      top.WriteLine("<tr align=\"left\" valign=\"top\">");
      top.WriteLine("<td width =\"19%\"><b>Completed:</b> </font></td>");
      // Compares the number of tests that actually ran with the number of tests defined for the
      // run, so a stopped run shows for example "12 out of 20 tests".
      top.WriteLine("<td width =\"81%\">" + report.RunResult.NumTestsCompleted.ToString() + " out of " + info.TestCount.ToString() + " tests</font></td>");
      top.WriteLine(RowTagEnd);
      
      top.WriteLine("<tr align=\"left\" valign=\"top\">");
      top.WriteLine("<td width =\"19%\"><b>Completion Status:</b> <font color=\"#FF0000\"></font></font></td>");
      
      // The status row is opened before the switch and closed at the end of it. Only the Failed
      // case adds extra rows, the failure count and percentage, after closing its own status cell.
      switch (result.CompletionCode)
      {
        case CompletionCode.Failed :
          top.WriteLine("<td width =\"81%\"><font color=\"#FF0000\">Failed</font></td>");
          top.WriteLine(RowTagEnd);

          top.WriteLine("<tr align=\"left\" valign=\"top\">");
          top.WriteLine("<td width =\"19%\"><b>Test Failures:</b> </font></td>");
          top.WriteLine("<td width =\"81%\">" + report.RunResult.FailuresCount.ToString() + "</td>");
          top.WriteLine(RowTagEnd);

          top.WriteLine("<tr align=\"left\" valign=\"top\">");
          top.WriteLine("<td width =\"19%\"><b>% Test Failures:</b> </font></td>");
          // The percentage here is taken over completed tests, not rows. For example, 4 failures
          // out of 50 completed tests gives 0.08, which is shown as "8%".
          top.WriteLine("<td width =\"81%\">" + CalculatePercentage(report.RunResult.NumTestsCompleted, report.RunResult.FailuresCount)+"</td>");
          top.WriteLine(RowTagEnd);
          break;
        case CompletionCode.Passed :
          top.WriteLine("<td width =\"81%\"><font color=\"#009933\">Passed</font></td>");
          break;
        case CompletionCode.ErrorOccured :
          top.WriteLine("<td width =\"81%\"><font color=\"#0000FF\">Errors Occured</td>");
          break;
        case CompletionCode.Stopped :
          top.WriteLine("<td width =\"81%\"><font color=\"#000000\">Stopped</td>");
          break;
      }           

      // Closes the status row, or in the Failed case the last percentage row that case opened.
      top.WriteLine(RowTagEnd);
      top.WriteLine(TaleTagEnd);
      top.WriteLine("<p>");
      // Both links target the frame named mainFrame in index.htm, so only the lower frame is
      // reloaded.
      top.WriteLine("<a href='" + SummaryFilename + "' target='mainFrame'>All Tests</a> | <a href='" + ErrorsOnlySummaryFilename + "' target='mainFrame'>Errors Only</a>");
      top.WriteLine("</p>");
      top.WriteLine("</body>");
      top.WriteLine("</html>");
      
      top.Close();
    }

    #endregion
  
    #region Summary....

    /// <summary>
    /// Writes one summary page. With errorsOnly set, tests that passed are left out and the page
    /// heading changes; the file is named by the caller.
    /// </summary>
    private void WriteSummary(Report report, bool errorsOnly, string filename)
    {            
      QueueRunResult result = report.RunResult;
		  TextWriter summary = new StreamWriter(CreateFileLocation(report, filename));
		  WriteSummaryHeader(summary, errorsOnly);	       
      
      // Rows are written suite by suite in result order. A run with no suites or tests still
      // produces a page with the header row and no data rows.
      foreach (SuiteRunResult suite in result.Results)
      {
        string suiteName = suite.Data.Id;
        foreach (RunResult runResult in suite.Results)
        {
          // Only Passed is filtered out, so Stopped tests still appear on the errors-only page.
          if (errorsOnly == false || runResult.CompletionCode != CompletionCode.Passed)
          {
            WriteSummaryRow(summary, suiteName, runResult);
          }
        } 
      }

			summary.WriteLine(TaleTagEnd);
			WriteSummaryFooter(summary);			
			summary.Close();
    }

    /// <summary>
    /// Writes one table row with the test id, suite, test type and parameters, status, failure
    /// count and rows tested. As a side effect it sets haveFailures for failed or errored tests.
    /// </summary>
    private void WriteSummaryRow(TextWriter writer, string suiteName, RunResult runResult)
    {
      RunData runData = runResult.Data;
      
      writer.WriteLine("<tr align=\"left\" valign=\"top\">");
      switch (runResult.CompletionCode)
      {
        case CompletionCode.ErrorOccured :
        case CompletionCode.Failed :
          // Failed and errored tests link to their anchor in errors.htm. The anchor is the suite
          // name with spaces turned into underscores, followed by the test id; for example, suite
          // "Line Checks" and test 7 give "#Line_Checks7". target="_parent" loads errors.htm in
          // place of the whole frameset.
          writer.WriteLine("<td width=\"10%\"><a target=\"_parent\" href=\"" + HtmlReportFormatter.ErrorsFilename + "#" + suiteName.Replace(' ', '_') + runData.Id + "\"> Test " + runData.Id + "</a></font></td>");
          break;
        default :
          writer.WriteLine("<td width=\"10%\">Test " + runData.Id + "</font></td>");
          break;
      }
      writer.WriteLine("<td width=\"10%\">" + suiteName + "</font></td>");
      // The run data is cast to TestData, so any other data type throws InvalidCastException here,
      // which Write then wraps.
      writer.WriteLine("<td width=\"50%\"><b>" + ((TestData)runData).PresentationName + " Parameters: </b><br>");
      WriteParametersForSummary(writer, (TestData)runData);
			writer.WriteLine("</font></td>");
      
      switch (runResult.CompletionCode)
      {
        case CompletionCode.Failed :
          haveFailures = true;
          writer.WriteLine("<td width=\"11%\"><font size=\"2\" color=\"#FF0000\">Failed</font></td>");
          break;
        case CompletionCode.ErrorOccured : 
          haveFailures = true;
          writer.WriteLine("<td width=\"11%\"><font size=\"2\" color=\"#0000FF\">Failed due to errors.</td>");
          break;
        case CompletionCode.Passed :
          writer.WriteLine("<td width=\"11%\"><font size=\"2\" color=\"#009933\">Passed</font></td>");
          break;
        case CompletionCode.Stopped :
          writer.WriteLine("<td width=\"11%\"><font size=\"2\" color=\"#000000\">Stopped</td>");
          break;
      }      
      
      writer.WriteLine("<td width=\"9%\">" + runResult.FailuresCount.ToString() + "</font></td>");      
      writer.WriteLine(" <td width=\"10%\">" + runResult.TotalRowsTested.ToString() + "</font></td>");
      writer.WriteLine(" </tr>");
    }

    private void WriteSummaryFooter(TextWriter writer)
    {
      writer.WriteLine(" </body>");
      writer.WriteLine("</html>");
    }

    /// <summary>
    /// The header cells are written in the same order and with the same percentage widths as the
    /// cells WriteSummaryRow writes.
    /// </summary>
    private void WriteSummaryHeader(TextWriter writer, bool errorsOnly)
    {
      writer.WriteLine("<html>");
      writer.WriteLine("<head>");
      writer.WriteLine("<title></title>");
      writer.WriteLine("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=iso-8859-1\">");
      writer.WriteLine("<link rel=\"stylesheet\" href=\"" + StyleSheet + "\" type=\"text/css\">");
      writer.WriteLine("</head>");
      writer.WriteLine("<body bgcolor=\"#EFEFEF\" text=\"#000000\">");
      writer.WriteLine("<p style='font-size: 1.2em; font-weight: bold'>");
      if (errorsOnly)
      {
        writer.WriteLine("Errors");
      }
      else
      {
        writer.WriteLine("All Tests");        
      }      
      writer.WriteLine("</p>");
      writer.WriteLine("<table width=\"100%\" border=\"0\" cellspacing=\"5\" cellpadding=\"5\">");
      writer.WriteLine("<tr align=\"left\" valign=\"top\">");
      writer.WriteLine("<td width=\"10%\"><b>Test ID</font></b></td>");
      writer.WriteLine("<td width=\"10%\"><b>Suite</font></b></td>");
      writer.WriteLine("<td width=\"50%\"><b>Test Type and Basic Parameters</font></b></td>");
      writer.WriteLine("<td width=\"11%\"><b>Completion Status</font></b></td>");	
      writer.WriteLine("<td width=\"9%\"><b>Failures</font></b></td>");	
	    writer.WriteLine("<td width=\"10%\"><b>Rows</font></b></td>");
      writer.WriteLine(" </tr>");
    }

    #endregion
  
    #region Errors....

    /// <summary>
    /// Writes the detail page for every Failed or ErrorOccured test, in the same suite and test
    /// order as the summary, so the summary anchors can find their targets.
    /// </summary>
    private static void WriteErrors(Report report)
		{
      TextWriter errors = new StreamWriter(CreateFileLocation(report, HtmlReportFormatter.ErrorsFilename));
      QueueRunResult result = report.RunResult;
      errors.WriteLine("<html>");
      errors.WriteLine("<head>");
      errors.WriteLine("<title></title>");
      errors.WriteLine("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=iso-8859-1\">");
      errors.WriteLine("<link rel=\"stylesheet\" href=\"" + StyleSheet + "\" type=\"text/css\">");
      errors.WriteLine("</head>");
      errors.WriteLine("<body bgcolor=\"#FFFFFF\" text=\"#000000\">");
      errors.WriteLine("<table width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"0\">");
      errors.WriteLine("<tr align=\"left\" valign=\"top\" >");
      errors.WriteLine("<td bgcolor=\"#6699CC\">&nbsp;</td>");
      errors.WriteLine(RowTagEnd);

      errors.WriteLine("<tr align=\"left\" valign=\"top\" >");
      errors.WriteLine("<td><font color='#CC0033'>Detailed Test Results for " + SessionManager.Instance.GeodatabaseManager.ConnectionString + "</font></td>");
      errors.WriteLine(RowTagEnd);
      errors.WriteLine(TaleTagEnd);
      errors.WriteLine("<br><br><br><br>");
      
      foreach (SuiteRunResult suite in result.Results)
      {
        string suiteName = suite.Data.Id;
        foreach (RunResult runResult in suite.Results)
        {
          TestData testData = (TestData)runResult.Data;
          // Passed and Stopped tests have no case here and get no detail section.
          switch (runResult.CompletionCode)
          {
            case CompletionCode.ErrorOccured :
            case CompletionCode.Failed :
              WriteTestError(runResult, errors, suiteName, testData, runResult.CompletionCode);
              errors.WriteLine("<br><br>");                        
              break;
          }
        } 
      }      
      errors.WriteLine(" </body>");
      errors.WriteLine("</html>");
      errors.Close();    
    }

    /// <summary>
    /// Writes one detail section: the heading and timing table, the full parameter list, and then
    /// one or more tables of result rows.
    /// </summary>
    private static void WriteTestError(RunResult runResult, TextWriter writer, string suiteName, TestData testData, CompletionCode completionCode)
    {
      WriteErrorTopTable(runResult, writer, suiteName, testData, completionCode);     
      
      writer.WriteLine("<br>");

      WriteParametersForDetails(writer, testData);

      // A relationship result is reported as two separate directions. Each direction is skipped
      // when it equals RunResult.Null, and the outer result's own rows are not written in that
      // case.
      if (runResult is Runs.WhereClause.RelationshipResult)
      {
        Runs.WhereClause.RelationshipResult relationshipResult = (Runs.WhereClause.RelationshipResult)runResult;
        if (relationshipResult.SourceToDestinationResult != RunResult.Null)
        {
          WriteResultRows("Source To Destination Results", writer, relationshipResult.SourceToDestinationResult);
        }
        if (relationshipResult.DestinationToSourceResult != RunResult.Null)
        {
          WriteResultRows("Destination to Source Results", writer, relationshipResult.DestinationToSourceResult);
        }
      }
      else
      {
        WriteResultRows("Results", writer, runResult);
      }
    }

    /// <summary>
    /// The title is written even when HtmlResultFactory returns null because there are no rows, so
    /// a section can have a heading with nothing under it.
    /// </summary>
    private static void WriteResultRows(string title, TextWriter writer, RunResult runResult)
    {
      string rowsString = HtmlResultFactory.Create(runResult);
      writer.WriteLine("<br><b>" + title + ":</b></font>");
      if (rowsString != null)
      {
        writer.WriteLine(rowsString);       
      }
    }

    /// <summary>
    /// Unlike the summary version, this writes every parameter, including ones whose name or value
    /// is null, one per table row.
    /// </summary>
    private static void WriteParametersForDetails(TextWriter writer, TestData testData)
    {
			writer.WriteLine("<b>Details:</b></font>");
			ReportParametersFactory.ReportParameter[] parameters = testData.CreateReportParametersFactory().CreateReportParameters();
      writer.WriteLine("<table bgcolor="+TableBgColor+" width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"0\">");
      foreach (ReportParametersFactory.ReportParameter param in parameters)
      {
		    writer.WriteLine("<tr align=\"left\" valign=\"top\">");
        writer.WriteLine("<td width =\"" + ErrorsFirstColumnWidth + "\">" + param.Name + ":</font></td>");
        writer.WriteLine("<td >" + param.Value + "</font></td>");
        writer.WriteLine(RowTagEnd);
      }
      writer.WriteLine(TaleTagEnd);
    }

    /// <summary>
    /// Parameters whose name or value is null are skipped; the rest are written as "name: value"
    /// lines separated by &lt;br&gt;.
    /// </summary>
    private static void WriteParametersForSummary(TextWriter writer, TestData testData)
    {
      ReportParametersFactory.ReportParameter[] parameters = testData.CreateReportParametersFactory().CreateReportParameters();

      foreach (ReportParametersFactory.ReportParameter param in parameters)
      {
        if (param.Name != null && param.Value != null)
        {
          writer.WriteLine(param.Name + ": " + param.Value +"<br>");
        }
      }
    }

    /// <summary>
    /// Writes the test heading, which doubles as the anchor target, followed by a table of type,
    /// start and end time, and then either the error message or the row and failure counts.
    /// </summary>
    private static void WriteErrorTopTable(RunResult runResult, TextWriter writer, string suiteName, TestData testData, CompletionCode completionCode)
    {
      writer.WriteLine("<table width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"0\">");
     	writer.WriteLine("<tr align=\"left\" valign=\"top\">");
      // This anchor name must be built exactly as the href in WriteSummaryRow, with spaces
      // replaced by underscores and then the id, or the summary links will not land on it.
      writer.WriteLine("<td bgcolor=\"#6699CC\"><b><a name=\"" + suiteName.Replace(' ', '_') + testData.Id + "\">Test " + runResult.Data.Id + " - " + suiteName + " Test Suite</a></b></font></td>");
      writer.WriteLine(RowTagEnd);
      writer.WriteLine(TaleTagEnd);

      writer.WriteLine("<table width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"0\">");
   	  writer.WriteLine("<tr align=\"left\" valign=\"top\">");
    
			writer.WriteLine(string.Format("<td width =\"{0}\"><b>{1}:</b></font></td>", ErrorsFirstColumnWidth, "Test Type"));
			writer.WriteLine(string.Format("<td ><b>{0}</b></font></td>", testData.PresentationName));
      writer.WriteLine(RowTagEnd);

      writer.WriteLine("<tr align=\"left\" valign=\"top\">");
			writer.WriteLine(string.Format("<td width =\"{0}\"><b>{1}:</b></font></td>", ErrorsFirstColumnWidth, "Start Time"));
			writer.WriteLine(string.Format("<td ><b>{0}</b></font></td>", runResult.RunDate.ToLongTimeString()));
      writer.WriteLine(RowTagEnd);

      writer.WriteLine("<tr align=\"left\" valign=\"top\">");
			writer.WriteLine(string.Format("<td width =\"{0}\"><b>{1}:</b></font></td>", ErrorsFirstColumnWidth, "End Time"));
			writer.WriteLine(string.Format("<td ><b>{0}</b></font></td>", runResult.StopDate.ToLongTimeString()));
      writer.WriteLine(RowTagEnd);

      writer.WriteLine("<tr align=\"left\" valign=\"top\">");
      // Errored tests show the error message instead of row statistics. Failed tests show rows
      // tested, failures and the failure percentage.
      if (completionCode == CompletionCode.ErrorOccured)
			{
				writer.WriteLine("<tr align=\"left\" valign=\"top\">");
				writer.WriteLine(string.Format("<td width =\"{0}\"><b>{1}:</b></font></td>", ErrorsFirstColumnWidth, "Error"));
				writer.WriteLine(string.Format("<td ><b>{0}</b></font></td>", runResult.ErrorMessage));
			  writer.WriteLine(RowTagEnd);
			}
      else
      {
        long rows = runResult.TotalRowsTested;
				writer.WriteLine(string.Format("<td width =\"{0}\"><b>{1}:</b></font></td>", ErrorsFirstColumnWidth, "Rows Tested"));
        writer.WriteLine(string.Format("<td ><b>{0}</b></font></td>", rows));
				writer.WriteLine(RowTagEnd);

        int failures = runResult.FailuresCount;
        writer.WriteLine("<tr align=\"left\" valign=\"top\">");
				writer.WriteLine(string.Format("<td width =\"{0}\"><b>{1}:</b></font></td>", ErrorsFirstColumnWidth, HtmlReportFormatter.Failures));
        writer.WriteLine(string.Format("<td ><b>{0}</b></font></td>", failures));
				writer.WriteLine(RowTagEnd);

			  writer.WriteLine("<tr align=\"left\" valign=\"top\">");
			  writer.WriteLine(string.Format("<td width =\"{0}\"><b>{1}:</b></font></td>", ErrorsFirstColumnWidth, "% Failures"));
			  // This percentage is taken over rows tested, unlike the one over completed tests in
			  // WriteTop. For example, 3 failures in 40 rows gives 0.075, shown as "7.5%".
			  writer.WriteLine(string.Format("<td ><b>{0}</b></font></td>", CalculatePercentage(rows, failures)));
			  writer.WriteLine(RowTagEnd);
	     }

			writer.WriteLine(TaleTagEnd);
    }

    #endregion

    #region Directory...

    /// <summary>
    /// Empties a folder without deleting the folder itself. Subfolders whose names match any entry
    /// in excludefolders, ignoring case, are kept together with their contents.
    /// </summary>
    private static void  DeleteFolderContents(string folder, string[] excludefolders)
    {
      DirectoryInfo folderInfo = new DirectoryInfo(folder);
      foreach (FileInfo file in folderInfo.GetFiles())
      {
        // A file that cannot be deleted is left in place silently so the rest of the cleanup
        // carries on.
        try
        {
          file.Delete();
        }
        catch
        {
        }
      }
      foreach(DirectoryInfo dir in folderInfo.GetDirectories())
      {
        // Subfolders that are not excluded are deleted recursively, and unlike the file deletions
        // a failure here is not caught.
        if (Array.Exists(excludefolders, delegate(string exclude) { return String.Equals(exclude, dir.Name, StringComparison.OrdinalIgnoreCase); })==false)
        {
          dir.Delete(true);
        }        
      }              
    }
   
    /// <summary>
    /// Prepares the report folder: it clears old output while keeping the CSV and .data subfolders,
    /// and copies the stylesheet and logo from the images folder next to the executable.
    /// </summary>
    private static void SetupDir(Report report)
    {
      // Passing an empty file name gives the report folder itself.
      string location = CreateFileLocation(report, "");
      if (Directory.Exists(location))
      {
        DeleteFolderContents(location, new string[] { "CSV", ".data" });
      }
      Directory.CreateDirectory(location);      
      string imagesPath =  Application.StartupPath + Path.DirectorySeparatorChar + "images";      
      string origCss = Path.Combine(imagesPath, HtmlReportFormatter.StyleSheet);
      string newCss = Path.Combine(location, HtmlReportFormatter.StyleSheet);      
      // The stylesheet is copied only if the source exists, overwriting any earlier copy. If it is
      // missing the pages still link to style.css and simply load without it.
      if (File.Exists(origCss))
      {
        File.Copy(origCss, newCss, true);   
      }      
      
      // The images subfolder is created even when no logo source exists, because top.htm always
      // refers to images\ plus the logo name.
      Directory.CreateDirectory(HtmlReportFormatter.CreateFileLocation(report, "images"));
      string origLogoImagePath = Path.Combine(imagesPath, HtmlReportFormatter.LogoImage);
      string logoImagePath = Path.Combine(location, "images\\" + HtmlReportFormatter.LogoImage);
      if (File.Exists(origLogoImagePath))
      {        
        File.Copy(origLogoImagePath, logoImagePath, true);
      }
    }

    #endregion
    
    /// <summary>
    /// Returns failures as a share of the total, formatted as a percent with at most two decimals.
    /// </summary>
    private static string CalculatePercentage(long totalRows, long failures)
    {      
      // Casting both values to double avoids integer division, which would turn any result below
      // 100% into 0.
      double percentage = (double)failures / (double)totalRows;
      // The "%" in the format multiplies the value by 100, and "0.##" drops trailing zeros, so 0.5
      // becomes "50%" and 0.12345 becomes "12.35%".
      return string.Format("{0:0.##%}",percentage);
    }

    /// <summary>
    /// Turns the exception-filter setting into the "Yes" or "No" shown in the top frame.
    /// </summary>
    private static string ExceptioFilterEnabledString()
    {
      string enabled = "No";
      if (SentrySettings.Default.IsExceptionEnabled)
      {
        enabled = "Yes";
      }
      return enabled;
    }
		#endregion	
	}	          
}
