/*
 * Walks every feature class definition in a geodatabase, opens the ones the connection may select
 * from, and wraps each in an LhFeatureClass. The public ExtractFeatureClassesAndSubtypes creates
 * both output lists and feeds each definition to the private overload, which appends to them. When
 * a wrapped feature class reports a subtype name, a DomainEntry named after the class and that
 * subtype is built from its subtype codes and added to the subtype list. A feature class that
 * fails to open is logged and skipped, so one bad dataset does not stop the extraction.
 */
using System.Collections.Generic;

using ArcGIS.Core.Data;
using SelviTix.GeoData.Common.Util;
using System.Linq;

namespace SelviTix.GeoData.Common.DataAccess
{
	/// <summary>
	///     Provides access to FeatureClass descriptions for a particular instance of a Geodatabase.  For each FeatureClass, the
	///     Tables are defined with attribute descriptions.  Can define whether attributes are
	///     populated (with cache methods).
	/// </summary>
	public class FeatureClassExtractor : IFeatureClassExtractor
	{
		private readonly string dbOwner;
		public FeatureClassExtractor(string dbOwner)
		{
			this.dbOwner = dbOwner;
		}

		public void ExtractFeatureClassesAndSubtypes(ArcGIS.Core.Data.Geodatabase workspace, out List<LhFeatureClass> featureClasses, out List<DomainEntry> subtypeDomains)
		{
			// Both lists are created here, so results from an earlier call are never mixed in;
			// their order follows the definitions returned by the geodatabase.
			featureClasses = new List<LhFeatureClass>();
			subtypeDomains = new List<DomainEntry>();
			foreach (var definition in GetFeatureClassDefinitions(workspace))
			{
				ExtractFeatureClassesAndSubtypes(workspace, definition, featureClasses, subtypeDomains);
			}
		}

		public static IEnumerable<Definition> GetFeatureClassDefinitions(ArcGIS.Core.Data.Geodatabase geodatabase)
		{
			// FeatureClassDefinition objects come back typed as Definition so they can go straight
			// to the private overload.
			var result = geodatabase.GetDefinitions<FeatureClassDefinition>();
			return result;
		}

        private static void ExtractFeatureClassesAndSubtypes(ArcGIS.Core.Data.Geodatabase workspace, ArcGIS.Core.Data.Definition featureClassDataset, List<LhFeatureClass> featuresList, List<DomainEntry> subTypeDomains)
        {
	        Logger.Debug("Adding Feature Class: " + featureClassDataset.GetName());
	        // Datasets without select permission are dropped with no message beyond the debug line
	        // above.
	        if (EsriPermissionsUtil.HasSelectPermissions(featureClassDataset))
	        {
		        ArcGIS.Core.Data.FeatureClass featureClass = null;
		        try
		        {
			        // Opened by the definition's name; any exception leaves featureClass null,
			        // which the check below turns into a skip.
			        featureClass = workspace.OpenDataset<ArcGIS.Core.Data.FeatureClass>(featureClassDataset.GetName());
		        }
		        catch (System.Exception e)
		        {
			        Logger.Error($"Failed to load feature class ({featureClassDataset.GetName()}): {e.Message}  The feature class has been skipped.");
		        }
		        if (featureClass != null)
		        {
			        LhFeatureClass lhFeatureClass = new LhFeatureClass(featureClassDataset.GetName(), featureClass);
			        // Only subtyped classes get a domain, named like Parcels.SUBTYPE_CD, with each
			        // subtype code boxed to object for the DomainEntry constructor.
			        if (!string.IsNullOrEmpty(lhFeatureClass.SubtypeName))
			        {
				        subTypeDomains.Add(new DomainEntry(lhFeatureClass.Name + "." + lhFeatureClass.SubtypeName,
														   lhFeatureClass.SubtypeCodeList.Cast<object>().ToArray()));
			        }
			        // Added whether or not it has subtypes, after its subtype domain.
			        featuresList.Add(lhFeatureClass);
			        Logger.Info("Added Feature Class: " + lhFeatureClass.Name + " : " + lhFeatureClass.FullName);
		        }
	        }
        }

        private static void AddSubtypeDomain(ArcGIS.Core.Data.TableDefinition tableDef, string subtypeFieldName, List<LhColumn> columns, LhDataset dataset, List<DomainEntry> subTypeDomains)
        {
            if (!string.IsNullOrEmpty(tableDef.GetSubtypeField()))
            {
                {
                    var subtypeCodes = new List<object>();
                    foreach (var subtype in tableDef.GetSubtypes())
                    {
                        UpdateColumnWithSubtype(tableDef, subtype.GetCode(), columns);
                        subtypeCodes.Add(subtype.GetCode());
                    }

                    var domainName = dataset.Name + "." + subtypeFieldName;
                    var subTypeDomain = new DomainEntry(domainName, subtypeCodes.ToArray());
                    subTypeDomains.Add(subTypeDomain);

                    Logger.Debug("Added Subtype Domain: " + domainName);
                }
            }
        }

        private static void UpdateColumnWithSubtype(ArcGIS.Core.Data.TableDefinition tableDef, int code, List<LhColumn> columns)
        {
            var subtype = tableDef.GetSubtypes().FirstOrDefault(w => w.GetCode() == code);
            var fields = tableDef.GetFields();
            foreach (var column in columns)
            {
	            var domain = fields.First(w => w.Name.ToUpper() == column.Name.ToUpper())
		            .GetDomain(subtype);
	            if (domain != null)
	            {
		            column.SubtypedDomains.Add(new SubtypedDomain(domain.GetName(), code));
	            }
            }
        }

        private bool IsOwnerOf(FeatureDatasetDefinition featureDatasetName)
		{
			if (string.IsNullOrEmpty(dbOwner))
			{
				// No DB Owner specified, use everything
				return true;
			}

			return featureDatasetName.GetName().ToLower().StartsWith(dbOwner);
		}
	}
}
