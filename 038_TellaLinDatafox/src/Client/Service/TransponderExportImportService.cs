/*
 * Converts transponder records to and from rows of text cells, where an ordered sequence of
 * TransponderColumn values says which field each cell holds. ExportToLine turns one TransponderDto
 * into one string per requested column. ImportFromLine builds a new TransponderDto by pairing
 * header columns with cells by position. GetHeaderValue supplies the localized header text for
 * each column, and InitBinding registers the class as the singleton
 * ITransponderExportImportService. All three switches handle the same three columns and throw
 * ArgumentOutOfRangeException for any other value, so a new column must be added to each of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TellaLin.Datafox.Client.Entities;
using TellaLin.Datafox.Client.Service.Interfaces;
using TellaLin.Datafox.Entities;
using TellaLin.Datafox.TellaLin.Datafox.Client.Resources;
using TellaLin.Enums.Settings;
using TellaLin.Wpf.Common.UI.Service;
#pragma warning disable 1591
namespace TellaLin.Datafox.Client.Service
{
    public class TransponderExportImportService : BaseExportImportService<TransponderColumn, TransponderDto>, ITransponderExportImportService
    {
        /// <summary>
        /// Binds the interface to this class in singleton scope only when Mapper.TryRegister
        /// accepts this type's full name; when it returns false, nothing is bound.
        /// </summary>
        public static void InitBinding()
        {
            if (PrilaVia.Utils.Mapping.Mapper.TryRegister(
                typeof(TransponderExportImportService).FullName))
            {
                PrilaVia.Utils.IoC.NinjectExtensions.Bind<ITransponderExportImportService>(PrilaVia.Utils.IoC.IoC.Kernel).To(
                    typeof(TransponderExportImportService)) .InSingletonScope();
            }
        }
        
        /// <summary>
        /// Cells come out in the order of transponderColumns, so [TransponderId, LogonName] yields
        /// [transponder.TransponderId, transponder.User.LogonName], and a repeated column repeats
        /// its value. The user columns read through transponder.User, so it must be set whenever
        /// they are requested; viewingSystem is not read.
        /// </summary>
        public override List<string> ExportToLine(IEnumerable<TransponderColumn> transponderColumns, TransponderDto transponder, ViewingSystem viewingSystem)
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
            foreach (var columnEnum in transponderColumns)
            {
                switch (columnEnum)
                {
                    case TransponderColumn.LogonName:
                        result.Add(transponder.User.LogonName);
                        break;
                    case TransponderColumn.UserName:
                        result.Add(transponder.User.UserName);
                        break;
                    case TransponderColumn.TransponderId:
                        result.Add(transponder.TransponderId);
                        break;
                    default:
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

            var headers = headerColumns.ToArray();
            var values = valueColumns.ToArray();

            // Cells beyond the shorter of the two arrays are ignored: with three headers and two
            // values, only the first two columns are read.
            var length = Math.Min(headers.Length, values.Length);
            // Starts from a fresh DTO with an empty user profile, valid for all and with no PZE
            // masters, so absent or empty cells leave these defaults in place.
            var result = new TransponderDto
            {
                ValidPzeMasters = null,
                User = new Core.Services.AuthenticationService.Dto.UserProfileDto(),
                Context = Enums.ValidFor.ValidForAll
            };

            for (var i = 0; i < length; i++)
            {
                // Null or empty cells are skipped before the switch, so an unknown header throws
                // only when its cell has content.
                if (!string.IsNullOrEmpty(values[i]))
                {
                    switch (headers[i])
                    {
                        case TransponderColumn.LogonName:
                            result.User.LogonName = values[i];
                            break;

                        case TransponderColumn.UserName:
                            result.User.UserName = values[i];
                            break;

                        case TransponderColumn.TransponderId:
                            result.TransponderId = values[i];
                            break;

                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }
            return result;
        }
        protected override string GetHeaderValue(TransponderColumn columnEnum)
        {
            switch (columnEnum)
            {
                case TransponderColumn.LogonName:
                    return TransponderResource.LogonName;
                case TransponderColumn.UserName:
                    return TransponderResource.UserName;
                case TransponderColumn.TransponderId:
                    return TransponderResource.TransponderId;
                default:
                    throw new ArgumentOutOfRangeException(nameof(columnEnum), columnEnum, null);
            }
        }
    }
}
