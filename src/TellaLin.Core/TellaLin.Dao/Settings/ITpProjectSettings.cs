/*
 * Declares a project settings entity with one read-write flag for instant project creation.
 */
namespace TellaLin.Dao.Settings {
	public interface ITpProjectSettings: IEntity {
		bool InstantProjectCreation { get; set; }
	}
}
