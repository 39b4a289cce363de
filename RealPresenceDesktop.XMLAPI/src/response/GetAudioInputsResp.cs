/*
 * Response listing audio input devices as schema-namespace AudioInputDevice elements placed
 * directly under the response-namespace root.
 */
using System;
using System.Xml.Serialization;

namespace RealPresenceDesktop.XMLAPI.response
{
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/response")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/response", IsNullable=false)]
	[System.SerializableAttribute()]
	public class GetAudioInputsResp {
		
		/// <summary>
		/// Repeated AudioInputDevice elements with no wrapper; null when none arrive.
		/// </summary>
		private RealPresenceDesktop.XMLAPI.schema.AudioInputDevice[] audioInputField;

		/// <summary>
		/// Callers must check for null before iterating, since no empty array is substituted;
		/// entries keep the order in which they appear in the document.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("AudioInputDevice", Namespace="http://www.dratavia.com/cmad/xml/schema")]
		public RealPresenceDesktop.XMLAPI.schema.AudioInputDevice[] AudioInputDevice {
			get {
				return this.audioInputField;
			}
			set {
				this.audioInputField = value;
			}
		}
	}
}
