/*
 * Binds a StartLicenseModuleResp root element in the response namespace to one LicenseStatus
 * child, which XmlSerializer reads into the property below.
 */
using System;
using System.Xml.Serialization;
using RealPresenceDesktop.XMLAPI.schema;

namespace RealPresenceDesktop.XMLAPI.response
{
	/// <summary>
	/// LicenseStatus sits in the schema namespace; null when the element is absent.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/response")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/response", IsNullable=false)]
	[System.SerializableAttribute()]
	public class StartLicenseModuleResp {
		
		private LicenseStatus licenseStatusField;
		
		/// <summary>
		/// The attribute fixes both the XML name and namespace, so renaming the property leaves the
		/// wire format unchanged; a LicenseStatus element in the response namespace would not match
		/// and would be skipped.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("LicenseStatus", Namespace="http://www.dratavia.com/cmad/xml/schema")]
		public LicenseStatus LicenseStatus {
			get {
				return this.licenseStatusField;
			}
			set {
				this.licenseStatusField = value;
			}
		}
	}
}
