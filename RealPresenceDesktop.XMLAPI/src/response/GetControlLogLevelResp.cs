/*
 * Response carrying one LogLevel value as an unqualified element under the response-namespace
 * root.
 */
using System;
using System.Xml.Serialization;
using RealPresenceDesktop.XMLAPI.schema;

namespace RealPresenceDesktop.XMLAPI.response
{
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/response")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/response", IsNullable=false)]
	[System.SerializableAttribute()]
	public class GetControlLogLevelResp {
		
		private LogLevel logLevelField;

		/// <summary>
		/// The element is named LogLevel while the property is logLevel; incoming XML must use the
		/// capitalized name.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("LogLevel", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public LogLevel logLevel {
			get {
				return this.logLevelField;
			}
			set {
				this.logLevelField = value;
			}
		}
	}
}
