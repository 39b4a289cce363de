/*
 * Request carrying five values for video rendering: pSurface, frameReadyEvent and lockObject as
 * ints, then a WindowId and an ssrc, each written as an unqualified element under the
 * request-namespace root.
 */
using System;
using System.Xml.Serialization;
using RealPresenceDesktop.XMLAPI.schema;

namespace RealPresenceDesktop.XMLAPI.request
{
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
	[System.SerializableAttribute()]
	public class VideoRenderInfoChangedReq {
		
		/// <summary>
		/// These three are plain 32-bit ints on the wire; each is serialized as a decimal number,
		/// and an absent element reads back as zero.
		/// </summary>
		private int pSurfaceField;

		private int frameReadyEventField;

		private int lockObjectField;

		private WindowId windowIdField;

		private int ssrcField;

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int pSurface {
			get {
				return this.pSurfaceField;
			}
			set {
				this.pSurfaceField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int frameReadyEvent {
			get {
				return this.frameReadyEventField;
			}
			set {
				this.frameReadyEventField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int lockObject {
			get {
				return this.lockObjectField;
			}
			set {
				this.lockObjectField = value;
			}
		}

		/// <summary>
		/// The element name is WindowId, capitalized, unlike the property.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("WindowId", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public WindowId windowId {
			get {
				return this.windowIdField;
			}
			set {
				this.windowIdField = value;
			}
		}

		/// <summary>
		/// ssrc is always written; a value of zero cannot be told apart from an unset one.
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
	}
}
