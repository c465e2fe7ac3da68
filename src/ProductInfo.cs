using TreeksLicensingLibrary2.Data;

public static class ProductInfo
{
	/// <summary>
	/// The product data that each form's licence interface is created with.
	/// </summary>
	public static ProductData GetProductData()
	{
		return new ProductData();
	}
}
