/*
 * Response carrying a cpuInfo string as an unqualified child of the response-namespace root.
 */
using System;
using System.Xml.Serialization;

namespace RealPresenceDesktop.XMLAPI.response
{
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/response")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/response", IsNullable=false)]
	[System.SerializableAttribute()]
	public class GetCPUInfoResp {
		
		private string cpuInfoField;

		/// <summary>
		/// The text is passed through unparsed; a missing element leaves cpuInfo null, and a null
		/// value writes no element.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string cpuInfo {
			get {
				return this.cpuInfoField;
			}
			set {
				this.cpuInfoField = value;
			}
		}
	}
}
