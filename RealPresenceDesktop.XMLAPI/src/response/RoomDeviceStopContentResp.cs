/*
 * Holds one RoomDeviceResult read from a RoomDeviceStopContentResp root element in the response
 * namespace, for XmlSerializer to bind to the result property.
 */
using System;
using System.Xml.Serialization;

namespace RealPresenceDesktop.XMLAPI.response
{
	/// <summary>
	/// Whether the room system stopped the content.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/response")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/response", IsNullable=false)]
	[System.SerializableAttribute()]
	public class RoomDeviceStopContentResp {
		
		private RealPresenceDesktop.XMLAPI.schema.RoomDeviceResult resultField;

		/// <summary>
		/// Unqualified form means the result child carries no namespace; a result element qualified
		/// with the response namespace does not bind here, and the field stays at its default
		/// value.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public RealPresenceDesktop.XMLAPI.schema.RoomDeviceResult result {
			get {
				return this.resultField;
			}
			set {
				this.resultField = value;
			}
		}
	}
}
