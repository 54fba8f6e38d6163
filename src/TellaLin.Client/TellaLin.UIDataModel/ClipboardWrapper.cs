/*
 * Implements IDataObject as an in-memory clipboard payload holding a ClipboardCommand, a typed
 * element list, and text, CSV and HTML renderings. SetData picks the slot from the format name.
 * The command and list are stored as given. Text formats are written into a new MemoryStream, and
 * HTML is first wrapped in a clipboard HTML header by EnrichHTML. GetData and GetDataPresent use
 * the same five format names. The shorter overloads all pass through to the three-argument
 * methods, and autoConvert is ignored throughout.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using TellaLin.Enums.Core;

namespace TellaLin.UIDataModel.Clipboard
{
    [ComVisible(true)]
    [System.Serializable()]
    public class ClipboardWrapper<TElement> : IDataObject
    {
        /// <summary>
        /// Each SetData call for a text format replaces its stream, and the stream is left
        /// positioned at its end after writing.
        /// </summary>
        private MemoryStream textStream = null;
        private MemoryStream csvStream = null;
        private MemoryStream htmlStream = null;
        private List<TElement> elements = null;
        private ClipboardCommand clipboardCommand = ClipboardCommand.None;
        #region IDataObject Member
        public virtual object GetData(string format, bool autoConvert)
        {
            // The custom entries are keyed by type full names, matching what SetData(Type, object)
            // produces.
            if (format == typeof(ClipboardCommand).FullName)
            {
                return clipboardCommand;
            }
            else if (format == typeof(TElement).FullName)
            {
                return elements;
            }
            else if (format == DataFormats.CommaSeparatedValue)
            {
                return csvStream;
            }
            else if (format == DataFormats.Text)
            {
                return textStream;
            }
            else if (format == DataFormats.Html)
            {
                return htmlStream;
            }
            return null;
        }

        public virtual void SetData(string format, bool autoConvert, object data)
        {
            StreamWriter swriter = null;
            // ToString is called before any format check, so null data throws
            // NullReferenceException whatever the format.
            string text = data.ToString();
            if (format == typeof(ClipboardCommand).FullName)
            {
                // Unboxing throws InvalidCastException if data is not a ClipboardCommand.
                clipboardCommand = (ClipboardCommand)data;
            }
            if (format == typeof(TElement).FullName)
            {
                // The as cast gives null for anything that is not a List<TElement>, and
                // GetDataPresent then reports the list as absent.
                elements = data as List<TElement>;
            }
            if (format == DataFormats.CommaSeparatedValue)
            {
                csvStream = new MemoryStream();
                swriter = new StreamWriter(csvStream);
            }
            if (format == DataFormats.Text)
            {
                textStream = new MemoryStream();
                swriter = new StreamWriter(textStream);
            }
            if (format == DataFormats.Html)
            {
                htmlStream = new MemoryStream();
                swriter = new StreamWriter(htmlStream);
                text = this.EnrichHTML(text);
            }
            // The writer is flushed but not disposed, because disposing a StreamWriter closes the
            // MemoryStream that GetData hands out. StreamWriter writes UTF-8 by default, which
            // matches the byte offsets EnrichHTML computes.
            if (swriter != null)
            {
                swriter.Write(text);
                swriter.Flush();
            }
        }

        public virtual bool GetDataPresent(string format, bool autoConvert)
        {
            if (format == typeof(ClipboardCommand).FullName)
            {
                // The command counts as present even when it is still None.
                return true;
            }
            else if (format == typeof(TElement).FullName)
            {
                // An empty list counts as absent, the same as null.
                return elements != null && elements.Count > 0;
            }
            else if (format == DataFormats.CommaSeparatedValue)
            {
                return csvStream != null;
            }
            else if (format == DataFormats.Text)
            {
                return textStream != null;
            }
            else if (format == DataFormats.Html)
            {
                return htmlStream != null;
            }
            return false;
        }

        public virtual string[] GetFormats(bool autoConvert)
        {
            // All five formats are listed every time, including ones that have not been set.
            return new string[] { typeof(ClipboardCommand).FullName, typeof(TElement).FullName, DataFormats.CommaSeparatedValue, DataFormats.Text, DataFormats.Html };
        }

        /// <summary>
        /// Builds the clipboard HTML header. The template holding eight-digit placeholders has the
        /// same length as the finished string, because each empty field in bPattern later receives
        /// exactly eight characters. That makes offsets measured in plain valid for the result. The
        /// header is 97 characters long, so StartHTML is 97 and StartFragment is 97 + 14 = 111.
        /// </summary>
        private string EnrichHTML(string text)
        {
            string pattern = "Version:0.9\r\nStartHTML:00000000\r\nEndHTML:00000000\r\nStartFragment:00000000\r\nEndFragment:00000000\r\n"
                            + "<html><body>\r\n"
                            + "<!--StartFragment -->\r\n"
                            + text
                            + "<!--EndFragment-->\r\n"
                            + "</body>\r\n"
                            + "</html>";
            string plain = pattern;
            // An upper-cased copy is searched so the markers are found whatever case they are
            // written in.
            pattern = pattern.ToUpper();
            string bPattern = "Version:0.9\r\nStartHTML:\r\nEndHTML:\r\nStartFragment:\r\nEndFragment:\r\n"
                            + "<html><body>\r\n"
                            + "<!--StartFragment -->\r\n"
                            + text
                            + "<!--EndFragment-->\r\n"
                            + "</body>\r\n"
                            + "</html>";
            // The added 10 skips "StartHTML:" so the value goes right after the colon. The later
            // 8, 14 and 12 do the same for the other field names.
            int start = bPattern.IndexOf("StartHTML") + 10;
            int index = pattern.IndexOf("<HTML>");
            // The -8 alignment pads the number with trailing spaces to eight characters, for
            // example "97      ", which keeps every field the same width.
            bPattern = bPattern.Insert(start, String.Format("{0,-8:D}", Utf8Offset(plain, index)));
            start = bPattern.IndexOf("EndHTML") + 8;
            // EndHTML is the byte length of the whole string, which equals the finished length
            // because the header is ASCII and the same size.
            bPattern = bPattern.Insert(start, String.Format("{0,-8:D}", Encoding.UTF8.GetByteCount(plain)));
            start = bPattern.IndexOf("StartFragment") + 14;
            index = pattern.IndexOf("<!--STARTFRAG");
            bPattern = bPattern.Insert(start, String.Format("{0,-8:D}", Utf8Offset(plain, index)));
            start = bPattern.IndexOf("EndFragment") + 12;
            index = pattern.IndexOf("<!--ENDFRAG");
            bPattern = bPattern.Insert(start, String.Format("{0,-8:D}", Utf8Offset(plain, index)));
            return bPattern;
        }
        /// <summary>
        /// Turns a character index into a UTF-8 byte offset, because the header counts bytes. Each
        /// two-byte character such as "é" before the index adds one to the result.
        /// </summary>
        private static int Utf8Offset(string s, int charIndex)
        {
            return Encoding.UTF8.GetByteCount(s.Substring(0, charIndex));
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
            SetData(format, true, data);
        }
        public void SetData(Type format, object data)
        {
            SetData(format.FullName, true, data);
        }
        /// <summary>
        /// The format name is the runtime type's full name, so a ClipboardCommand argument sets the
        /// command slot.
        /// </summary>
        public void SetData(object data)
        {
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
        #endregion
    }
}
