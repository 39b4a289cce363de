using System;
using System.Xml.Serialization;

namespace RealPresenceDesktop.XMLAPI.response
{
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/response")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/response", IsNullable=false)]
	[System.SerializableAttribute()]
	public class GetAudioInputsResp {
		
		/// <summary>
		/// Repeated audioInput elements with no wrapper; null when none arrive.
		/// </summary>
		private string[] audioInputField;

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string[] audioInput {
			get {
				return this.audioInputField;
			}
			set {
				this.audioInputField = value;
			}
		}
	}
}
