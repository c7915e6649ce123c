/*
 * Exposes a subtype field, its subtype codes, and a string per code.
 */
namespace SelviTix.GeoData.Common.DataAccess
{
    public interface ILhSubtypes
    {
        string SubtypeField { get; }

        string this[int subtypeCode] { get; }

        int[] SubtypeCodes { get; }
    }
}
