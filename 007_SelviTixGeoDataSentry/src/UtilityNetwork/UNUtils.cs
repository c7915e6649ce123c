/*
 * Converts between enum values and their schema text, and joins or splits feature class names made
 * of a domain network name followed by a feature class enum name. Alias matching reads
 * AliasAttribute from enum fields through reflection, so an alias takes precedence over the member
 * identifier both when parsing and when printing. The structure network is treated apart: its
 * feature class names carry no prefix. The asset ID lookups search UNAssetType lists by the
 * composed names that UNDefinition passes in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace SelviTix.GeoData.Sentry.UtilityNetwork
{
    static class UNUtils
    {
        /// <summary>
        /// Unknown always gives an empty string. An ID of 0 with no matching domain network gives
        /// the bare enum name; any other missing ID leaves domainNetwork null and throws
        /// NullReferenceException at Name.
        /// </summary>
        public static string GetFeatureClassName(IEnumerable<UNDomainNetwork> domainNetworks, int domainNetworkId, UNFeatureClass featureClass)
        {
            if (featureClass == UNFeatureClass.Unknown)
            {
                return "";
            }

            var domainNetwork = domainNetworks.FirstOrDefault(w => w.NetworkID == domainNetworkId);

            if (domainNetwork == null && domainNetworkId == 0)
            {
                // Structure
                return featureClass.ToString();
            }

            return domainNetwork.Name + featureClass.ToString();
        }

        /// <summary>
        /// Keyed by name instead of ID; unlike the ID overload, Unknown is not special-cased and
        /// gets prefixed like any other member.
        /// </summary>
        public static string GetFeatureClassName(string domainNetwork, UNFeatureClass featureClass)
        {
            if (domainNetwork == Constants.SCHEMA_STRUCTURE)
            {
                // Structure
                return featureClass.ToString();
            }

            return domainNetwork + featureClass.ToString();
        }

        /// <summary>
        /// Reverses GetFeatureClassName by trying each domain network name in the given order and
        /// returning the first that yields a parsable enum. For the structure name the whole string
        /// is parsed; for others the name must be a leading match. So order decides ties: with
        /// names Gas and GasX listed in that order, GasXLine is tested as Gas plus XLine first.
        /// Null or empty input, or no hit, returns null.
        /// </summary>
        public static KeyValuePair<string, T>? GetFeatureClassDomainNetworkPair<T>(IEnumerable<string> domainNetworkNames, string featureClass) where T : struct
        {
            if (string.IsNullOrEmpty(featureClass))
            {
                return null;
            }

            foreach (var name in domainNetworkNames)
            {
                if (name == Constants.SCHEMA_STRUCTURE)
                {
                    var featureClassVal = StringToEnum<T>(featureClass);

                    if (featureClassVal != null)
                    {
                        return new KeyValuePair<string, T>(Constants.SCHEMA_STRUCTURE, featureClassVal.Value);
                    }

                    continue;
                }

                // A prefix match whose remainder does not parse falls through to the next name
                // rather than ending the search.
                if (featureClass.StartsWith(name))
                {
                    var featureClassVal = StringToEnum<T>(featureClass.Substring(name.Length));

                    if (featureClassVal != null)
                    {
                        return new KeyValuePair<string, T>(name, featureClassVal.Value);
                    }
                }
            }

            return null;
        }

        public static int GetAssetTypeID(IEnumerable<UNAssetType> assetTypes, string featureClass, string assetGroup, string assetType)
        {
            // FirstOrDefault gives null on no match, so reading AssetTypeID throws
            // NullReferenceException; with duplicates the first entry wins.
            return assetTypes.FirstOrDefault(w => w.FeatureClassName == featureClass && w.AssetGroup == assetGroup && w.AssetType == assetType).AssetTypeID;
        }

        public static int GetAssetGroupID(IEnumerable<UNAssetType> assetTypes, string featureClass, string assetGroup)
        {
            return assetTypes.FirstOrDefault(w => w.FeatureClassName == featureClass && w.AssetGroup == assetGroup).AssetGroupID;
        }

        /// <summary>
        /// An unknown ID leaves domainNetwork null and throws NullReferenceException; a feature
        /// class without the expected prefix throws. The remainder falls back to defaultVal if it
        /// does not parse.
        /// </summary>
        public static T GetFeatureClass<T>(IEnumerable<UNDomainNetwork> domainNetworks, int domainNetworkId, string featureClass, T defaultVal) where T : struct
        {
            var domainNetwork = domainNetworks.FirstOrDefault(w => w.NetworkID == domainNetworkId);

            if (!featureClass.StartsWith(domainNetwork.Name))
            {
                throw new Exception("Invalid Domain Network Name: " + featureClass);
            }

            return StringToEnum(featureClass.Substring(domainNetwork.Name.Length), defaultVal);
        }

        public static T GetFeatureClass<T>(string domainNetwork, string featureClass, T defaultVal) where T : struct
        {
            // Drops domainNetwork.Length characters without checking the prefix; a featureClass
            // shorter than that throws ArgumentOutOfRangeException.
            return StringToEnum(featureClass.Substring(domainNetwork.Length), defaultVal);
        }

        public static T StringToEnum<T>(string val, T defaultVal) where T : struct
        {
            // First try to find an attribute with this value
            var match = typeof(T).GetMembers().Where(w => w.MemberType == MemberTypes.Field && ((FieldInfo)w).IsLiteral).Select(w => new { EnumValue = w, Attribute = w.GetCustomAttribute<AliasAttribute>() }).FirstOrDefault(w => w.Attribute != null && w.Attribute.Alias.ToUpper() == val.ToUpper());

            if (match != null)
            {
                return (T)Enum.Parse(typeof(T), match.EnumValue.Name);
            }

            // Next, try to find a value that matches exactly
            if (Enum.TryParse(val, out T matchEnum))
            {
                return matchEnum;
            }

            return defaultVal;
        }

        /// <summary>
        /// Same search as the overload above, but reports no match as null, which
        /// GetFeatureClassDomainNetworkPair relies on to move to the next name.
        /// </summary>
        public static T? StringToEnum<T>(string val) where T : struct
        {
            // First try to find an attribute with this value
            var match = typeof(T).GetMembers().Where(w => w.MemberType == MemberTypes.Field && ((FieldInfo)w).IsLiteral).Select(w => new { EnumValue = w, Attribute = w.GetCustomAttribute<AliasAttribute>() }).FirstOrDefault(w => w.Attribute != null && w.Attribute.Alias.ToUpper() == val.ToUpper());

            if (match != null)
            {
                return (T)Enum.Parse(typeof(T), match.EnumValue.Name);
            }

            // Next, try to find a value that matches exactly
            if (Enum.TryParse(val, out T matchEnum))
            {
                return matchEnum;
            }

            return null;
        }

        public static string EnumToString<T>(this T val) where T : struct
        {
            // An undefined value prints as digits, GetMember returns an empty array, and indexing
            // [0] throws IndexOutOfRangeException.
            var attribute = typeof(T).GetMember(val.ToString())[0].GetCustomAttribute<AliasAttribute>();

            return attribute?.Alias ?? val.ToString();
        }

        public static IEnumerable<string> GetEnumValues(Type enumType, IEnumerable<string> excludeValues)
        {
            var allVals = enumType.GetMembers().Where(w => w.MemberType == MemberTypes.Field && ((FieldInfo)w).IsLiteral);

            var vals = new List<string>();
            
            foreach (var val in allVals)
            {
                var alias = val.GetCustomAttribute<AliasAttribute>()?.Alias;

                if (alias == null)
                {
                    alias = val.Name;
                }

                vals.Add(alias);
            }

            // Except also removes duplicate strings and compares case-sensitively, so excluded
            // entries must be given as aliases wherever a member has one.
            return vals.Except(excludeValues);
        }
    }
}
