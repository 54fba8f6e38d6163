/*
 * Report grouping kinds: per user (0) or per project (1).
 */
namespace TellaLin.Dao.Reports {
	public enum ReportType {
		UserBased = 0,
		ProjectBased = 1
	}
}
