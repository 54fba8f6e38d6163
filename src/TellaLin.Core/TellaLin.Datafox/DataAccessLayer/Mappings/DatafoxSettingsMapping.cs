/*
 * Registers one mapping from IDatafoxSettings to DatafoxSettings and uses it to overlay a settings
 * source onto an existing DatafoxSettings object. Init must run before MergeDatafoxSettings,
 * because the map only exists after Init has created it.
 */
namespace TellaLin.Datafox.DataAccessLayer.Mappings
{
	using PrilaVia.Utils.Mapping;

	using TellaLin.Datafox.DataAccessLayer.Database;

	public static class DatafoxSettingsMapping
	{
		/// <summary>
		/// Sets up the map once and checks that its configuration is valid before returning.
		/// </summary>
		public static void Init()
		{
			// When TryRegister returns false for this class's full name, Init returns without
			// creating the map again.
			if (!Mapper.TryRegister(typeof(DatafoxSettingsMapping).FullName)) return;

			// Id, InternalId and IsNew are ignored, so those values are not taken from the source;
			// each listed setting is taken from the source member of the same name.
			Mapper.CreateMap<IDatafoxSettings, DatafoxSettings>()
				.ForMember(dto => dto.Id, opt => opt.Ignore())
				.ForMember(dto => dto.InternalId, opt => opt.Ignore())
				.ForMember(dto => dto.IsNew, opt => opt.Ignore())
				.ForMember(dto => dto.DefaultProjectId, configurartor =>
				{
					return configurartor.MapFrom(src => src.DefaultProjectId);
				})
				.ForMember(dto => dto.DefaultTaskId, configurartor =>
				{
					return configurartor.MapFrom(src => src.DefaultTaskId);
				})
				.ForMember(dto => dto.ShortBusinessTripProjectId, configurartor =>
				{
					return configurartor.MapFrom(src => src.ShortBusinessTripProjectId);
				})
				.ForMember(dto => dto.RoundPrecisionInMinutes, configurartor =>
				{
					return configurartor.MapFrom(src => src.RoundPrecisionInMinutes);
				})
				.ForMember(dto => dto.TransponderLengthOfId, configurartor =>
				{
					return configurartor.MapFrom(src => src.TransponderLengthOfId);
				})
				.ForMember(dto => dto.UserCanOnlyBookInBetweenJoiningAndLeaving, configurartor =>
				{
					return configurartor.MapFrom(src => src.UserCanOnlyBookInBetweenJoiningAndLeaving);
				})
				.ForMember(dto => dto.UserCanNotBookOnPlannedAbsence, configurartor =>
				{
					return configurartor.MapFrom(src => src.UserCanNotBookOnPlannedAbsence);
				})
				.ForMember(dto => dto.UserCanOnlyBookOnRegularWorkdays, configurartor =>
				{
					return configurartor.MapFrom(src => src.UserCanOnlyBookOnRegularWorkdays);
				})
				.AssertConfigurationIsValid();
		}

		/// <summary>
		/// Extension method that maps mergeWith into the existing settings object and returns the
		/// result of that mapping.
		/// </summary>
		public static DatafoxSettings MergeDatafoxSettings(
			this DatafoxSettings settings,
			IDatafoxSettings mergeWith)
		{
			// The existing settings object is passed as the mapping destination, so its ignored
			// members take no values from mergeWith.
			var mergedSettings = Mapper.Map<IDatafoxSettings, DatafoxSettings>(mergeWith, settings);

			return mergedSettings;
		}
	}
}
