/*
 * Response holding call statistics as MediaStatistics elements from the schema namespace.
 */
using System;
using System.Xml.Serialization;
using RealPresenceDesktop.XMLAPI.schema;

namespace RealPresenceDesktop.XMLAPI.response
{
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/response")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/response", IsNullable=false)]
	[System.SerializableAttribute()]
	public class GetCallStatisticsResp {
		
		private MediaStatistics[] mediaStatisticsField;

		/// <summary>
		/// Each entry is its own MediaStatistics element with no wrapper; with none present the
		/// array stays null, and a null array writes nothing.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("MediaStatistics", Namespace="http://www.dratavia.com/cmad/xml/schema")]
		public MediaStatistics[] MediaStatistics {
			get {
				return this.mediaStatisticsField;
			}
			set {
				this.mediaStatisticsField = value;
			}
		}
	}
}
