/*
 * Serializable implementation of IAuditData holding one audit record. It stores who acted
 * (principal and identity ids and names, account type), when (a time plus start and end dates),
 * what happened (title, description, audit type, origin, fault) and the objects it changed.
 */
using TellaLin.Dao.Core;
using PrilaVia.Data;
using PrilaVia.Data.Repository.EntityRelation;
using PrilaVia.Utils;
using System;
using System.Collections.Generic;
using TellaLin.Common.DataAccess;
using TellaLin.Enums.Users;

namespace TellaLin.Dao.AuditTrail
{
    [Serializable]
    public class AuditDataStub : EntityStub, IAuditData
    {
        public DateTime Time { get; set; }
        public int ChangeId { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public UserAccountType UserAccountType { get; set; }
        public Guid PrincipalId { get; set; }
        public string PrincipalName { get; set; }
        public Guid IdentityId { get; set; }
        public string IdentityName { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public Guid? GroupId { get; set; }
        public string Origin { get; set; }
        public string Fault { get; set; }
        public AuditType AuditType { get; set; }
        /// <summary>
        /// Typed by interface, so any IAuditObjectModification implementation fits; as an
        /// auto-property it stays null until a caller assigns a list.
        /// </summary>
        public List<IAuditObjectModification> ObjectModifications { get; set; }
    }
}
