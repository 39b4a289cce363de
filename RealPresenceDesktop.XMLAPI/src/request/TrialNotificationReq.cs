/*
 * Request carrying one integer, days, written as an unqualified child of the request-namespace
 * root.
 */
using System;
using System.Xml.Serialization;

namespace RealPresenceDesktop.XMLAPI.request
{
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
	[System.SerializableAttribute()]
	public class TrialNotificationReq {
		
		private int daysField;

		/// <summary>
		/// Always written, including zero; no sign or range check is made.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int days {
			get {
				return this.daysField;
			}
			set {
				this.daysField = value;
			}
		}
	}
}
