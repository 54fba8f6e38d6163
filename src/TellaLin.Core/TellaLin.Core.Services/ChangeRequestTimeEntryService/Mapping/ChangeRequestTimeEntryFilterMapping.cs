using PrilaVia.Utils.Mapping;

namespace TellaLin.Core.Services.ChangeRequestTimeEntryService.Mapping
{
    /// <summary>
    /// Change request filters are built on the server (IChangeRequestTimeEntryFilter); no filter
    /// travels as a DTO, so registering is all there is to set up.
    /// </summary>
    public static class ChangeRequestTimeEntryFilterMapping
    {
        public static void Init()
        {
            Mapper.TryRegister(typeof(ChangeRequestTimeEntryFilterMapping).FullName);
        }
    }
}
