/*
 * Response carrying a meter level as a string, result, rather than as a number.
 */
using System;
using System.Xml.Serialization;

namespace RealPresenceDesktop.XMLAPI.response
{
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/response")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/response", IsNullable=false)]
	[System.SerializableAttribute()]
	public class GetAudioMeterLevelResp {
		
		private string resultField;

		/// <summary>
		/// Any parsing into a number is left to callers; a missing element leaves result null.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string result {
			get {
				return this.resultField;
			}
			set {
				this.resultField = value;
			}
		}
	}
}
