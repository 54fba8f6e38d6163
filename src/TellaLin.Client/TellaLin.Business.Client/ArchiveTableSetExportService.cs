/*
 * Turns one archived time entry into export cells, one string per requested column and in the
 * requested order. The base class joins these cells into text, CSV and HTML rows. InitBinding
 * registers the class as the single instance behind its interface, and reading entries back from
 * text is refused.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using PrilaVia.Utils.IoC;
using TellaLin.Business.Client.Resources;
using TellaLin.ClientInterfaces.ExportService;
using TellaLin.Datafox.DataAccessLayer.Database;
using TellaLin.Datafox.Entities;
using TellaLin.Enums.Settings;
using TpDatafoxComponents.Enums;

namespace TellaLin.Business.Client
{
	public class ArchiveTableSetExportService :
		BaseExportImportService<ArchiveTableSetColumns, ArchiveTableSetDto>, IArchiveTableSetExportService
	{
		#region Init Service

		/// <summary>
		/// Set after the first binding so later InitBinding calls do not register the interface
		/// again.
		/// </summary>
		private static bool isInitialized;

		public static void InitBinding()
		{
			if (isInitialized)
			{
				return;
			}

			IoC.Kernel.Bind<IArchiveTableSetExportService>()
				.To(typeof (ArchiveTableSetExportService)).InSingletonScope();

			isInitialized = true;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Each column adds exactly one entry, so cells line up with the header built from the same
		/// columns. A null field is added as null, which the base text export writes as an empty
		/// cell.
		/// </summary>
		public override List<string> ExportToLine(IEnumerable<ArchiveTableSetColumns> archiveColumns,
			ArchiveTableSetDto archive, ViewingSystem viewingSystem)
		{
			if (archiveColumns == null)
			{
				throw new ArgumentNullException("archiveColumns");
			}

			if (archive == null)
			{
				throw new ArgumentNullException("archive");
			}

			var restult = new List<string>();

			foreach (var col in archiveColumns)
			{
				switch (col)
				{
					case ArchiveTableSetColumns.Usage:

						// Only check-in, check-out and entrance have localized texts; every other
						// usage is shown as "--".
						switch (archive.Usage)
						{
							case TimeEntryUsage.ChkIn:
								restult.Add(ArchiveTableSetResource.CheckIn);
								break;
							case TimeEntryUsage.ChkOut:
								restult.Add(ArchiveTableSetResource.CheckOut);
								break;
							case TimeEntryUsage.Entrance:
								restult.Add(ArchiveTableSetResource.Entrance);
								break;
							default:
								restult.Add("--");
								break;
						}

						break;
					case ArchiveTableSetColumns.TransponderNo:
						restult.Add(archive.TransponderId);
						break;
					case ArchiveTableSetColumns.Logged:
						// Dates follow the current UI culture, so the same entry exports
						// differently under another language.
						restult.Add(archive.LoggedTime.ToString(Thread.CurrentThread.CurrentUICulture));
						break;
					case ArchiveTableSetColumns.AccessTerminal:
						restult.Add(archive.SaveAsName);
						break;
					case ArchiveTableSetColumns.Processed:
						// An entry not yet processed gets an empty cell instead of a date.
						restult.Add(archive.Processed.HasValue 
							? archive.Processed.Value.ToString(Thread.CurrentThread.CurrentUICulture) 
							: string.Empty);
						break;
					case ArchiveTableSetColumns.Account:
						restult.Add(archive.BookedTo);
						break;
					case ArchiveTableSetColumns.Information:
						restult.Add(archive.Error);
						break;
					case ArchiveTableSetColumns.SerialNo:
						restult.Add(archive.SerialNr);
						break;
					case ArchiveTableSetColumns.Device:
						restult.Add(archive.Device);
						break;
					// A column without a case here throws, so a new column value also needs a
					// case.
					default:
						throw new ArgumentOutOfRangeException();
				}
			}

			return restult;
		}

		/// <summary>
		/// The base ImportData calls this for each data line, so importing archive rows fails on
		/// the first one.
		/// </summary>
		public override ArchiveTableSetDto ImportFromLine(IEnumerable<ArchiveTableSetColumns> headerColumns,
			IEnumerable<string> values)
		{
			throw new NotSupportedException();
		}

		#endregion
	}
}
