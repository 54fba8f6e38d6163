/*
 * Groups one user's current and regular work models and writes the user id into both. ValidSince
 * reads and writes straight through to the current model.
 */
using System;

namespace TellaLin.Dao.Users {
	public class WorkModels : IWorkModels {
		/// <summary>
		/// CurrentWorkModel must not be null, or setting its UserId throws. RegularWorkModel may be
		/// null and is then skipped.
		/// </summary>
		public WorkModels( Guid userId, IWorkModel currentWorkModel, IWorkModel regularWorkModel ) {
			this.UserId = userId;
			this.CurrentWorkModel = currentWorkModel;
			this.RegularWorkModel = regularWorkModel;
			this.CurrentWorkModel.UserId = userId;
			if(this.RegularWorkModel != null) {
				this.RegularWorkModel.UserId = userId;
			}
		}
		public Guid UserId { get; set; }

		public DateTime ValidSince { 
			get {
				return CurrentWorkModel.ValidSince;
			}
			set {
				CurrentWorkModel.ValidSince = value;
			}
		}

		public IWorkModel CurrentWorkModel { get; }
		public IWorkModel RegularWorkModel { get; }
	}
}
