/*
 * Request carrying a single terminalId string for the stop-content message.
 */
using System;
using System.Xml.Serialization;

namespace RealPresenceDesktop.XMLAPI.request
{
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
	[System.SerializableAttribute()]
	public class StopContentReq {
		
		private string terminalIdField;

		/// <summary>
		/// Unlike most members here, terminalId is qualified with the schema namespace; a null
		/// value writes no element at all.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
		public string terminalId {
			get {
				return this.terminalIdField;
			}
			set {
				this.terminalIdField = value;
			}
		}
	}
}
