/*
 * WCF service contract for approvals. It returns counts and lists of open project-time and
 * work-time approvals for the authenticated caller, and reads, saves and deletes approvers and
 * cover persons for an ApprovalOrigin. Every operation takes an out TpFault as its first
 * parameter, and all but Sanity also take a TpAuthentication.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.ApprovalService.Dto;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Enums.Approval;

namespace TellaLin.Core.Services.ApprovalService
{
    [ServiceContract]
    public interface IApprovalService
    {
        [OperationContract]
        List<ApprovalPanelsInformationDto> GetOpenApprovalCountForIdentity(out TpFault fault, TpAuthentication authentication);

        [OperationContract]
        List<ProjectTimeApprovalItemDto> GetOpenProjectTimeApprovalsForIdentity(out TpFault fault, TpAuthentication authentication);

        [OperationContract]
        List<WorkTimeApprovalItemDto> GetOpenWorkTimeApprovalsForIdentity(out TpFault fault, TpAuthentication authentication, Guid selectedOrgaUnitId);

        [OperationContract]
        List<CoverPersonDto> GetCoverPersons(out TpFault fault, TpAuthentication authentication, List<Guid> userIds, ApprovalOrigin origin);

        [OperationContract]
        List<CoverPersonDto> GetAvailableCoverPersonForIdentity(out TpFault fault, TpAuthentication authentication);

        /// <summary>
        /// Takes the save-shaped dtos and returns CoverPersonDto items, which add the approver id
        /// and the default cover person profile.
        /// </summary>
        [OperationContract]
        List<CoverPersonDto> SaveCoverPersons(out TpFault fault, TpAuthentication authentication, List<CoverPersonSaveDto> coverPersons);

        /// <summary>
        /// Cover persons are deleted by approver ids, while DeleteApprovers deletes by user ids.
        /// Both are limited to one ApprovalOrigin and return nothing but the fault.
        /// </summary>
        [OperationContract]
        void DeleteCoverPersons(out TpFault fault, TpAuthentication authentication, List<Guid> approverIds, ApprovalOrigin origin);

        [OperationContract]
        List<ApproverDto> GetApprovers(out TpFault fault, TpAuthentication authentication, List<Guid> userIds, ApprovalOrigin origin);

        [OperationContract]
        ApproverDto SaveApprover(out TpFault fault, TpAuthentication authentication, ApproverSaveDto approver);

        [OperationContract]
        void DeleteApprovers(out TpFault fault, TpAuthentication authentication, List<Guid> userIds, ApprovalOrigin origin);

        /// <summary>
        /// This is the only operation without authentication, and it returns a DateTime.
        /// </summary>
        [OperationContract]
        DateTime Sanity(out TpFault fault);
    }
}
