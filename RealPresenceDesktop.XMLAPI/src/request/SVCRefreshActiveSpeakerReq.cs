/*
 * Request body carrying a stream's ssrc and an isActive flag; XmlSerializer writes the root in the
 * request namespace and both values as unqualified child elements.
 */
using System;
using System.Xml.Serialization;

namespace RealPresenceDesktop.XMLAPI.request
{
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
	[System.SerializableAttribute()]
	public class SVCRefreshActiveSpeakerReq {
		
		private int ssrcField;

		private bool isActiveField;

		/// <summary>
		/// Being an int and a bool, both values are always written, so zero and false cannot be
		/// told apart from an unset value.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int ssrc {
			get {
				return this.ssrcField;
			}
			set {
				this.ssrcField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public bool isActive {
			get {
				return this.isActiveField;
			}
			set {
				this.isActiveField = value;
			}
		}
	}
}
