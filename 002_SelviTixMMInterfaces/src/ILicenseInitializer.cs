/*
 * Declares one license setup step that reports success as a bool.
 */
namespace SelviTix.MMInterfaces
{
    public interface ILicenseInitializer
    {
        bool Initialize();
    }
}
