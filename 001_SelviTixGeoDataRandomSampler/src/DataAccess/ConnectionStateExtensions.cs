/*
 * Turns a GdrsTable connection state into the text shown to users, with one fixed message for each
 * of the three named states.
 */
namespace SelviTix.GeoData.RandomSampler.DataAccess
{
    public static class ConnectionStateExtensions
    {
        public static string ToUiString(this GdrsTable.ConnectionState state)
        {
            // A value outside the three named states falls through the switch, so the result is an
            // empty string.
            string text = string.Empty;
            switch (state)
            {
                case GdrsTable.ConnectionState.Connected:
                    text = "Connected";
                    break;
                case GdrsTable.ConnectionState.InvalidPermissions:
                    text = "Table has invalid permissions.";
                    break;
                case GdrsTable.ConnectionState.TableNotPresent:
                    text = "Table does not exist or invalid permissions.";
                    break;
            }
            return text;
        }
    }
}
