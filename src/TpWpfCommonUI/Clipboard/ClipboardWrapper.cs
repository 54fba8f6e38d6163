/*
 * Keeps clipboard payloads for one element type in memory and hands them back by format name. One
 * copy can offer the same selection as a typed list, a command value, CSV, plain text and HTML.
 * SetData stores each format: the three text formats go into fresh UTF-8 memory streams, and HTML
 * is first wrapped by EnrichHTML in the Windows clipboard HTML header. GetData and GetDataPresent
 * answer from those fields. The shorter overloads forward to the full ones with autoConvert set to
 * true, which the full ones never read.
 */
namespace TellaLin.Wpf.Common.UI.Clipboard
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows;

    using TellaLin.Enums.Core;

    /// <summary>
    /// Implements the WPF IDataObject itself, so formats are matched by exact string comparison and
    /// nothing is converted from one format to another.
    /// </summary>
    [ComVisible(true)]
    [Serializable]
    public class ClipboardWrapper<TElement> : IDataObject
    {
        /// <summary>
        /// Each stream stays null until SetData receives its format, and GetDataPresent reports
        /// exactly that; a later SetData for the same format replaces the stream with a new one.
        /// </summary>
        private MemoryStream textStream;
        private MemoryStream csvStream;
        private MemoryStream htmlStream;
        /// <summary>
        /// Stored under the full name of TElement, although the value itself must be a List of
        /// TElement.
        /// </summary>
        private List<TElement> elements;
        private ClipboardCommand clipboardCommand;

        /// <summary>
        /// An unknown format name gives null; a stream is returned positioned after the text
        /// written into it.
        /// </summary>
        public virtual object GetData(string format, bool autoConvert)
        {
            if (format == typeof(ClipboardCommand).FullName)
            {
                return clipboardCommand;
            }

            if (format == typeof(TElement).FullName)
            {
                return elements;
            }

            if (format == DataFormats.CommaSeparatedValue)
            {
                return csvStream;
            }

            if (format == DataFormats.Text)
            {
                return textStream;
            }

            if (format == DataFormats.Html)
            {
                return htmlStream;
            }
            return null;
        }

        public virtual void SetData(string format, object data, bool autoConvert)
        {
            StreamWriter writer = null;
            string as_string = data.ToString();
            if (format == typeof(ClipboardCommand).FullName)
            {
                // A value that is not a ClipboardCommand throws InvalidCastException here, whereas
                // the list branch below stores null for a value of the wrong type.
                clipboardCommand = (ClipboardCommand)data;
            }

            if (format == typeof(TElement).FullName)
            {
                elements = data as List<TElement>;
            }

            if (format == DataFormats.CommaSeparatedValue)
            {
                csvStream = new MemoryStream();
                writer = new StreamWriter(csvStream);
            }

            if (format == DataFormats.Text)
            {
                textStream = new MemoryStream();
                writer = new StreamWriter(textStream);
            }

            if (format == DataFormats.Html)
            {
                htmlStream = new MemoryStream();
                writer = new StreamWriter(htmlStream);
                as_string = EnrichHTML(as_string);
            }

            if (writer != null)
            {
                writer.Write(as_string);
                // The writer is flushed but not disposed, because disposing it would also close
                // the stream that GetData hands out.
                writer.Flush();
            }
        }

        public virtual bool GetDataPresent(string format, bool autoConvert)
        {
            // The command format counts as present even before a command was set, while the
            // element list counts only when it holds at least one item.
            if (format == typeof(ClipboardCommand).FullName)
            {
                return true;
            }

            if (format == typeof(TElement).FullName)
            {
                return (elements != null && elements.Count > 0);
            }

            if (format == DataFormats.CommaSeparatedValue)
            {
                return (csvStream != null);
            }

            if (format == DataFormats.Text)
            {
                return (textStream != null);
            }

            return format == DataFormats.Html && (htmlStream != null);
        }

        public virtual string[] GetFormats(bool autoConvert)
        {
            // Lists all five formats whether or not their data has been set.
            return new[]
                       {
                           typeof(ClipboardCommand).FullName, typeof(TElement).FullName,
                           DataFormats.CommaSeparatedValue, DataFormats.Text, DataFormats.Html
                       };
        }

        /// <summary>
        /// Builds the header twice: template carries eight-zero placeholders so its character
        /// positions match the finished text, and clip has empty slots that receive the numbers.
        /// With the fixed header lines the html tag starts at offset 97 and the StartFragment
        /// comment at 111; for the nine-byte fragment &lt;b&gt;Hi&lt;/b&gt;, EndFragment is 111 +
        /// 23 + 9 = 143 and EndHTML is 143 + 20 + 9 + 7 = 179.
        /// </summary>
        private string EnrichHTML(string text)
        {
            string template =
                "Version:0.9\r\n" +
                "StartHTML:00000000\r\n" +
                "EndHTML:00000000\r\n" +
                "StartFragment:00000000\r\n" +
                "EndFragment:00000000\r\n" +
                "<html><body>\r\n" +
                "<!--StartFragment -->\r\n" +
                text +
                "<!--EndFragment-->\r\n" +
                "</body>\r\n" +
                "</html>";
            // Upper-casing only normalizes the marker search and does not change the length.
            // Offsets are UTF-8 byte counts of the unchanged text, as the stream holds UTF-8.
            string plain = template;
            template = template.ToUpper();
            string clip = "Version:0.9\r\n" +
            "StartHTML:\r\n" +
            "EndHTML:\r\n" +
            "StartFragment:\r\n" +
            "EndFragment:\r\n" +
            "<html><body>\r\n" +
            "<!--StartFragment -->\r\n" +
            text +
            "<!--EndFragment-->\r\n" +
            "</body>\r\n" +
            "</html>";

            // The added constant skips the label and its colon, so the number lands right after
            // the colon; StartHTML: is ten characters.
            var pos = clip.IndexOf("StartHTML") + 10;
            var pos2 = template.IndexOf("<HTML>");
            // The format {0,-8:D} left-aligns each number in eight characters, as wide as the
            // zeros in template, so 97 becomes 97 followed by six spaces and later offsets stay
            // valid.
            var clip1 = clip.Insert(pos, string.Format("{0,-8:D}", Utf8Offset(plain, pos2)));

            pos = clip1.IndexOf("EndHTML") + 8;
            var clip2 = clip1.Insert(pos, string.Format("{0,-8:D}", Encoding.UTF8.GetByteCount(plain)));

            pos = clip2.IndexOf("StartFragment") + 14;
            pos2 = template.IndexOf("<!--STARTFRAG");
            var clip3 = clip2.Insert(pos, string.Format("{0,-8:D}", Utf8Offset(plain, pos2)));

            pos = clip3.IndexOf("EndFragment") + 12;
            pos2 = template.IndexOf("<!--ENDFRAG");
            return clip3.Insert(pos, string.Format("{0,-8:D}", Utf8Offset(plain, pos2)));
        }

        private static int Utf8Offset(string text, int charIndex)
        {
            // Counts UTF-8 bytes rather than characters, so each non-ASCII character before
            // charIndex, such as an umlaut taking two bytes, pushes the offset past the character
            // count.
            return Encoding.UTF8.GetByteCount(text.Substring(0, charIndex));
        }

        public object GetData(string format)
        {
            return GetData(format, true);
        }

        public object GetData(Type format)
        {
            return GetData(format.ToString(), true);
        }

        public void SetData(string format, object data)
        {
            SetData(format, data, true);
        }

        public void SetData(Type format, object data)
        {
            SetData(format.FullName, data, true);
        }

        public void SetData(object data)
        {
            // The format is the runtime type's full name, so a ClipboardCommand is stored, and any
            // other object only if its type name equals one of the other format strings.
            SetData(data.GetType().FullName, data);
        }

        public bool GetDataPresent(string format)
        {
            return GetDataPresent(format, true);
        }

        public bool GetDataPresent(Type format)
        {
            return GetDataPresent(format.FullName);
        }

        public string[] GetFormats()
        {
            return GetFormats(true);
        }
    }
}
