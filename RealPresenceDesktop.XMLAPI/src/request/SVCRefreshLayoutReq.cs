/*
 * Layout refresh request: XmlSerializer writes the layout mode, channel number and speaker ssrc as
 * unqualified elements, then one schema-namespace element for each video channel parameter.
 */
using System;
using System.Xml.Serialization;
using RealPresenceDesktop.XMLAPI.schema;

namespace RealPresenceDesktop.XMLAPI.request
{
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
	[System.SerializableAttribute()]
	public class SVCRefreshLayoutReq {
		
		private SvcLayoutModeType layoutModeField;

		private int chanNumField;

		private int speakerSSRCField;

		private SvcVideoChannelParam[] svcVideoChannelParamField;

		/// <summary>
		/// The element is named SvcLayoutModeType, not layoutMode, so any XML built or read
		/// elsewhere must use that name.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("SvcLayoutModeType", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public SvcLayoutModeType layoutMode {
			get {
				return this.layoutModeField;
			}
			set {
				this.layoutModeField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int chanNum {
			get {
				return this.chanNumField;
			}
			set {
				this.chanNumField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int speakerSSRC {
			get {
				return this.speakerSSRCField;
			}
			set {
				this.speakerSSRCField = value;
			}
		}

		/// <summary>
		/// Each array entry becomes its own SvcVideoChannelParam element with no wrapper; a null
		/// array writes none, and chanNum is not checked against the array length.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("SvcVideoChannelParam", Namespace="http://www.dratavia.com/cmad/xml/schema")]
		public SvcVideoChannelParam[] SvcVideoChannelParam {
			get {
				return this.svcVideoChannelParamField;
			}
			set {
				this.svcVideoChannelParamField = value;
			}
		}
	}
}
