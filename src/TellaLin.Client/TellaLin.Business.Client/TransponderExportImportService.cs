/*
 * Converts transponder assignments to and from per-column strings for logon name, user name and
 * transponder id. Export reads the names through the attached user profile. Import fills a new
 * transponder by pairing each value with the header column at the same position. InitBinding
 * registers the class once as the single instance behind its interface.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils.IoC;
using TellaLin.ClientInterfaces.ExportService;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Datafox.Client.Entities;
using TellaLin.Datafox.Entities;
using TellaLin.UIDataModel.Grids;

namespace TellaLin.Business.Client
{
	public class TransponderExportImportService
		: BaseExportImportService<TransponderColumn, TransponderDto>, ITransponderExportImportService
	{
		#region Init Service

		/// <summary>
		/// Set after the first binding so later InitBinding calls skip registration.
		/// </summary>
		private static bool isInitialized;

		public static void InitBinding()
		{
			if (isInitialized)
			{
				return;
			}

			IoC.Kernel.Bind<ITransponderExportImportService>()
				.To(typeof (TransponderExportImportService)).InSingletonScope();

			isInitialized = true;
		}

		#endregion

		#region Methods

		public override List<string> ExportToLine(IEnumerable<TransponderColumn> transponderColumns, TransponderDto transponder,
			Enums.Settings.ViewingSystem viewingSystem)
		{
			if (transponderColumns == null)
			{
				throw new ArgumentNullException("transponderColumns");
			}

			if (transponder == null)
			{
				throw new ArgumentNullException("transponder");
			}

			var result = new List<string>();

			foreach (var col in transponderColumns)
			{
				switch (col)
				{
					case TransponderColumn.LogonName:
						// Both name columns read through User, so a transponder without a user
						// profile throws a NullReferenceException for them.
						result.Add(transponder.User.LogonName);
						break;
					case TransponderColumn.UserName:
						result.Add(transponder.User.UserName);
						break;
					case TransponderColumn.TransponderId:
						result.Add(transponder.TransponderId);
						break;
					default:
						// A column without a case here throws, so a new column value also needs a
						// case.
						throw new ArgumentOutOfRangeException();
				}
			}

			return result;
		}

		public override TransponderDto ImportFromLine(IEnumerable<TransponderColumn> headerColumns, IEnumerable<string> valueColumns)
		{
			if (headerColumns == null)
			{
				throw new ArgumentNullException("headerColumns");
			}

			if (valueColumns == null)
			{
				throw new ArgumentNullException("valueColumns");
			}

			var headerColumnsArray = headerColumns.ToArray();
			var valueColumnsArray = valueColumns.ToArray();

			// Pairs run only up to the shorter list. For the header LogonName, UserName,
			// TransponderId and the values "u1", "", two pairs are read and the transponder id
			// stays unset.
			var numColumns = Math.Min(headerColumnsArray.Length, valueColumnsArray.Length);

			// A fresh user profile gives the name columns an object to write into. Every imported
			// row is bound to time recording.
			var result =
				new TransponderDto
					{
						ValidPzeMasters = null,
						User = new UserProfileDto(),
						Context = Datafox.DataAccessLayer.Database.ValidFor.TimeRecording
					};

			for (var index = 0; index < numColumns; index++)
			{
				// Empty values are skipped and leave the property at its default, so in the
				// example above the user name is not set.
				if (!string.IsNullOrEmpty(valueColumnsArray[index]))
				{
					switch (headerColumnsArray[index])
					{
						case TransponderColumn.LogonName:
							result.User.LogonName = valueColumnsArray[index];
							break;
						case TransponderColumn.UserName:
							result.User.UserName = valueColumnsArray[index];
							break;
						case TransponderColumn.TransponderId:
							result.TransponderId = valueColumnsArray[index];
							break;
						default:
							throw new ArgumentOutOfRangeException();
					}
				}
			}

			return result;
		}

		#endregion
	}
}
