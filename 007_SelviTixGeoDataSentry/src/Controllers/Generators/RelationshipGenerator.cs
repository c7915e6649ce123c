/*
 * Builds a relationship test suite from the relationship class definitions in the geodatabase
 * workspace. Generate extracts the matching relationships first, then picks a label from settings
 * for the requested kind (all, composite or simple) and formats it into the suite title and
 * description. ExtractAllRelationships hands each definition to ExtractRelationship, which filters
 * it and appends one RelationshipData to the shared list. FormatName strips qualifying prefixes
 * from class names so that tests refer to bare table names.
 */
using ArcGIS.Core.Data;
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Data.Sentry;
using System;
using System.Collections.Generic;

namespace SelviTix.GeoData.Sentry.Controllers.Generators
{
    /// <summary>
    /// Enerates a relationship test data set from the relationship classes in the <see cref="IGeodatabase"/>
    /// </summary>
    public class RelationshipGenerator : SuiteGeneratorFactory, ISuiteGenerator
    {
        /// <summary>
        /// Generates a <see cref="SuiteRunData"/> object based on the provided arguments
        /// </summary>
        /// <param name="gdb"></param>
        /// <param name="generatorData"></param>
        /// <returns></returns>
        public SuiteRunData Generate(ILhGeodatabase gdb, GeneratorData generatorData)
        {
            // The cast requires the caller to pass a RelationshipGeneratorData; any other
            // GeneratorData subtype throws InvalidCastException here.
            var relationshipData = (RelationshipGeneratorData)generatorData;

            List<RelationshipData> relationships = [];

            // Extraction runs before the title is built, so the suite holds exactly the
            // relationships that passed the owner, attachment and kind filters, in workspace
            // definition order.
            ExtractAllRelationships(relationshipData, gdb, relationships);
            // If Value matches none of the three cases below, the label stays empty and is still
            // formatted into the title and description.
            string relationshipsGenerationType = string.Empty;
            switch (relationshipData.Value)
            {
                case RelationshipGeneratorData.RelationshipValue.All:
                    relationshipsGenerationType = ControllersSettings.Default.GeneratedRelationshipAllType;
                    break;
                case RelationshipGeneratorData.RelationshipValue.Composite:
                    relationshipsGenerationType = ControllersSettings.Default.GeneratedRelationshipCompositeType;
                    break;
                case RelationshipGeneratorData.RelationshipValue.Simple:
                    relationshipsGenerationType = ControllersSettings.Default.GeneratedRelationshipSimpleType;
                    break;
            }

            // Both title and description come from format strings in settings, with the kind label
            // as the single argument.
            var title = string.Format(ControllersSettings.Default.GeneratedRelationshipTitle, relationshipsGenerationType);
            var description = string.Format(ControllersSettings.Default.GeneratedRelationshipDescription, relationshipsGenerationType);

            var suiteRunData = new SuiteRunData(title, description);
            foreach (var data in relationships)
            {
                suiteRunData.Add(data);
            }

            return suiteRunData;
        }

        /// <summary>
        /// Extracts all relationship data from the workspace
        /// </summary>
        /// <param name="relationshipGeneratorData">Relationship Generator Data</param>
        /// <param name="gdb">Geodatabase</param>
        /// <param name="relationships">A set containing all <see cref="RelationshipData"/>classes</param>
        private static void ExtractAllRelationships(RelationshipGeneratorData relationshipGeneratorData, ILhGeodatabase gdb, ICollection<RelationshipData> relationships)
        {
            foreach (var relationship in gdb.Workspace.GetDefinitions<RelationshipClassDefinition>())
            {
                ExtractRelationship(relationshipGeneratorData, gdb, relationship, relationships);
            }
        }

        /// <summary>
        /// Extracts the relationship data
        /// </summary>
        /// <param name="relationshipGeneratorData"></param>
        /// <param name="gdb"></param>
        /// <param name="relationship"></param>
        /// <param name="relationships"></param>
        private static void ExtractRelationship(RelationshipGeneratorData relationshipGeneratorData, ILhGeodatabase gdb, RelationshipClassDefinition relationship, ICollection<RelationshipData> relationships)
        {
            // Attachment relationship classes are skipped, and a relationship is kept only when
            // gdb.IsOwner reports ownership of both the origin and the destination class.
            if (!relationship.IsAttachmentRelationship() && gdb.IsOwner(relationship.GetDestinationClass()) && gdb.IsOwner(relationship.GetOriginClass()))
            {
                // All accepts every remaining relationship, Composite accepts only composite ones,
                // and Simple accepts only non-composite ones.
                if (relationshipGeneratorData.Value == RelationshipGeneratorData.RelationshipValue.All ||
                    (relationship.IsComposite() && relationshipGeneratorData.Value == RelationshipGeneratorData.RelationshipValue.Composite) || (!relationship.IsComposite() && relationshipGeneratorData.Value == RelationshipGeneratorData.RelationshipValue.Simple))
                {
                    var destinationClassName = FormatName(relationship.GetDestinationClass());
                    var originClassName = FormatName(relationship.GetOriginClass());
                    var originKeyField = relationship.GetOriginKeyField();
                    var originForeignField = relationship.GetOriginForeignKeyField();
                    // The destination table is tested on the origin foreign key field, which lives
                    // in the destination, while the origin table is tested on its own key field;
                    // the origin side is passed first to RelationshipData.
                    var relationshipFirst = new TableTestData(destinationClassName, new[] { originForeignField });
                    var relationshipTwo = new TableTestData(originClassName, new[] { originKeyField });

                    relationships.Add(new RelationshipData(relationshipTwo, relationshipFirst, relationshipGeneratorData.RelationshipDirection));
                }
            }


        }

        /// <summary>
        /// Removes the prefix elements of the fully qualified name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private static string FormatName(string name)
        {
            // Splitting is capped at three parts and drops empty parts, so "db.owner.Poles" gives
            // "Poles", "owner.Poles" gives "Poles", "a.b.c.d" gives "c.d", and a name without dots
            // is returned unchanged.
            var splits = name.Split(new[] { '.' }, 3, StringSplitOptions.RemoveEmptyEntries);

            return splits.Length == 3 ? splits[2] : splits.Length == 2 ? splits[1] : name;

        }
    }
}
