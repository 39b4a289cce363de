/*
 * Terminal status change request combining a Call, a TerminalInfo, a TerminalStatus value and a
 * disconnect cause. The two object properties create empty instances on first read. The disconnect
 * cause travels as text through disconnectCauseString, while the enum property itself is hidden
 * from the serializer.
 */
using System;
using System.Xml.Serialization;
using RealPresenceDesktop.XMLAPI.schema;

namespace RealPresenceDesktop.XMLAPI.request
{
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dratavia.com/cmad/xml/request")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dratavia.com/cmad/xml/request", IsNullable=false)]
	[System.SerializableAttribute()]
	public class TerminalStatusChangedReq {
		
		private Call callField;

		private TerminalInfo terminalInfoField;

		private TerminalStatus terminalStatusField;

		private DisconnectCause disconnectCauseField;

		[System.Xml.Serialization.XmlElementAttribute("Call", Namespace="http://www.dratavia.com/cmad/xml/schema")]
		public Call Call {
			get {
                // Reading Call never yields null, so serializing always emits a Call element,
                // empty if nothing was set.
                if (this.callField == null)
                {
                    this.callField = new Call();
                }
				return this.callField;
			}
			set {
				this.callField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute("TerminalInfo", Namespace="http://www.dratavia.com/cmad/xml/schema")]
		public TerminalInfo TerminalInfo {
			get {
                // Same lazy creation as Call: an unset TerminalInfo is serialized as an empty
                // element.
                if (this.terminalInfoField == null)
                {
                    this.terminalInfoField = new TerminalInfo();
                }
				return this.terminalInfoField;
			}
			set {
				this.terminalInfoField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute("TerminalStatus", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public TerminalStatus terminalStatus {
			get {
				return this.terminalStatusField;
			}
			set {
				this.terminalStatusField = value;
			}
		}

        /// <summary>
        /// Kept out of the XML; disconnectCauseString reads and writes the same field.
        /// </summary>
        [XmlIgnore]
        public DisconnectCause disconnectCause
        {
            get
            {
                return this.disconnectCauseField;
            }
            set
            {
                this.disconnectCauseField = value;
            }
        }

        [XmlElementAttribute("DisconnectCause", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string disconnectCauseString
        {
            get
            {
                // Writes the enum member name, or a plain number if the field holds a value with
                // no named member.
                return this.disconnectCauseField.ToString();
            }
            set
            {
                // An empty value, or null set in code, becomes ABORTED; a missing element never
                // calls this setter and leaves the enum default.
                if (string.IsNullOrEmpty(value))
                {
                    this.disconnectCause = DisconnectCause.ABORTED;
                }
                else
                {
                    // Enum.Parse is case-sensitive here and throws ArgumentException for a name
                    // matching no member, which fails deserialization; a numeric string such as
                    // "2" is accepted.
                    this.disconnectCause = (DisconnectCause)Enum.Parse(typeof(DisconnectCause), value);
                }
            }
        }
	}
}
