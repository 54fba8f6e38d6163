using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using TellaLin.ClientInterfaces.ImportService;
using TellaLin.Enums.Settings;
using TellaLin.Enums.Core;
using TellaLin.UIDataModel.Clipboard;

namespace TellaLin.Business.Client
{
	/// <summary>
	/// This class provides functionality to export objects to strings and to import these strings to objects.
	/// </summary>
	/// <typeparam name="TEnum">
	/// The header enumeration defining the different data columns.
	/// </typeparam>
	/// <typeparam name="TObject">
	/// The data object.
	/// </typeparam>
	public abstract class BaseExportImportService<TEnum, TObject>
		: ClientServiceBase
	{
		#region members

		/// <summary>
		/// Splits one semicolon- or tab-separated line into fields: an empty field between delimiters, an
		/// unquoted run, or a quoted text where a doubled quote stands for one quote. Each match
		/// still carries its trailing separator and quotes, which callers strip with the delimiters
		/// array.
		/// </summary>
		private readonly Regex csvImport =
			new Regex("((?<=^|[;\\t])(?<field>)(?=[;\\t]|$)|(?<field>[^\";\\t\\r\\n]+)|\"(?<field>([^\"]|\"\")*)\")([;\\t]|(?<rowbreak>\\r\\n|\\n|$))", RegexOptions.Compiled);

		/// <summary>
		/// Trimming these from both ends of a match removes the separator and enclosing quotes, but
		/// also any quote or semicolon that truly starts or ends the value.
		/// </summary>
		private readonly char[] delimiters = new char[] { ';', '"', '\t' };

		/// <summary>
		/// Strings which indicate the value "True" when parsing booleans.
		/// </summary>
		protected readonly string[] TrueStrings = { "YES", "JA", "TRUE", "X" };
		/// <summary>
		/// Strings which indicate the value "False" when parsing booleans.
		/// </summary>
		protected readonly string[] FalseStrings = { "NO", "NEIN", "FALSE", "-" };

		#endregion

		#region Methods

		#region abstracts

		/// <summary>
		/// Exports an object as a <see cref="List{T}">List</see> of strings. Each string represents a data colum.
		/// </summary>
		/// <param name="teColumns">
		/// An <see cref="IEnumerable{TEnum}">IEnumerable</see> with which data columns to export. The columns will
		/// be exported in the same order in which they are contained in the <see cref="IEnumerable{TEnum}">IEnumerable</see>.
		/// </param>
		/// <param name="te">
		/// The object to export.
		/// </param>
		/// <param name="viewingSystem">
		/// Specifies in which <see cref="ViewingSystem">ViewingSystem</see> the data should be exported.
		/// </param>
		/// <returns>
		/// An <see cref="List{T}">List</see> of strings corresponding to the columns passed in the <paramref name="teColumns"/>
		/// <see cref="IEnumerable{T}">IEnumerable</see>.
		/// </returns>
		public abstract List<string> ExportToLine(IEnumerable<TEnum> teColumns, TObject te, ViewingSystem viewingSystem);

		/// <summary>
		/// Parses an <see cref="IEnumerable{T}">IEnumerable</see> of values to an object
		/// of <see cref="TObject">TObject</see>.
		/// </summary>
		/// <param name="headerColumns">
		/// An <see cref="IEnumerable{TEnum}">IEnumerable</see> with which data columns to import. The columns will
		/// be expected in the same order in which they are contained in the
		/// <see cref="IEnumerable{TEnum}">IEnumerable</see>.
		/// </param>
		/// <param name="valueColumns"> An <see cref="IEnumerable{T}">IEnumerable</see> of values.</param>
		/// <returns></returns>
		public abstract TObject ImportFromLine(IEnumerable<TEnum> headerColumns, IEnumerable<string> valueColumns);

		#endregion

		/// <summary>
		/// Exports the header as a <see cref="List{T}">List</see> of strings. Each string represents a data colum.
		/// </summary>
		/// <param name="teColumns">
		/// An <see cref="IEnumerable{TEnum}">IEnumerable</see> with which data columns to export. The columns will
		/// be exported in the same order in which they are contained in the <see cref="IEnumerable{TEnum}">IEnumerable</see>.
		/// </param>
		/// <returns>
		/// An <see cref="List{T}">List</see> of strings corresponding to the columns passed in the <paramref name="teColumns"/>
		/// <see cref="IEnumerable{T}">IEnumerable</see>.
		/// </returns>
		protected List<string> ExportHeaderToLine(IEnumerable<TEnum> teColumns)
		{
			var strings = new List<string>();

			foreach (var column in teColumns)
			{
				strings.Add(GetHeaderValue(column));
			}

			return strings;
		}

		/// <summary>
		/// Exports the header as a string. Each column is separated with a whitespace, or a semicolon if
		/// <paramref name="asCSV">asCSV</paramref> equals <see langword="true"/>.
		/// </summary>
		/// <param name="teColumns">
		/// An <see cref="IEnumerable{TEnum}">IEnumerable</see> with which data columns to export. The columns will
		/// be exported in the same order in which they are contained in the <see cref="IEnumerable{TEnum}">IEnumerable</see>.
		/// </param>
		/// <param name="asCSV">
		/// See whether the return value should be encoded as csv (comma separated values) or use whitespace as
		/// delimiter instead.
		/// </param>
		/// <returns>
		/// A <see cref="List{T}">List</see> of strings corresponding to the columns passed in the <paramref name="teColumns"/>
		/// <see cref="IEnumerable{T}">IEnumerable</see>, seperated by whitespaces.
		/// </returns>
		protected string ExportHeaderToText(IEnumerable<TEnum> teColumns, bool asCSV)
		{
			var strings = ExportHeaderToLine(teColumns);
			var sb = new StringBuilder();

			var first = true;

			foreach (var column in strings)
			{
				if (!first)
				{
					sb.Append(asCSV ? ";" : "\t");
				}

				sb.Append(column);

				first = false;
			}

			return sb.ToString();
		}

		/// <summary>
		/// Exports the header as a string encoded in HTML-Format.
		/// </summary>
		/// <param name="teColumns">
		/// An <see cref="IEnumerable{TEnum}">IEnumerable</see> with which data columns to export. The columns will
		/// be exported in the same order in which they are contained in the <see cref="IEnumerable{TEnum}">IEnumerable</see>.
		/// </param>
		/// <returns>
		/// An <see cref="List{T}">List</see> of strings corresponding to the columns passed in the <paramref name="teColumns"/>
		/// <see cref="IEnumerable{T}">IEnumerable</see> formatted in HTML.
		/// </returns>
		protected string ExportHeaderToHtml(IEnumerable<TEnum> teColumns)
		{
			var strings = ExportHeaderToLine(teColumns);
			var sb = new StringBuilder();

			sb.Append("<tr>");

			foreach (var column in strings)
			{
				sb.Append("<th>");
				sb.Append(column);
				sb.Append("</th>");
			}

			sb.Append("</tr>");

			return sb.ToString();
		}

		/// <summary>
		/// Exports an object as a string. Each column is separated with a whitespace, or a semicolon if
		/// <paramref name="asCSV">asCSV</paramref> equals <see langword="true"/>.
		/// </summary>
		/// <param name="teColumns">
		/// An <see cref="IEnumerable{TEnum}">IEnumerable</see> with which data columns to export. The columns will
		/// be exported in the same order in which they are contained in the <see cref="IEnumerable{TEnum}">IEnumerable</see>.
		/// </param>
		/// <param name="te">
		/// The object to export.
		/// </param>
		/// <param name="viewingSystem">
		/// Specifies in which <see cref="ViewingSystem">ViewingSystem</see> the data should be exported.
		/// </param>
		/// <param name="asCSV">
		/// See whether the return value should be encoded as csv (comma separated values) or use whitespace as
		/// delimiter instead.
		/// </param>
		/// <returns>
		/// An <see cref="List{T}">List</see> of strings corresponding to the columns passed in the <paramref name="teColumns"/>
		/// <see cref="IEnumerable{T}">IEnumerable</see>, seperated by whitespaces or csv depending on the value of
		/// <paramref name="asCSV">asCSV</paramref>.
		/// </returns>
		protected string ExportToText(IEnumerable<TEnum> teColumns, TObject te, ViewingSystem viewingSystem, bool asCSV)
		{
			var strings = ExportToLine(teColumns, te, viewingSystem);
			var sb = new StringBuilder();

			for (var index = 0; index < strings.Count; index++)
			{
				if (index > 0)
				{
					sb.Append(asCSV ? ";" : "\t");
				}

				// Carriage returns and line feeds become spaces so a value cannot break the row; null becomes an
				// empty cell so column positions stay aligned.
				var value = strings[index] != null ? strings[index].Replace('\r', ' ').Replace('\n', ' ') : string.Empty;

				if (asCSV)
				{
					// Every CSV value is quoted, but inner quotes are not doubled, so a value
					// holding a quote is not read back as it was written.
					sb.Append("\"");
					sb.Append(value);
					sb.Append("\"");
				}
				else
				{
					sb.Append(value);
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Exports an object as a string encoded in HTML-Format.
		/// </summary>
		/// <param name="teColumns">
		/// An <see cref="IEnumerable{TEnum}">IEnumerable</see> with which data columns to export. The columns will
		/// be exported in the same order in which they are contained in the <see cref="IEnumerable{TEnum}">IEnumerable</see>.
		/// </param>
		/// <param name="te">
		/// The object to export.
		/// </param>
		/// <param name="viewingSystem">
		/// Specifies in which <see cref="ViewingSystem">ViewingSystem</see> the data should be exported.
		/// </param>
		/// <returns>
		/// An <see cref="List{T}">List</see> of strings corresponding to the columns passed in the <paramref name="teColumns"/>
		/// <see cref="IEnumerable{T}">IEnumerable</see> formatted in HTML.
		/// </returns>
		protected string ExportToHtml(IEnumerable<TEnum> teColumns, TObject te, ViewingSystem viewingSystem)
		{
			var strings = ExportToLine(teColumns, te, viewingSystem);
			var sb = new StringBuilder();

			sb.Append("<tr>");

			foreach (var column in strings)
			{
				// Null becomes a non-breaking space so the HTML cell keeps its height; values are
				// not HTML-escaped.
				var value = column != null ? column.Replace("\r", "<br>") : "&nbsp;";

				sb.Append("<td>");
				sb.Append(value);
				sb.Append("</td>");
			}

			sb.Append("</tr>");

			return sb.ToString();
		}

		/// <summary>
		/// Creates a <see cref="DataObject">DataObject</see> suited for exporting to the
		/// <see cref="Clipboard">Windows-Clipboard</see>.
		/// </summary>
		/// <remarks>
		/// Inherited classes should call this implementation of the method first and then add
		/// additional format information via <see cref="ClipboardWrapper{TObject}.SetData(string,object)">SetData()</see>
		/// as required.
		/// </remarks>
		/// <param name="teColumns">
		/// An <see cref="IEnumerable{TEnum}">IEnumerable</see> with which data columns to export. The columns will
		/// be exported in the same order in which they are contained in the <see cref="IEnumerable{TEnum}">IEnumerable</see>.
		/// </param>
		/// <param name="lte">
		/// An <see cref="IEnumerable{T}">IEnumerable&lt;TObject&gt;</see>. The objects of this enumeration will be exported
		/// to the clipboard.
		/// </param>
		/// <param name="viewingSystem">
		/// Specifies in which <see cref="ViewingSystem">ViewingSystem</see> the data should be exported.
		/// </param>
		/// <param name="command">
		/// This command indicates what action has been used to export the clipboard.
		/// </param>
		/// <returns>
		/// A <see cref="DataObject"/> containing the coverting of <paramref name="lte"/> to
		/// <see cref="DataFormats.Text">plain text</see>,
		/// <see cref="DataFormats.CommaSeparatedValue">comma seperated values (csv)</see> and
		/// <see cref="DataFormats.Html">html text</see>. Additional format information may be
		/// added by inherited classes.
		/// </returns>
		public virtual IDataObject CreateClipboardData(IEnumerable<TEnum> teColumns, IEnumerable<TObject> lte, ViewingSystem viewingSystem, ClipboardCommand command)
		{
			var data = new ClipboardWrapper<TObject>();

			// The command and the typed object list are stored next to the text formats, so a
			// paste within the application can use the objects instead of parsing text.
			data.SetData(typeof (ClipboardCommand), command);
			// ToList takes a snapshot before the loop below enumerates lte a second time.
			data.SetData(typeof (TObject), lte.ToList());

			var sbcsv = new StringBuilder();
			var sbtxt = new StringBuilder();
			var sbhtml = new StringBuilder();

			sbhtml.Append("<TABLE>");

			sbcsv.AppendLine(ExportHeaderToText(teColumns, true));
			sbtxt.AppendLine(ExportHeaderToText(teColumns, false));
			sbhtml.AppendLine(ExportHeaderToHtml(teColumns));

			foreach (var te in lte)
			{
				sbcsv.AppendLine(ExportToText(teColumns, te, viewingSystem, true));
				sbtxt.AppendLine(ExportToText(teColumns, te, viewingSystem, false));
				// HTML always uses ViewingSystem.Decimal regardless of the requested
				// viewingSystem, so HTML cells can differ from text and CSV ones.
				sbhtml.AppendLine(ExportToHtml(teColumns, te, ViewingSystem.Decimal));
			}

			sbhtml.Append("</TABLE>");

			data.SetData(DataFormats.Text, sbtxt.ToString());
			data.SetData(DataFormats.CommaSeparatedValue, sbcsv.ToString());
			data.SetData(DataFormats.Html, sbhtml.ToString());

			return data;
		}

		/// <summary>
		/// Gets the header value by hardcoded convention.
		/// </summary>
		/// <param name="columnEnum">The column enum to retrieve the header value for.</param>
		/// <returns>The header value as registered in the resource file.</returns>
		protected virtual string GetHeaderValue(TEnum columnEnum)
		{
			// The resource key is "Header" plus the enum name, e.g. "HeaderTransponderId" for
			// TransponderColumn.TransponderId.
			return Reader.GetRegisteredString(this, "Header" + columnEnum);
		}

		/// <summary>
		/// Parse a string as a header. The resulting enumeration is the list of columns availlable
		/// for import.
		/// </summary>
		/// <param name="header">
		/// The header string containing the columns to import as a whitespace separated or csv string.
		/// </param>
		/// <returns>An IEnumerable of TEnums as parsed by the header string.</returns>
		/// <exception cref="TellaLin.ClientInterfaces.ImportService.HeaderNotValidException">
		/// Thrown if a column as found in the header is not recognized.
		/// </exception>
		protected internal virtual IEnumerable<TEnum> ParseHeader(string header)
		{
			var headerColumns = new Dictionary<string, TEnum>();

			foreach (TEnum enumValue in Enum.GetValues(typeof(TEnum)))
			{
				var headerValue = GetHeaderValue(enumValue);

				// "???" marks a header with no registered text; such columns cannot be imported.
				// Two columns with the same upper-cased text make Add throw.
				if (!headerValue.Equals("???"))
				{
					headerColumns.Add(headerValue.ToUpperInvariant(), enumValue);
				}
			}

			var result = new List<TEnum>();

			var found = csvImport.Matches(header);

			for (var index = 0; index < found.Count; index++)
			{
				var col = found[index].Value;
				var found2 = col.Trim(delimiters);

				TEnum value;

				// Matching ignores case through upper-casing, so "transponder" and "TRANSPONDER"
				// find the same column.
				if (headerColumns.TryGetValue(found2.ToUpperInvariant(), out value))
				{
					result.Add(value);
				}
				else
				{
					// One unknown header cell rejects the whole import rather than skipping that
					// column.
					throw new HeaderNotValidException(found2);
				}
			}

			return result;
		}

		/// <summary>
		/// Parses an IEnumerable of strings as imported from either clipboard or file
		/// to an IEnumerable of TObject. The first string must contain the header definition.
		/// </summary>
		/// <param name="lines">The strings to import as TObject.</param>
		/// <returns>An IEnumerable of TObject containing all imported objects.</returns>
		/// <exception cref="NoImportDataFoundException">
		/// Thrown if there are no strings contained in
		/// <paramref name="lines">lines</paramref>.
		/// </exception>
		/// <exception cref="ArgumentNullException">
		/// Thrown if lines are null.
		/// </exception>
		public virtual List<TObject> ImportData(IEnumerable<string> lines)
		{
			if (lines == null)
			{
				throw new ArgumentNullException("lines");
			}

			// At least a header and one data line are required; Count enumerates lines once here
			// before First and Skip enumerate it again.
			if (lines.Count() <= 1)
			{
				throw new NoImportDataFoundException();
			}

			var headerColumns = ParseHeader(lines.First());

			// Rows are parsed in order and matched to header columns by position; ImportFromLine
			// decides what to do with extra or missing fields.
			return new List<TObject>(lines
				.Skip(1)
				.Select(line => csvImport.Matches(line))
				.Select((found) => ImportFromLine(headerColumns, found.Cast<Match>().Select((m) => m.Value.Trim(delimiters)).ToList<string>())));
		}

		/// <summary>
		/// Matches a string to one of the registered string values of a certain enumeration. If there is
		/// a match, the method will return <see langword="true"/> and the enumeration value will be written
		/// to the out parameter. If there is no match, the method will return <see langword="false"/>.
		/// </summary>
		/// <typeparam name="TEnumType">The enumeration type to match the string value for.</typeparam>
		/// <param name="value">The string to match.</param>
		/// <param name="enumResult">The out parameter to have the resulting match.</param>
		/// <returns>
		/// <see langword="true"/> if the string was a match, <see langword="false"/> off.
		/// </returns>
		protected internal virtual bool MatchEnum<TEnumType>(string value, out TEnumType enumResult)
		{
			foreach (object enumValue in Enum.GetValues(typeof(TEnumType)))
			{
				var stringValue = Reader.GetRegisteredString(this, (Enum)enumValue);

				// Comparison uses the current culture and ignores case, so localized words match
				// however they are capitalized.
				if (value.Equals(stringValue, StringComparison.CurrentCultureIgnoreCase))
				{
					enumResult = (TEnumType)enumValue;
					return true;
				}
			}

			// On no match the out value is the default of TEnumType, usually its zero member, so
			// callers must check the return value.
			enumResult = default(TEnumType);
			return false;
		}

		#endregion
	}
}
