/*
 * Turns a list of objects into clipboard data in three text formats, together with the raw
 * objects. A subclass supplies ExportToLine, which yields the cell strings for one object. The
 * base class builds a header row from registered strings keyed by column, then one row per object,
 * as tab-separated text, semicolon-separated CSV and an HTML table. CreateClipboardData drives
 * this and packs the three results, the command and the source list into a ClipboardWrapper.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using TellaLin.Dao.Core;
using TellaLin.Enums.Core;
using TellaLin.Dao.Settings;
using TellaLin.Dao.TimeEntries;
using TellaLin.UIDataModel;
using TellaLin.UIDataModel.Clipboard;

namespace TellaLin.Business.Client
{
	public abstract class BaseExportService<TEnum, TObject> : ClientServiceBase
	{
        /// <summary>
        /// Each entry is one cell, and the list should follow teColumns order so rows line up with
        /// the header built from the same list; null entries are handled by both renderers.
        /// </summary>
        public abstract List<string> ExportToLine(List<TEnum> teColumns, TObject te, ViewingSystem viewingSystem);

		protected List<string> ExportHeaderToLine(IList<TEnum> teColumns)
		{
			List<string> headerlines = new List<string>();
			foreach (TEnum column in teColumns)
				headerlines.Add(Reader.GetRegisteredString(this, "Header" + column.ToString()));

			return headerlines;
		}

		protected string ExportHeaderToText(List<TEnum> teColumns, bool asCSV)
		{
			List<string> headerlines = ExportHeaderToLine(teColumns);
			StringBuilder sb = new StringBuilder();

			bool first = true;

			foreach (string column in headerlines)
			{
				// The separator goes before every cell but the first, so headers A, B and C give
				// A;B;C with no trailing separator; header cells are not quoted.
				if(!first)
					sb.Append(asCSV ? ";" : "\t");
				
				sb.Append(column);
                first = false;
			}

			return sb.ToString();
		}


		protected string ExportHeaderToHtml(List<TEnum> teColumns)
		{
			List<string> headerlines = ExportHeaderToLine(teColumns);
			StringBuilder sb = new StringBuilder();

			sb.Append("<tr>");

			foreach (string column in headerlines)
			{
				sb.Append("<th>");
				sb.Append(column);
				sb.Append("</th>");
			}

			sb.Append("</tr>");

			return sb.ToString();
		}


        protected string ExportToText(List<TEnum> teColumns, TObject te, ViewingSystem viewingSystem, bool asCSV)
		{
            List<string> texts = ExportToLine(teColumns, te, viewingSystem);
			StringBuilder sb = new StringBuilder();

            for (int i = 0; i < texts.Count; i++)
			{
				if (i > 0)
					sb.Append(asCSV ? ";" : "\t");

                // Line breaks become spaces so an entry stays on one line; values are quoted
                // but inner quotes are not doubled.
                string text = texts[i] != null ? texts[i].Replace("\r\n", " ").Replace('\r', ' ').Replace('\n', ' ') : string.Empty;

                // In CSV each cell is quoted, so values a, null and b give "a";"";"b".
                if (asCSV)
                {
                    sb.Append("\"");
                    sb.Append(text);
                    sb.Append("\"");
                }
                else
                    sb.Append(text);
			}

			return sb.ToString();
		}


        protected string ExportToHtml(List<TEnum> teColumns, TObject te, ViewingSystem viewingSystem)
		{
            List<string> texts = ExportToLine(teColumns, te, viewingSystem);
			StringBuilder sb = new StringBuilder();

			sb.Append("<tr>");

			foreach (string text in texts)
			{
                string htmlText;

                // Only carriage returns become breaks, so "x\r\ny" yields x<br>, a newline and y;
                // null cells get a non-breaking space so the cell still renders.
                if (text != null)
                    htmlText = text.Replace("\r", "<br>");
                else
                    htmlText = "&nbsp;";

				sb.Append("<td>");
				sb.Append(htmlText);
				sb.Append("</td>");
			}

			sb.Append("</tr>");

			return sb.ToString();
		}


		/// <summary>
		/// Fills text (tab-separated), CSV (semicolon-separated) and HTML, each with a header row,
		/// plus the command and the source objects. An empty list gives only the headers.
		/// </summary>
		public virtual IDataObject CreateClipboardData(List<TEnum> teColumns, List<TObject> lte, ViewingSystem viewingSystem, ClipboardCommand command)
		{
			ClipboardWrapper<TObject> data = new ClipboardWrapper<TObject>();
			// The command and the list are stored under their types, so a paste target can read
			// them back by type instead of parsing text.
			data.SetData(typeof (ClipboardCommand), command);
			data.SetData(typeof (TObject), lte);
			 
			StringBuilder csb = new StringBuilder();
			StringBuilder tsb = new StringBuilder();
			StringBuilder htmlb = new StringBuilder();

			// Rows are added with AppendLine, so each one ends with a line break; the opening
			// table tag is not followed by one.
			htmlb.Append("<TABLE>");
			csb.AppendLine(ExportHeaderToText(teColumns, true));
			tsb.AppendLine(ExportHeaderToText(teColumns, false));
			htmlb.AppendLine(ExportHeaderToHtml(teColumns));

			foreach (TObject te in lte)
			{
				csb.AppendLine(ExportToText(teColumns, te, viewingSystem, true));
				tsb.AppendLine(ExportToText(teColumns, te, viewingSystem, false));
				htmlb.AppendLine(ExportToHtml(teColumns, te, viewingSystem));
			}

			htmlb.Append("</TABLE>");

			data.SetData(DataFormats.Text, tsb.ToString());
			data.SetData(DataFormats.CommaSeparatedValue, csb.ToString());
			data.SetData(DataFormats.Html, htmlb.ToString());

			return data;
		}
	}
}
