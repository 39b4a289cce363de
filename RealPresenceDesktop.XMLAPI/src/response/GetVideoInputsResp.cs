/*
 * Maps a response, rooted in the response namespace, that lists video input devices from the
 * schema namespace.
 */
using System;
using System.Xml.Serialization;
using RealPresenceDesktop.XMLAPI.schema;

namespace RealPresenceDesktop.XMLAPI.response
{
	/// <summary>
	/// Repeated VideoInputDevice elements with no wrapper; null when none arrive.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/response")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/response", IsNullable=false)]
	[System.SerializableAttribute()]
	public class GetVideoInputsResp {
		
		private VideoInputDevice[] videoInputDeviceField;
		
		/// <summary>
		/// Each VideoInputDevice child becomes one array entry, in document order. Elements in
		/// another namespace are skipped rather than bound.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("VideoInputDevice", Namespace="http://www.dratavia.com/cmad/xml/schema")]
		public VideoInputDevice[] VideoInputDevice {
			get {
				return this.videoInputDeviceField;
			}
			set {
				this.videoInputDeviceField = value;
			}
		}
	}
}
