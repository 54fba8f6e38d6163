/*
 * Reads, saves and deletes connected-device records through an ITellaLinConnection, and registers
 * itself as the singleton ISyncStorage. The lookups by user or device id query in chunks and
 * gather all rows into one list. SaveConnectedDevices and DeleteConnectedDevices do their writes
 * inside one Transaction that is committed once after the loop. Each public method throws on a
 * null connection, and returns an empty list or does nothing for a null or empty input list.
 */
using PrilaVia.Data.Queries;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using PrilaVia.Utils.Mapping;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using TellaLin.Business.DatabaseHelper;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.MobileSync;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business.DataAccess
{
   [ExcludeFromCodeCoverage]
   public class SyncStorage : TellaLinDataAccessBase, ISyncStorage
   {
      #region IoC
      /// <summary>
      /// Binds ISyncStorage to one shared SyncStorage, but only when Mapper.TryRegister accepts
      /// this type's full name.
      /// </summary>
      public static void InitBinding()
      {
         if(Mapper.TryRegister(typeof(SyncStorage).FullName))
         {
            IoC.Kernel.Bind<ISyncStorage>().To<SyncStorage>().InSingletonScope();
         }
      }
      #endregion

      public SyncStorage(ITechLogService logService) : base(logService)
      {
      }

      public List<IConnectedDevice> GetConnectedDeviceByUserIds(ITellaLinConnection connection, List<Guid> userIds)
      {
         if(connection is null)
            throw new ArgumentNullException(nameof(connection));

         if(userIds == null || userIds.Any() == false)
            return new List<IConnectedDevice>();

         var result = new List<IConnectedDevice>();
         using(var provider = new LinqProvider(connection))
         {
            // Ids are queried in chunks from Split(500) instead of one Contains over the whole
            // list. Each chunk's query runs with ToList before the provider is disposed, and its
            // rows are appended to the result.
            foreach(var split in userIds.Split(500))
            {
               var splitList = split.ToList();
               result.AddRange(provider.ConnectedDevices
                                       .Where(cd => splitList.Contains(cd.UserId))
                                       .ToList());
            }
         }

         return result;
      }

      public List<IConnectedDevice> GetConnectedDevices(ITellaLinConnection connection, List<Guid> connectedDeviceIds)
      {
         if(connection is null)
            throw new ArgumentNullException(nameof(connection));

         if(connectedDeviceIds == null || connectedDeviceIds.Any() == false)
            return new List<IConnectedDevice>();

         var result = new List<IConnectedDevice>();

         using(var provider = new LinqProvider(connection))
         {
            // This is the same chunked lookup as GetConnectedDeviceByUserIds, but it matches on
            // the device Id instead of UserId.
            foreach(var split in connectedDeviceIds.Split(500))
            {
               var splitList = split.ToList();
               result.AddRange(provider.ConnectedDevices
                                       .Where(cd => splitList.Contains(cd.Id))
                                       .ToList());
            }
         }

         return result;
      }

      public List<IConnectedDevice> SaveConnectedDevices(ITellaLinConnection connection, List<IConnectedDevice> connectedDevices)
      {
         if(connection is null)
            throw new ArgumentNullException(nameof(connection));

         if(connectedDevices == null || connectedDevices.Any() == false)
            return new List<IConnectedDevice>();

         var resultList = new List<IConnectedDevice>();

         using(var transaction = new Transaction(this, connection))
         {
            foreach(IConnectedDevice connectedDevice in connectedDevices)
            {
               // Writes go through the ConnectedDevice returned by Clone, not the caller's object.
               // The result list holds these clones, including ones that were deleted.
               var saveObject = connectedDevice.Clone<ConnectedDevice, IConnectedDevice>();

               // A device without a DeviceConnectionId is removed rather than saved.
               if(connectedDevice.DeviceConnectionId.HasValue)
                  transaction.Mapper.FlatSave(saveObject);
               else
                  transaction.Mapper.Delete(saveObject);

               resultList.Add(saveObject);

               if(connectedDevice.DeviceConnectionId.HasValue)
               {
                  // The first flush writes the saved row before the delete below. That delete
                  // removes every other row sharing this DeviceConnectionId, so one device remains
                  // per connection. For example, take A then B, both on connection X: saving A
                  // deletes the other X rows, then saving B deletes A, so only B is left.
                  transaction.Mapper.Flush();
                  transaction.Mapper.Delete(typeof(ConnectedDevice), new ConditionList(
                     new AndCondition(typeof(ConnectedDevice), nameof(ConnectedDevice.DeviceConnectionId), connectedDevice.DeviceConnectionId),
                     new AndCondition(typeof(ConnectedDevice), nameof(ConnectedDevice.Id), QueryOperator.NotEqual, connectedDevice.Id)));
                  transaction.Mapper.Flush();
               }
            }

            // Commit runs once after the whole list, so all saves and deletes share one
            // transaction.
            transaction.Commit();
         }

         return resultList;
      }

      public void DeleteConnectedDevices(ITellaLinConnection connection, List<Guid> connectedDeviceIds)
      {
         if(connection is null)
            throw new ArgumentNullException(nameof(connection));

         if(connectedDeviceIds == null || connectedDeviceIds.Any() == false)
            return;

         using(var transaction = new Transaction(this, connection))
         {
            foreach(Guid connectedDeviceId in connectedDeviceIds)
            {
               // Each id is deleted by key in the same transaction, which is committed once at the
               // end.
               transaction.Mapper.Delete(typeof(ConnectedDevice), connectedDeviceId);
            }

            transaction.Commit();
         }
      }

   }
}
