/*
 * Adds one private static flag to the static partial class ActiveTimeEntryMapping; any member
 * declared in the class can read and set it.
 */
using Newtonsoft.Json;
using TellaLin.Core.Common;
using TellaLin.Core.Domain.TimeEntryLogging;
using TellaLin.Core.Services.BusinessProcess.Base;
using TellaLin.Core.Services.Exceptions;
using TellaLin.Core.Services.ExceptionHandling;
using TellaLin.Core.Services.Tellalin.Base;
using TP.Enums.EntityTranslate;
using TP.Enums.TellaLin;
using TP.ModuleInfrastructure.Instance.Provider;
using TP.ModuleInfrastructure.ModuleEvents.ExceptionLogger;
using TP.ModuleInfrastructure.ModuleEvents.ExceptionLogger.Events;
using Util;
using TellaLin.Core.DataPurge.PunchDS;
using TellaLin.Core.Services.EntitySetting.BLLService;
using TellaLin.Core.Domain.EntitySetting.Model;
using TellaLin.Core.Services.BLLService.CoreReferenceService;
using TellaLin.Core.Domain.TellalinRun.CoreReference.Entities.Model;
using TellaLin.Core.Services.BLL.TellalinRun.CoreReference;
using TellaLin.Core.Services.BLLService.TellalinRun.CoreReference.Advanced.Model;
using TellaLin.Core.Services.BLL.ExceptionLog;
using TellaLin.Core.Domain.ExceptionLog.Model;
using TellaLin.Core.Services.TimeBlock;
using TellaLin.Core.Services.PurgeDS;
using TellaLin.Core.Request.Service.TellalinRun;
using TellaLin.Core.Services.TimeBlockLoggingServices;
using TellaLin.Core.Domain.TellalinRun.CoreReference.Advanced.SQL;
using TellaLin.Core.Domain.Foundation;
using System.ServiceModel;
using TellaLin.Core.Common.Request;
using TellaLin.Core.Services.EmailService.Domain;
using TellaLin.Core.Services.BLLService.TellalinRun.CoreReference.Advanced.Model.Email;
using TellaLin.Core.Domain.TimeEntryLogging.Interface;

namespace TellaLin.Core.Services.TimeEntryLoggingService.Mappings {
    public static partial class ActiveTimeEntryMapping
    {
        /// <summary>
        /// Because the field is static, one value is shared by every caller in the application
        /// domain. It starts as false because it has no initializer, and nothing in this
        /// declaration sets it.
        /// </summary>
        private static bool isInitialized;
    }
}
