/*
 * Response wrapping a single ProvisionMsg element from the schema namespace.
 */
using System;
using System.Xml.Serialization;
using RealPresenceDesktop.XMLAPI.schema;

namespace RealPresenceDesktop.XMLAPI.response
{
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/response")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/response", IsNullable=false)]
	[System.SerializableAttribute()]
	public class DoProvisioningResp {
		
		private ProvisionMsg provisionMsgField;

		[System.Xml.Serialization.XmlElementAttribute("ProvisionMsg", Namespace="http://www.dratavia.com/cmad/xml/schema")]
		public ProvisionMsg ProvisionMsg {
			get {
                // Reading ProvisionMsg never yields null: an empty instance is created on first
                // access, so serializing an unset response still writes an empty ProvisionMsg
                // element.
                if (this.provisionMsgField == null) {
					this.provisionMsgField = new ProvisionMsg();
                }
				return this.provisionMsgField;
			}
			set {
				this.provisionMsgField = value;
			}
		}
	}
}
