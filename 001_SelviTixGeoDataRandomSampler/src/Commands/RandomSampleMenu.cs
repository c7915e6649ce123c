#region

using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ADF.CATIDs;
using SelviTix.GeoData.RandomSampler.ViewModels;

#endregion

namespace SelviTix.GeoData.RandomSampler.Commands
{
    /// <summary>
    /// Menu for Random Sampler
    /// </summary>
    [Guid("B92591B0-79DD-407D-86A6-FA6C3B0D3AB8")]
    [ProgId("SelviTix.GeoData.RandomSampler.Commands.RandomSampleMenu")]
    public class RandomSampleMenu : IMenuDef, IRootLevelMenu
    {
        /// <summary>
        /// Order of the items in the menu.
        /// </summary>
        public void GetItemInfo(int pos, IItemDef itemDef)
        {
            //itemDef  A reference to the ESRI.ArcGIS.SystemUI.ItemDef

            try
            {
                // The positions 0 to 3 must stay in step with ItemCount; any other position leaves
                // itemDef unset.
                switch (pos)
                {
                    case 0:
                        {

                            // Each ID must match the ProgId of a registered command, or ArcMap
                            // cannot place that menu item.
                            itemDef.ID = "SelviTix.GeoData.RandomSampler.Commands.CreateSampleCommand";
                            // Group false means no separator line is drawn before the item.
                            itemDef.Group = false;
                            break;
                        }
                    case 1:
                        {
                            itemDef.ID = "SelviTix.GeoData.RandomSampler.Commands.ManageSamplesCommand";
                            itemDef.Group = false;
                            break;
                        }
                    case 2:
                        {
                            itemDef.ID = "SelviTix.GeoData.RandomSampler.Commands.HelpCommand";
                            itemDef.Group = false;
                            break;
                        }
                    case 3:
                        {
                            itemDef.ID = "SelviTix.GeoData.RandomSampler.Commands.AboutCommand";
                            itemDef.Group = false;
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                var handler1 = new UiUpdateHandler();
                handler1.InvokeMessage(
                    new UiUpdateMessage(
                        "Unexpected exception was caught loading the Random Sampler Menu.  Error Message: " + ex.Message, ex));
            }
        }

        /// <summary>
        /// Number of items to appear in the menu
        /// </summary>
        public int ItemCount
        {
            // ArcMap calls GetItemInfo once for each position from 0 up to this count minus one,
            // so changing it needs a matching case in the switch.
            get { return 4; }
        }

        /// <summary>
        /// Name of the menu
        /// </summary>
        public string Name
        {
            // The name must match the category used by the extension and the commands, which read
            // the same setting.
            get { return Settings.Default.ProductCategory; }
        }

        /// <summary>
        /// Caption of the menu
        /// </summary>
        public string Caption
        {
            get { return Settings.Default.ProductName; }
        }

        /// <summary>
        /// Method to set up and register custom menu toolbar
        /// </summary>
        /// <param name="registerType"></param>
        [ComVisible(false)]
        [ComRegisterFunction]
        static void RegisterFunction(Type registerType)
        {
            // Required for ArcGIS Component Category Registrar support
            ArcGISCategoryRegistration(registerType);
        }

        /// <summary>
        /// Method to remove registered menu toolbar
        /// </summary>
        /// <param name="registerType"></param>
        [ComVisible(false)]
        [ComUnregisterFunction]
        static void UnregisterFunction(Type registerType)
        {
            // Required for ArcGIS Component Category Registrar support
            ArcGISCategoryUnregistration(registerType);
        }

        /// <summary>
        /// Called when ArcObjects category is registered to the computer
        /// </summary>
        /// <param name="registerType"></param>
        private static void ArcGISCategoryRegistration(Type registerType)
        {
            // Registers the menu in the ArcMap command bars category using the CLSID key of this
            // type, so ArcMap can find the menu by its ProgId.
            var rk = String.Format(@"HKEY_CLASSES_ROOT\CLSID\{{{0}}}", registerType.GUID);
            MxCommandBars.Register(rk);
        }

        /// <summary>
        /// Called when ArcObjects category is unregistered from the computer
        /// </summary>
        /// <param name="registerType"></param>
        private static void ArcGISCategoryUnregistration(Type registerType)
        {
            var rk = String.Format(@"HKEY_CLASSES_ROOT\CLSID\{{{0}}}", registerType.GUID);
            MxCommandBars.Unregister(rk);
        }
    }
}
