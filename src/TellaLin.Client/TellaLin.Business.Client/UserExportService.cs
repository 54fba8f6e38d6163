/*
 * Converts IUser records into rows of display strings for export, one entry per requested
 * UserColumn in the caller's order, and supplies the localized header text for each column. Yes/no
 * fields become localized Yes or NoLined text, numbers get two decimals, and the password column
 * never carries the stored hash. Importing users is not supported. InitBinding registers the
 * service as a singleton once.
 */
namespace TellaLin.Business.Client
{
    using System;
    using System.Collections.Generic;

    using PrilaVia.Utils.IoC;
    using PrilaVia.Utils.Mapping;

    using Ninject;

    using TellaLin.Business.Client.Resources;
    using TellaLin.ClientInterfaces.ExportService;
    using TellaLin.Dao.Users;
    using TellaLin.Enums.Settings;
    using TellaLin.UIDataModel.Grids;

    public class UserExportService : BaseExportImportService<UserColumn, IUser>, IUserExportService
    {
        public static void InitBinding()
        {
            // TryRegister keys on the full type name, so repeated InitBinding calls add the
            // singleton binding only once.
            if (Mapper.TryRegister(typeof(UserExportService).FullName))
            {
                IoC.Kernel.Bind<IUserExportService>().To(typeof(UserExportService)).InSingletonScope();
            }
        }

        /// <summary>
        /// Entries follow the column order and repeat for repeated columns. A UserColumn value with
        /// no case below adds nothing, so the row then becomes shorter than the header list.
        /// </summary>
        public override List<string> ExportToLine(IEnumerable<UserColumn> customerColumns, IUser user, ViewingSystem viewingSystem)
        {
            if (customerColumns == null)
            {
                throw new ArgumentNullException("customerColumns");
            }

            if (user == null)
            {
                throw new ArgumentNullException("user");
            }

            var result = new List<string>();
            foreach (var column in customerColumns)
            {
                switch (column)
                {
                    case UserColumn.LogonName:
                        result.Add(user.LogonName);
                        break;

                    case UserColumn.Password:
                        // The hash itself is never exported: a user with a hash gets five
                        // asterisks, and a user without one gets an empty string.
                        if (!String.IsNullOrEmpty(user.Md5PassHash))
                        {
                            result.Add("*****");
                        }
                        else
                        {
                            result.Add(String.Empty);
                        }
                        break;

                    case UserColumn.UserName:
                        result.Add(user.UserName);
                        break;

                    case UserColumn.Rights:
                        // Each of the ten listed UserRights values maps to its localized text; any
                        // other value throws ArgumentOutOfRangeException, which aborts the whole
                        // row.
                        switch (user.Rights)
                        {
                            case TellaLin.Enums.Users.UserRights.Deleted:
                                result.Add(TellaLin.Enums.Users.UserRightsRes.Deleted);
                                break;
                            case TellaLin.Enums.Users.UserRights.Fired:
                                result.Add(TellaLin.Enums.Users.UserRightsRes.Fired);
                                break;
                            case TellaLin.Enums.Users.UserRights.None:
                                result.Add(TellaLin.Enums.Users.UserRightsRes.None);
                                break;
                            case TellaLin.Enums.Users.UserRights.View:
                                result.Add(TellaLin.Enums.Users.UserRightsRes.View);
                                break;
                            case TellaLin.Enums.Users.UserRights.Edit:
                                result.Add(TellaLin.Enums.Users.UserRightsRes.Edit);
                                break;
                            case TellaLin.Enums.Users.UserRights.Full:
                                result.Add(TellaLin.Enums.Users.UserRightsRes.Full);
                                break;
                            case TellaLin.Enums.Users.UserRights.Admin:
                                result.Add(TellaLin.Enums.Users.UserRightsRes.Admin);
                                break;
                            case TellaLin.Enums.Users.UserRights.HumanResourceAndProjectManager:
                                result.Add(TellaLin.Enums.Users.UserRightsRes.HumanResourceAndProjectManager);
                                break;
                            case TellaLin.Enums.Users.UserRights.PrivacyOfficer:
                                result.Add(TellaLin.Enums.Users.UserRightsRes.PrivacyOfficer);
                                break;
                            case TellaLin.Enums.Users.UserRights.HumanResource:
                                result.Add(TellaLin.Enums.Users.UserRightsRes.HumanResource);
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                        break;

                    case UserColumn.IsSelfEmployed:
                        result.Add(user.SelfEmployed ? CoreResource.Yes : CoreResource.NoLined);
                        break;

                    case UserColumn.IsOvertimeRestricted:
                        // Any cut mode other than None counts as restricted, so here Yes
                        // corresponds to a non-default value rather than to a true flag.
                        result.Add(user.DefaultOvertimeCutMode == TellaLin.Enums.Users.OvertimeCutMode.None ? CoreResource.NoLined : CoreResource.Yes);
                        break;

                    case UserColumn.IsOvertimePaid:
                        result.Add(user.DefaultIsPaidOvertimeCalculated ? CoreResource.Yes : CoreResource.NoLined);
                        break;

                    case UserColumn.PreviousOvertime:
                        // Example: 12.5 becomes 12.50, using the current culture's decimal
                        // separator.
                        result.Add(this.ToString(user.PreviousOvertime));
                        break;

                    case UserColumn.PreviousSickDays:
                        result.Add(this.ToString(user.PreviousSickdays));
                        break;

                    case UserColumn.DefaultBeginOfWork:
                        // ToShortTimeString drops the date part and uses the current culture's
                        // short time pattern.
                        result.Add(user.DefaultBeginOfWork.ToShortTimeString());
                        break;
                }
            }

            return result;
        }

        public override IUser ImportFromLine(IEnumerable<UserColumn> headerColumns, IEnumerable<String> values)
        {
            // Import always throws, so this service can only be used in the export direction.
            throw new NotImplementedException();
        }


        protected override String GetHeaderValue(UserColumn columnEnum)
        {
            switch (columnEnum)
            {
                case UserColumn.LogonName:
                    return UserResource.LogonName;
                case UserColumn.Password:
                    // The Password column is titled with the Md5PassHash resource text, while its
                    // cells carry the masked value.
                    return UserResource.Md5PassHash;
                case UserColumn.UserName:
                    return UserResource.UserName;
                case UserColumn.Rights:
                    return UserResource.Rights;
                case UserColumn.IsSelfEmployed:
                    return UserResource.IsSelfEmployed;
                case UserColumn.IsOvertimeRestricted:
                    return UserResource.IsOvertimeRestricted;
                case UserColumn.IsOvertimePaid:
                    return UserResource.IsOvertimePaid;
                case UserColumn.PreviousOvertime:
                    return UserResource.PreviousOvertime;
                case UserColumn.PreviousSickDays:
                    return UserResource.PreviousSickDays;
                case UserColumn.DefaultBeginOfWork:
                    return UserResource.DefaultBeginOfWork;
                default:
                    // Unlike ExportToLine, which skips an unknown column, the header lookup throws
                    // for one.
                    throw new ArgumentOutOfRangeException("columnEnum", columnEnum, null);
            }
        }

        private String ToString(Double value)
        {
            // The 0.00 format rounds to two places, so 3.456 becomes 3.46 and 2 becomes 2.00.
            return value.ToString("0.00");
        }
    }
}
