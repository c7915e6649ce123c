/*
 * Holds the product tier chosen during license validation in one shared instance and answers
 * license questions from it. It reports whether the tier is anything other than Limited and
 * whether a geodatabase workspace may be used. Create overwrites the tier on the shared instance
 * and returns that instance.
 */
using ESRI.ArcGIS.Geodatabase;

namespace SelviTix.GeoData.RandomSampler.License
{
	public class ProductManager
	{
		private ProductType productType;
		private static readonly ProductManager instance = new ProductManager();
		
		public static ProductManager Instance { get { return instance; } }

		public ProductManager Create(ProductType requestedProductType)
		{
			instance.productType = requestedProductType;
			return instance;
		}

		public ProductType ProductType
		{
			get { return productType; }
		}

		public bool IsProductTypeValid
		{
			get { return productType != ProductType.Limited; }
		}

		/// <summary>
		/// A workspace whose path ends in ".sde", matched case-insensitively, needs Enterprise or
		/// Site; any other path is allowed for every tier, including Limited.
		/// </summary>
		public bool IsWorkspaceSupportedWithLicense(IWorkspace workspace)
		{
			bool result = true;

            if (workspace.PathName.EndsWith(".sde", System.StringComparison.InvariantCultureIgnoreCase))
			{
				result = ProductType == ProductType.Enterprise ||
				         ProductType == ProductType.Site;
			}

			return result;
		}
	}
}
