/*
 * Maps a response, rooted in the response namespace, whose children are Monitor elements from the
 * schema namespace.
 */
using System;
using System.Xml.Serialization;
using RealPresenceDesktop.XMLAPI.schema;

namespace RealPresenceDesktop.XMLAPI.response
{
	/// <summary>
	/// Repeated Monitor elements in the schema namespace; null when none arrive.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/response")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/response", IsNullable=false)]
	[System.SerializableAttribute()]
	public class GetMonitorInputsResp {
		
		private Monitor[] monitorField;
		
		/// <summary>
		/// Children in any other namespace do not bind to this property. Callers should null-check
		/// the array before indexing it.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("Monitor", Namespace="http://www.dratavia.com/cmad/xml/schema")]
		public Monitor[] Monitor {
			get {
				return this.monitorField;
			}
			set {
				this.monitorField = value;
			}
		}
	}
}
