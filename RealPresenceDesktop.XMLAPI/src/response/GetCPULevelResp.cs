/*
 * Response carrying one integer, cpuLevel, as an unqualified child of the response-namespace root.
 */
using System;
using System.Xml.Serialization;

namespace RealPresenceDesktop.XMLAPI.response
{
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/response")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/response", IsNullable=false)]
	[System.SerializableAttribute()]
	public class GetCPULevelResp {
		
		private int cpuLevelField;

		/// <summary>
		/// No range is enforced here; the value is always written, and an absent element reads back
		/// as zero.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int cpuLevel {
			get {
				return this.cpuLevelField;
			}
			set {
				this.cpuLevelField = value;
			}
		}
	}
}
