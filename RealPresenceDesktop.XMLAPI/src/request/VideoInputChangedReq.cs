using System;
using System.Xml.Serialization;

namespace RealPresenceDesktop.XMLAPI.request
{
	/// <summary>
	/// Each entry becomes its own VideoInputDevice element with no wrapper; a null array writes none.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
	[System.SerializableAttribute()]
	public class VideoInputChangedReq {
		
		private RealPresenceDesktop.XMLAPI.schema.VideoInputDevice[] videoInputField;

		[System.Xml.Serialization.XmlElementAttribute("VideoInputDevice", Namespace="http://www.dratavia.com/cmad/xml/schema")]
		public RealPresenceDesktop.XMLAPI.schema.VideoInputDevice[] VideoInputDevice {
			get {
				return this.videoInputField;
			}
			set {
				this.videoInputField = value;
			}
		}
	}
}
