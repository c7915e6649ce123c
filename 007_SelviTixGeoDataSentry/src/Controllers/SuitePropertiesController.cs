/*
 * Backs an editor for one suite's tests. A sortable binding list mirrors the suite's tests for
 * display, and edits made through the controller or directly on the list flow back into the suite
 * data. Any list change replaces the suite's test collection with a copy of the list and persists
 * the session. Add, Update, Remove and Copy also stamp the suite as modified and tell the view to
 * refresh its last-modified display. A suite built from null is registered with the session only
 * on its first Save.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using SelviTix.GeoData.Common;
using SelviTix.GeoData.Sentry.Common;
using SelviTix.GeoData.Sentry.Data;

namespace SelviTix.GeoData.Sentry.Controllers
{
   public class SuitePropertiesController
   {
      public const string TestIdColumn = "TestID";
      public const string TypeColumnName = "Type";
      public const string ParametersColumnName = "Parameters";
      public const string ModifiedColumnName = "LastModified";

      private readonly SuiteRunData suiteData;
      private readonly ISession session;
      private readonly SortableBindingList<TestData> listOfTests = new SortableBindingList<TestData>();
      private bool hasBeenAddedToSuites;
      private readonly ISuitePropertiesView view;

      public SuitePropertiesController(ISuitePropertiesView view, SuiteRunData suiteData)
         :
         this(view, suiteData, SessionManager.Instance)
      {
      }

      public SuitePropertiesController(ISuitePropertiesView view, SuiteRunData suiteData, ISession session)
      {
         this.view = view;
         // A null suite means a new one: it gets an empty id and description, is stamped modified,
         // and is not yet in the session, so Save has to add it.
         if (suiteData == null)
         {
            hasBeenAddedToSuites = false;
            this.suiteData = new SuiteRunData("", "");
            this.suiteData.Modified();
            InitializeListOfTests(new TestData[0]);
         }
         else
         {
            hasBeenAddedToSuites = true;
            this.suiteData = suiteData;
            InitializeListOfTests(suiteData.Tests);
         }
         this.session = session;
      }

      public SortableBindingList<TestData> ListOfTests
      {
         get { return listOfTests; }
      }
     
      public void Add(TestData testData)
      {
         suiteData.Add(testData);
         listOfTests.Add(testData);
         Modified();
      }

      public void Update(int index, TestData testData)
      {
         // Both steps raise ListChanged, so the suite's tests are rewritten and the session
         // persisted twice for one update.
         listOfTests.RemoveAt(index);
         listOfTests.Insert(index, testData);
         Modified();
      }
  
      public void Save(string name, string description)
      {
         suiteData.Id = name;
         suiteData.Description = description;
         if (!hasBeenAddedToSuites)
         {
            session.AddSuite(suiteData);
            hasBeenAddedToSuites = true;
         }
         session.Persist();
      }

      public void Remove(int[] selectedRowIndices)
      {
         // Rows are collected before any removal because removing by index one at a time shifts
         // later rows; removing rows 1 and 2 that way would delete the original rows 1 and 3.
         List<TestData> testsToRemove = new List<TestData>(selectedRowIndices.Length);
         foreach(int selectedRowIndex in selectedRowIndices)
         {
            testsToRemove.Add(listOfTests[selectedRowIndex]);
         }

         foreach(TestData testData in testsToRemove)
         {
            listOfTests.Remove(testData);
         }
         Modified();
      }

      private void Modified()
      {
         suiteData.Modified();
         view.UpdateLastModified();
      }

      public void Copy(int index)
      {
         TestData testToCopy = (TestData) listOfTests[index].Clone();
         // Clears the cloned id so the copy is not added under the original test's id.
         testToCopy.Id = string.Empty;
         Add(testToCopy);
      }

      public SuiteRunData SuiteData
      {
         get { return suiteData; }
      }

      public SuiteRunData CreateTestSuite(int[] indices, string suiteName, string suiteDescription)
      {
         List<TestData> testList = new List<TestData>();
         foreach(int index in indices)
         {
            testList.Add(listOfTests[index]);
         }
         SuiteRunData newSuiteRunData = new SuiteRunData(suiteName, suiteDescription);
         // The new suite holds the same test objects, sorted by TestData's own ordering, and is
         // not added to the session here.
         testList.Sort();
         newSuiteRunData.Tests = new List<TestData>(testList);
         return newSuiteRunData; 
      }

      public TestData GetTest(DataTable table, int row)
      {
         // Finds the test by the id text in the row's TestID column, not by row position, so
         // sorting the table does not change which test is returned.
         string idParsed = table.Rows[row][TestIdColumn].ToString();
         return suiteData.Find(idParsed);
      }

      private void InitializeListOfTests(IEnumerable<TestData> tests)
      {
         listOfTests.AllowNew = true;
         listOfTests.AllowRemove = true;
         listOfTests.AllowEdit = true;
         listOfTests.Sort("IdAsInt");
         foreach(TestData test in tests)
         {
            listOfTests.Add(test);
         }
         // Attached after the initial fill so that loading the tests does not rewrite the suite
         // and persist the session once per test.
         listOfTests.ListChanged += listOfTests_ListChanged;
      }

      private void listOfTests_ListChanged(object sender, ListChangedEventArgs e)
      {
         suiteData.Tests = new List<TestData>(listOfTests);
         session.Persist();
      }
   }
}
