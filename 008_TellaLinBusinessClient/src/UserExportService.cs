/*
 * Turns one user into a row of export strings, one for each requested column in the order given,
 * for the generic BaseExportService. Flags are mapped to a private Yes/No enum and, like the
 * rights, resolved through Reader.GetRegisteredString. Numbers get two fixed decimals and the
 * start of work gets the short time format. The stored password hash is never written out; the row
 * only shows whether one exists.
 */
using System;
using System.Collections.Generic;
using TellaLin.Dao.Users;
using TellaLin.Interfaces;
using TellaLin.Interfaces.Core;
using TellaLin.UIDataModel;

namespace TellaLin.Business.Client
{
    public class UserExportService : BaseExportService<UserColumn, IUser>, IUserExportService, ITellaLinService
    {
        /// <summary>
        /// The result has exactly as many entries as userColumns, in the same order, so values pair
        /// with headers by index. An empty column list yields an empty row, and any column value
        /// not handled below throws ArgumentOutOfRangeException, abandoning the whole row.
        /// </summary>
        public override List<string> ExportToLine(List<UserColumn> userColumns, IUser user, Dao.Settings.ViewingSystem viewingSystem)
        {
            var retVal = new List<string>();
            foreach (var column in userColumns)
            {
                switch (column)
                {
                    case UserColumn.Logon:
                        retVal.Add(user.LogonName);
                        break;
                    case UserColumn.Password:
                        // A user with a hash exports asterisks and one without exports an empty
                        // cell, so the export reveals only whether a password is set.
                        if (string.IsNullOrEmpty(user.Md5PassHash))
                            retVal.Add(string.Empty);
                        else
                            retVal.Add("*****");
                        break;
                    case UserColumn.UserName:
                        retVal.Add(user.UserName);
                        break;
                    case UserColumn.Rights:
                        retVal.Add(Reader.GetRegisteredString(this, user.Rights));
                        break;
                    case UserColumn.SelfEmployed:
                        retVal.Add(Reader.GetRegisteredString(this, user.SelfEmployed ? Resources.Yes : Resources.No));
                        break;
                    case UserColumn.DefaultIsOvertimeCut:
                        retVal.Add(Reader.GetRegisteredString(this, user.DefaultIsOvertimeCut ? Resources.Yes : Resources.No));
                        break;
                    case UserColumn.DefaultIsOvertimePaid:
                        retVal.Add(Reader.GetRegisteredString(this, user.DefaultIsOvertimePaid ? Resources.Yes : Resources.No));
                        break;
                    case UserColumn.PreviousOvertimeHours:
                        retVal.Add(ToString(user.PreviousOvertime));
                        break;
                    case UserColumn.PreviousSickDays:
                        retVal.Add(ToString(user.PreviousSickdays));
                        break;
                    case UserColumn.DefaultBeginOfWork:
                        // ToShortTimeString follows the current culture, so the same time may read
                        // "08:30" or "8:30 AM" depending on the machine.
                        retVal.Add(user.DefaultBeginOfWork.ToShortTimeString());
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            return retVal;
        }

        private string ToString(double value)
        {
            // The value always has two decimals with the current culture's separator, so 7.5 gives
            // "7.50" and 3 gives "3.00".
            return value.ToString("0.00");
        }

        private enum Resources
        {
            No = 0,
            Yes = 1
        }
    }
}
