using System.Windows.Documents;
using System.Xml;

namespace RealPresenceDesktop.Utilities
{
    /// <summary>
    /// Turns text with inline markup, as built by ErrorMessage (for example
    /// "&lt;Bold&gt;1.&lt;/Bold&gt; Check the network&lt;LineBreak/&gt;"), into WPF inlines.
    /// </summary>
    public class FormattedStringUtil
    {
        public static Inline Traverse(string value)
        {
            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            doc.LoadXml("<Span>" + value + "</Span>");
            return Traverse(doc.DocumentElement);
        }

        /// <summary>
        /// Text becomes a Run, LineBreak a line break, Bold bold text; any other element keeps only
        /// its content.
        /// </summary>
        private static Inline Traverse(XmlNode node)
        {
            if (node.NodeType == XmlNodeType.Text || node.NodeType == XmlNodeType.Whitespace || node.NodeType == XmlNodeType.SignificantWhitespace)
            {
                return new Run(node.Value);
            }
            if (node.Name == "LineBreak")
            {
                return new LineBreak();
            }

            Span span = (node.Name == "Bold") ? new Bold() : new Span();
            foreach (XmlNode child in node.ChildNodes)
            {
                span.Inlines.Add(Traverse(child));
            }
            return span;
        }
    }
}
