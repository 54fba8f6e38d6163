using System;

namespace TellaLin.Dao.Projects {
	/// <summary>
	/// Summary description for IProject.
	/// </summary>
	public interface IProject {
		Guid ProjectId { get; set; }
		string Currency { get; set; }
		Double PricePerHour { get; set; }
		Double Vat { get; set; }
		long TextColor { get; set; }
		long BackgroundColor { get; set; }
		string ProjectName { get; set; }
		string ProjectDescription { get; set; }
		bool IsProjectDeleted { get; set; }
		System.Collections.Generic.List<IProjectUserRelation> UserRelations { get; set; }
		/// <summary>
		/// Read-only; derived by the implementer.
		/// </summary>
		bool IsProjectTimeLimited { get; }
		DateTime StartDate { get; set; }
		DateTime EndDate { get; set; }
	}
}
