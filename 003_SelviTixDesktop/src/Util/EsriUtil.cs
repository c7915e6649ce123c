namespace SelviTix.Desktop.Util
{
    using System.Runtime.InteropServices;

    public static class EsriUtil
    {
        /// <summary>
        /// Null and objects that are not COM objects are ignored; only one reference is released.
        /// </summary>
        public static void ReleaseComObject(object obj)
        {
            if (obj != null && Marshal.IsComObject(obj))
            {
                Marshal.ReleaseComObject(obj);
                obj = null;
            }
        }

        public static void ReleaseComObject(object obj, bool checkReferences)
        {
            int num;
            if (obj != null && Marshal.IsComObject(obj))
            {
                num = 0;
                // Releases repeatedly until the count reaches zero, dropping every reference held
                // through this wrapper.
                do
                {
                    num = Marshal.ReleaseComObject(obj);
                }
                while (num > 0);
                obj = null;
            }
        }
    }
}
