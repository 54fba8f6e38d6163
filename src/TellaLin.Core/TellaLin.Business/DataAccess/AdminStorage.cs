/*
 * Records IT support sessions in the database. StartItSupport saves a copy of a supplied record,
 * EndItSupport sets an end time on every session that is still open, and GetItSupports returns all
 * sessions, newest start first. Each method opens its own LinqProvider over the caller's
 * connection. The two writing methods also open a Transaction and commit it only after all saves
 * are done. InitBinding binds the class as the singleton IAdminStorage, but only when
 * Mapper.TryRegister returns true.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Mapping;

using Ninject;
using Ninject.Activation;
using Ninject.Syntax;

using TellaLin.Common.DataAccess;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business.DataAccess
{
    using System.Diagnostics.CodeAnalysis;

    [ExcludeFromCodeCoverage]
    public class AdminStorage : TellaLinDataAccessBase, IAdminStorage
    {
        #region public members

        #region InitBinding methode
        public static void InitBinding()
        {
            // When TryRegister returns false for this type's full name, the method returns without
            // touching the IoC kernel.
            if (!Mapper.TryRegister(typeof(AdminStorage).FullName)) return;

            IoC.Kernel.Bind<IAdminStorage>().To<AdminStorage>().InSingletonScope();
        }
        #endregion

        public static Guid IT_SUPPORT_ID = Guid.Parse("277B45D9-5DF0-4C21-A57C-A29FA5FC7BB2");

        #region StartItSupport
        public void StartItSupport(ITellaLinConnection connection, TellaLin.Dao.Admin.IItSupport support)
        {
            // Only the connection is checked here; a null support record is passed on to the clone
            // unchecked.
            if (connection == null)
                throw new ArgumentNullException("connection");

            using (var linq = new DatabaseHelper.LinqProvider(connection))
            {
                using (var trans = new Transaction(linq.Mapper))
                {
                    // The caller's object is copied into the concrete ItSupport type, and only
                    // that copy is saved.
                    var tmp = ObjectHelper.Clone<TellaLin.Dao.Admin.ItSupport, TellaLin.Dao.Admin.IItSupport>(support);
                    trans.Mapper.FlatSave(tmp);
                    trans.Commit();
                }
            }
        }
        #endregion

        #region EndItSupport
        public void EndItSupport(ITellaLinConnection connection)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");

            using (var linq = new DatabaseHelper.LinqProvider(connection))
            {
                using (var trans = new Transaction(linq.Mapper))
                {
                    // A null EndTime marks an open session. If none are open, the loop does
                    // nothing, but the commit still runs.
                    var tmps = from s in linq.ItSupports
                               where s.EndTime == null
                               select s;
                    foreach (var tmp in tmps)
                    {
                        // Each open session gets the local time read at the moment it is
                        // processed.
                        tmp.EndTime = DateTime.Now;
                        trans.Mapper.FlatSave(tmp);
                    }
                    // The commit comes after the loop, so all closed sessions are written in the
                    // same transaction.
                    trans.Commit();
                }
            }
        }
        #endregion

        #region GetItSupports
        public List<TellaLin.Dao.Admin.IItSupport> GetItSupports(ITellaLinConnection connection)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");

            using (var linq = new DatabaseHelper.LinqProvider(connection))
            {
                // ToList runs the query while the provider is still open, so the returned list
                // stays usable after the provider is disposed.
                var result = (from s in linq.ItSupports
                              orderby s.StartTime descending
                              select s).ToList<TellaLin.Dao.Admin.IItSupport>();

                return result;
            }
        }
        #endregion

        #endregion

        #region .ctor
        public AdminStorage()
        {
        }
        #endregion
    }
}
