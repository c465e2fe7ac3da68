// Stand-in for TreeksLicensingLibrary2 (not served) and its licence server. No licence exists:
// AllowedFeatures is always empty, and the licence server refuses every key.
using System.Collections.Generic;
using TreeksLicensingLibrary2.Data;

namespace TreeksLicensingLibrary2.Data
{
	public sealed class ProductData
	{
	}
}

namespace TreeksLicensingLibrary2.EasyIntegration
{
	public sealed class TLLInterface
	{
		private readonly ProductData product;

		public TLLInterface(ProductData product, string licenseKey, bool validateOnline)
		{
			this.product = product;
			this.MyLicense = new LicenseInfo();
		}

		public LicenseInfo MyLicense { get; private set; }

		public ActivationResult ActivateLicense(string key)
		{
			return LicenseServer.Activate(this.product, key);
		}
	}

	public sealed class LicenseInfo
	{
		public List<string> AllowedFeatures { get; } = new List<string>();
	}

	public sealed class ActivationResult
	{
		public bool Success;

		public string Message;
	}

	/// <summary>
	/// Stands in for the licence server: there is no licence, so every key is refused.
	/// </summary>
	internal static class LicenseServer
	{
		public static ActivationResult Activate(ProductData product, string key)
		{
			ActivationResult result = new ActivationResult();
			result.Message = string.IsNullOrEmpty(key) ? "Activation refused: no licence key was entered." : "Activation refused: the licence server knows no licence for this key.";
			return result;
		}
	}
}
