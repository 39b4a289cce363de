/*
 * Response listing audio output devices as schema-namespace AudioOutputDevice elements placed
 * directly under the response-namespace root.
 */
using System;
using System.Xml.Serialization;

namespace RealPresenceDesktop.XMLAPI.response
{
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/response")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/response", IsNullable=false)]
	[System.SerializableAttribute()]
	public class GetAudioOutputsResp {
		
		/// <summary>
		/// Repeated AudioOutputDevice elements with no wrapper; null when none arrive.
		/// </summary>
		private RealPresenceDesktop.XMLAPI.schema.AudioOutputDevice[] audioOutputField;

		/// <summary>
		/// Callers must check for null before iterating, since no empty array is substituted;
		/// entries keep the order in which they appear in the document.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("AudioOutputDevice", Namespace="http://www.dratavia.com/cmad/xml/schema")]
		public RealPresenceDesktop.XMLAPI.schema.AudioOutputDevice[] AudioOutputDevice {
			get {
				return this.audioOutputField;
			}
			set {
				this.audioOutputField = value;
			}
		}
	}
}
