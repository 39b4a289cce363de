/*
 * Response whose only member is a callId string.
 */
using System;
using System.Xml.Serialization;

namespace RealPresenceDesktop.XMLAPI.response
{
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/response")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/response", IsNullable=false)]
	[System.SerializableAttribute()]
	public class CreateCallResp {
		
		private string callIdField;

		/// <summary>
		/// callId is qualified with the schema namespace rather than left unqualified like most
		/// members; a missing element leaves it null.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.dratavia.com/cmad/xml/schema")]
		public string callId {
			get {
				return this.callIdField;
			}
			set {
				this.callIdField = value;
			}
		}
	}
}
