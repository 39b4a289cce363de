/*
 * Request carrying one integer volume, written as an unqualified element under the
 * request-namespace root.
 */
using System;
using System.Xml.Serialization;

namespace RealPresenceDesktop.XMLAPI.request
{
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
	[System.SerializableAttribute()]
	public class VolumeChangeReq {
		
		private int volumeField;

		/// <summary>
		/// No clamping happens here; any int, including a negative one, is serialized as is.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int volume {
			get {
				return this.volumeField;
			}
			set {
				this.volumeField = value;
			}
		}
	}
}
