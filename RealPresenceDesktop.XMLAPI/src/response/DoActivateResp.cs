/*
 * Response carrying one integer, valid, written as an unqualified element.
 */
using System;
using System.Xml.Serialization;

namespace RealPresenceDesktop.XMLAPI.response
{
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/response")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/response", IsNullable=false)]
	[System.SerializableAttribute()]
	public class DoActivateResp {
		
		private int validField;

		/// <summary>
		/// valid is an int, not a bool, so any integer passes through; an absent element reads as
		/// zero.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int valid {
			get {
				return this.validField;
			}
			set {
				this.validField = value;
			}
		}
	}
}
