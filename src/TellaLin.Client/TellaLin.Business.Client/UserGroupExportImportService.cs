/*
 * Converts UserGroupMemberDto records to rows of strings and back by pairing each value with the
 * UserGroupColumns entry at the same position, and supplies the localized header text for each
 * column. Export, import and headers all handle the same four columns: group name, user name,
 * assistant flag and e-mail. An unknown column throws in every direction. InitBinding registers a
 * single singleton binding once.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Win32;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Mapping;
using TellaLin.Business.Client.Resources;
using TellaLin.ClientInterfaces.ExportService;
using TellaLin.Enums.Settings;
using Ninject;
using TellaLin.Core.Services.UserGroupService.Dto;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.UIDataModel.Grids;

namespace TellaLin.Business.Client
{
    public class UserGroupExportImportService : BaseExportImportService<UserGroupColumns, UserGroupMemberDto>,
        IUserGroupExportImportService
    {
        #region Public methods

        public static void InitBinding()
        {
            if (Mapper.TryRegister(typeof(UserGroupExportImportService).FullName))
            {
                IoC.Kernel.Bind<IUserGroupExportImportService>().To(typeof(UserGroupExportImportService)).InSingletonScope();
            }
        }
        #endregion

        /// <summary>
        /// Entries follow the column order. An unhandled column throws ArgumentOutOfRangeException
        /// instead of being skipped as in UserExportService.
        /// </summary>
        public override List<string> ExportToLine(IEnumerable<UserGroupColumns> userGroupColumns, UserGroupMemberDto userGroupMember,
            ViewingSystem viewingSystem)
        {
            if (userGroupColumns == null)
            {
                throw new ArgumentNullException(nameof(userGroupColumns));
            }

            if (userGroupMember == null)
            {
                throw new ArgumentNullException(nameof(userGroupMember));
            }

            var result = new List<string>();
            foreach (var column in userGroupColumns)
            {
                switch (column)
                {
                    case UserGroupColumns.GroupName:
                        result.Add(userGroupMember.GroupName);
                        break;
                    
                    case UserGroupColumns.UserName:
                        // The UserName column is filled from SaveAsName, and ImportFromLine writes
                        // it back to SaveAsName.
                        result.Add(userGroupMember.SaveAsName);
                        break;

                    case UserGroupColumns.IsAssistent:
                        result.Add(userGroupMember.IsAssistant ? CoreResource.Yes : CoreResource.NoLined);
                        break;

                    case UserGroupColumns.EMail:
                        result.Add(userGroupMember.Email);
                        break;


                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            return result;
        }

        public override UserGroupMemberDto ImportFromLine(IEnumerable<UserGroupColumns> headerColumns, IEnumerable<String> valueColumns)
        {

            if (headerColumns == null)
            {
                throw new ArgumentNullException(nameof(headerColumns));
            }

            if (valueColumns == null)
            {
                throw new ArgumentNullException(nameof(valueColumns));
            }

            UserGroupColumns[] headerArray = headerColumns.ToArray();
            String[] valuesArray = valueColumns.ToArray();

            // Headers and values are paired by index, and any surplus on either side is ignored.
            // Example: with four headers and three values, only the first three columns are read
            // and the fourth property keeps its default.
            var minimum = Math.Min(headerArray.Length, valuesArray.Length);

            UserGroupMemberDto resultUserGroupMemberDto = new UserGroupMemberDto();
            for (int i = 0; i < minimum; i++)
            {
                // A null or empty cell is skipped, so its property keeps the value set by the new
                // DTO instead of an empty string, and its header is never checked.
                if (!String.IsNullOrEmpty(valuesArray[i]))
                {
                    switch (headerArray[i])
                    {
                        case UserGroupColumns.GroupName:
                            resultUserGroupMemberDto.GroupName = valuesArray[i];
                            break;

                        case UserGroupColumns.UserName:
                            resultUserGroupMemberDto.SaveAsName = valuesArray[i];
                            break;

                        case UserGroupColumns.IsAssistent:
                            // The cell is upper-cased with invariant rules before the lookup in
                            // TrueStrings; any text not found there sets IsAssistant to false.
                            resultUserGroupMemberDto.IsAssistant = (TrueStrings.Contains(valuesArray[i].ToUpperInvariant()) ? true : false);
                            break;

                        case UserGroupColumns.EMail:
                            resultUserGroupMemberDto.Email = valuesArray[i];
                            break;

                        default:
                            // This throw is reached only for a non-empty cell under an unknown
                            // header.
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }

            return resultUserGroupMemberDto;
        }
    
        protected override String GetHeaderValue(UserGroupColumns columnEnum)
        {
            switch (columnEnum)
            {
                case UserGroupColumns.GroupName:
                    return UserGroupResource.GroupName;
                case UserGroupColumns.UserName:
                    // These headers line up with the properties that export and import use,
                    // including SaveAsName for the UserName column.
                    return UserGroupResource.SaveAsName;
                case UserGroupColumns.IsAssistent:
                    return UserGroupResource.IsAssistant;
                case UserGroupColumns.EMail:
                    return UserGroupResource.Email;
                default:
                    throw new ArgumentOutOfRangeException(nameof(columnEnum), columnEnum, null);
            }
        }
    }
}
