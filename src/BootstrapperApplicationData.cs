/*
 * Reads the bundle's BootstrapperApplicationData XML through XPath queries whose bad prefix is
 * bound to the WiX bootstrapper data namespace. Bundle values come from the WixBundleProperties
 * element and package values from WixPackageProperties matched by its Package attribute. Payload
 * and feature values come from matching WixPayloadProperties and WixPackageFeatureInfo elements.
 * Some getters catch any failure and return a fallback (the package id, 0 or an empty string); the
 * others let a missing element or attribute throw to the caller.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using FineReader.Setup.UI.Utility;

namespace FineReader.Setup.UI 
{
	public class BootstrapperApplicationData
	{
		/// <summary>
		/// Every query runs against this document; the namespace manager shares its name table.
		/// </summary>
		private readonly XmlDocument _Document;
		private readonly XmlNamespaceManager _Manager;

		public BootstrapperApplicationData(XmlDocument document)
		{
			if (document == null)
			{
				throw new ArgumentNullException("document");
			}

			this._Document = document;

			this._Manager = new XmlNamespaceManager(this._Document.NameTable);
			// Queries must use the bad prefix, because unprefixed XPath names would not match
			// elements in this namespace.
			this._Manager.AddNamespace("bad", "http://schemas.microsoft.com/wix/2010/BootstrapperApplicationData");
		}

		private string GetBundleProperty(string property)
		{
			// Throws if the element or attribute is missing; these bundle getters have no
			// fallback.
			return this._Document.DocumentElement.SelectSingleNode("bad:WixBundleProperties", this._Manager).Attributes[property].Value;
		}

		public string GetBundleDisplayName()
		{
			return this.GetBundleProperty("DisplayName");
		}

		public string GetBundleId()
		{
			return this.GetBundleProperty("Id");
		}

		private string GetPackageProperty(string package, string property)
		{
			// The package id is placed in single quotes inside the XPath predicate, and the first
			// matching element is used.
			return this._Document.DocumentElement.SelectSingleNode(string.Format("bad:WixPackageProperties[@Package='{0}']", package), this._Manager).Attributes[property].Value;
		}

		public string GetPackageUpgradeCode(string package)
		{
			try
			{
				return GetPackageProperty(package, "UpgradeCode");
			}
			catch (Exception)
			{
				// A missing package or attribute returns the package id itself.
				return package;
			}
		}

		public string GetPackageDisplayName(string package)
		{
			try
			{
				return GetPackageProperty(package, "DisplayName");
			}
			catch (Exception)
			{
				// Progress text then shows the raw package id when no display name is recorded.
				return package;
			}
		}

		public long GetPackageInstalledSize(string package)
		{
			try
			{
				return Int64.Parse(GetPackageProperty(package, "InstalledSize"));
			}
			catch (Exception)
			{
				// Missing or non-numeric sizes count as 0.
				return 0;
			}
		}

		public long GetPackageCachedSize(string package)
		{
			try
			{
				return Int64.Parse(GetPackageProperty(package, "PackageSize"));
			}
			catch (Exception)
			{
				return 0;
			}
		}

		public bool IsPackageCached(string package)
		{
			// Only a Cache value of no, in any case, means not cached; any other value counts as
			// cached, and a missing element throws.
			return !this.GetPackageProperty(package, "Cache").Equals("no", StringComparison.InvariantCultureIgnoreCase);
		}

		public string GetPackageVersion(string package)
		{
			try
			{
				return this.GetPackageProperty(package, "Version");
			}
			catch (Exception)
			{
				return string.Empty;
			}
		}

		public string GetPackageProductCode(string package)
		{
			try
			{
				return this.GetPackageProperty(package, "ProductCode");
			}
			catch (Exception)
			{
				return string.Empty;
			}
		}

		public bool IsCompressed(string package)
		{
			// True only for yes, in any case; a missing element throws.
			return this.GetPackageProperty(package, "Compressed").Equals("yes", StringComparison.InvariantCultureIgnoreCase);
		}

		private string GetPayloadProperty(string payload, string property)
		{
			return this._Document.DocumentElement.SelectSingleNode(string.Format("bad:WixPayloadProperties[@Payload='{0}']", payload), this._Manager).Attributes[property].Value;
		}

		public string GetPayloadLocalPath(string payload)
		{
			return this.GetPayloadProperty(payload, "Name");
		}

		private string GetFeatureProperty(string feature, string package, string property)
		{
			return this._Document.DocumentElement.SelectSingleNode(string.Format("bad:WixPackageFeatureInfo[@Feature='{0}'][@Package='{1}']", feature, package), this._Manager).Attributes[property].Value;
		}

		public int GetFeatureSize(string feature, string package)
		{
			int result;
			// Unparseable size text gives 0, but a missing feature element still throws.
			if (!Int32.TryParse(this.GetFeatureProperty(feature, package, "Size"), out result))
			{
				return 0;
			}
			return result;
		}

		public string GetFeatureDirectory(string feature, string package)
		{
			return this.GetFeatureProperty(feature, package, "Directory");
		}

		public bool HasFeatures(string package)
		{
			// True when at least one feature record names this package.
			return this._Document.DocumentElement.SelectSingleNode(string.Format("bad:WixPackageFeatureInfo[@Package='{0}']", package), this._Manager) != null;
		}

		public string[] SelectFeatures(string package)
		{
			// Returns feature names in document order, or an empty array when the package has
			// none.
			return (from n
					in _Document.DocumentElement.SelectNodes(string.Format("bad:WixPackageFeatureInfo[@Package='{0}']", package), _Manager).Cast<XmlNode>()
					select n.Attributes["Feature"].Value).ToArray();
		}

		public string GetFeatureParent(string feature, string package)
		{
			return this.GetFeatureProperty(feature, package, "Parent");
		}
	}
}
