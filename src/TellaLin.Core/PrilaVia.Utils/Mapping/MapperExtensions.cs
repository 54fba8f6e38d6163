namespace PrilaVia.Utils.Mapping
{
	public static class MapperExtensions
	{
		/// <summary>
		/// Writes source onto destination with the map of the two types and returns destination.
		/// </summary>
		public static TDestination Map<TSource, TDestination>(this TSource source, TDestination destination) => Mapper.Map(source, destination);
	}
}
