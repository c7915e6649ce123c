/*
 * Keeps a sortable binding list of suites in step with the session's current suites, with changes
 * flowing in both directions. Edits to the list are written back into the session as an array and
 * persisted. A SuitesPersisted notification from the session manager rebuilds the list from the
 * session, unless this class's own list-change handler started the persist. Loading, importing and
 * clearing report failures to the error view instead of throwing, and suite generation is passed
 * on to a SuiteGeneratorPersistor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using ArcGIS.Core.Data.UtilityNetwork;
using SelviTix.GeoData.Common;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Common;
using SelviTix.GeoData.Sentry.Controllers.Generators;
using SelviTix.GeoData.Sentry.Data;

namespace SelviTix.GeoData.Sentry.Controllers
{
   public class SuitesController : ISuiteGeneratorPersistor
   {
      private readonly IErrorView view;
      private readonly ISerializer serializer;
      private readonly ISession session;
      private readonly SortableBindingList<SuiteRunData> listOfSuites = new SortableBindingList<SuiteRunData>();
      /// <summary>
      /// Cleared during RefreshList so that repopulating the list does not write back to the
      /// session and persist once for every suite added.
      /// </summary>
      private bool raiseChangeEvent = true;
      private readonly ISuiteGeneratorPersistor generatorPersistor;
      /// <summary>
      /// True only while ListOfSuitesListChanged persists, so the persisted notification it causes
      /// does not rebuild the list it came from.
      /// </summary>
      private bool localPersist;

      public SuitesController(IErrorView view, ISession session)
         : this(view, new Serializer(), session)
      {
      }

      internal SuitesController(IErrorView view, ISerializer serializer, ISession session)
      {
         this.view = view;
         this.serializer = serializer;
         this.session = session;
         generatorPersistor = new SuiteGeneratorPersistor();
         Initialize();
         SessionManager.Instance.SuitesPersisted += UpdateFromSessionPersistance;
      }

      public void ImportSuite(string[] suiteFilenames)
      {
         try
         {
            foreach (string suiteFilename in suiteFilenames)
            {
               // Each file is deserialized and appended in turn, and one persist follows the loop;
               // a failure partway leaves the earlier files appended but not persisted by this
               // call.
               RunSuites suites = (RunSuites)serializer.Deserialize(suiteFilename, typeof(RunSuites));
               session.Append(suites);
            }
            session.Persist();
         }
         catch (Exception exception)
         {
            view.Error(exception.Message);
         }
      }

      public void LoadSuite(string suiteFilename)
      {
         try
         {
            // Replaces the session's suites wholesale and then rebuilds the list; nothing is
            // persisted here.
            session.CurrentSuites = (RunSuites)serializer.Deserialize(suiteFilename, typeof(RunSuites));
            RefreshList();
         }
         catch (Exception exception)
         {
            view.Error(exception.Message);
         }
      }

      public void ClearSuites()
      {
         try
         {
            session.CurrentSuites.Clear();
            RefreshList();
         }
         catch (Exception exception)
         {
             view.Error(exception.Message);
         }
      }

      public SortableBindingList<SuiteRunData> ListOfSuites
      {
         get { return listOfSuites; }
      }

      public void Remove(List<SuiteRunData> suitesToRemove)
      {
         // Each removal raises ListChanged, so the session is rewritten and persisted once per
         // removed suite.
         foreach (SuiteRunData suiteData in suitesToRemove)
         {
            listOfSuites.Remove(suiteData);
         }
      }

      public void Copy(int index)
      {
         SuiteRunData suiteToCopy = listOfSuites[index].Clone();
         // A suite with id Main becomes Copy of Main, and the clone is added to the session rather
         // than to the list directly.
         suiteToCopy.Id = "Copy of " + suiteToCopy.Id;
         session.AddSuite(suiteToCopy);
         session.Persist();
      }

      public void ForceAddSuite(SuiteRunData suiteData)
      {
         session.CurrentSuites.OverwriteSuite(suiteData);
         session.Persist();
      }

      public void AddSuite(SuiteRunData suiteData)
      {
         session.CurrentSuites.AddSuite(suiteData);
         session.Persist();
      }

      private void Initialize()
      {
         InitializeListOfTests();
         // Reloads the last suites file only when a path is stored and the file still exists, so a
         // missing file is skipped without an error.
         if (!string.IsNullOrEmpty(SentrySettings.Default.LastSuitesLocation) 
            && new FileInfo(SentrySettings.Default.LastSuitesLocation).Exists)
         {
            LoadSuite(SentrySettings.Default.LastSuitesLocation);
         }
      }

      private void InitializeListOfTests()
      {
         listOfSuites.AllowNew = true;
         listOfSuites.AllowRemove = true;
         listOfSuites.AllowEdit = true;
         listOfSuites.ListChanged += ListOfSuitesListChanged;
      }

      private void UpdateFromSessionPersistance()
      {
         if (!localPersist)
            RefreshList();
      }

      private void RefreshList()
      {
         raiseChangeEvent = false;
         listOfSuites.Clear();
         foreach (SuiteRunData suiteData in session.CurrentSuites.Data)
         {
            listOfSuites.Add(suiteData);
         }
         raiseChangeEvent = true;
      }

      private void ListOfSuitesListChanged(object sender, ListChangedEventArgs e)
      {
         if (raiseChangeEvent)
         {
            // Copies the list into a new array before handing it to the session, then persists
            // with localPersist set around the call.
            List<SuiteRunData> listOfSuiteData = new List<SuiteRunData>(listOfSuites);
            session.CurrentSuites.Data = listOfSuiteData.ToArray();
            localPersist = true;
            session.Persist();
            localPersist = false;
         }
      }

      public SuiteRunData GenerateSuiteData(UtilityNetworkDefinition network, string domainNetwork, TestDataType testDataType, LhColumn[] locatorColumns, bool useTolerance)
      {
         return generatorPersistor.GenerateSuiteData(network, domainNetwork, testDataType, locatorColumns, useTolerance);
      }

      public SuiteRunData GenerateSuiteData(string gn, TestDataType testDataType, LhColumn[] locatorColumns, bool useTolerance)
      {
         return generatorPersistor.GenerateSuiteData(gn, testDataType, locatorColumns, useTolerance);
      }

      public SuiteRunData GenerateSuiteData(TestDataType testDataType, GeneratorData generateData)
      {
         return generatorPersistor.GenerateSuiteData(testDataType, generateData);
      }

      public void AppendToSuite(SuiteRunData suiteToAppend)
      {
         // Tests are moved into the session's suite that has the same id, each with its id cleared
         // first, which also alters the passed-in suite's tests; the suite is then written back by
         // overwrite and persisted.
         SuiteRunData existingSuite = session.CurrentSuites.GetSuite(suiteToAppend.Id);
         foreach (TestData test in suiteToAppend.Tests)
         {
            test.Id = string.Empty;
            existingSuite.Add(test);
         }
         session.CurrentSuites.OverwriteSuite(existingSuite);
         session.Persist();
      }
   }
}
