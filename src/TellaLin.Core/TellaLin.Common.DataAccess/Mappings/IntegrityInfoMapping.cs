/*
 * Converts a data-layer IntegrityInfo into the IIntegrityInfo interface. The conversion collapses
 * the validity flags into one IntegrityState and the mismatched fields into their names. Init
 * registers and validates the map and must run before ToIntegrityInfo.
 */
using System.Linq;
using PrilaVia.Data.Repository;
using PrilaVia.Utils.Mapping;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Common.DataAccess.Mappings
{
    public static class IntegrityInfoMapping
    {
        public static void Init()
        {
            // State is Optimal when IsValid is set. Otherwise it is TableMissing when the table
            // does not exist, and FieldMismatch when it does. For example, IsValid false with
            // TableExists true gives FieldMismatch. The configuration is checked against a stub
            // destination.
            Mapper.CreateMap<IntegrityInfo, IIntegrityInfo>()
                  .ForMember(dest => dest.State, opt => opt.MapFrom(src => src.IsValid
                                                                               ? IntegrityState.Optimal
                                                                               : (!src.TableExists
                                                                                      ? IntegrityState.TableMissing
                                                                                      : IntegrityState.FieldMismatch)))
                  .ForMember(dest => dest.MismatchedFields, opt => opt.MapFrom(src => src.MismatchedFields.Select(f => f.Name).ToArray()))
                  .ForMember(dest => dest.TableName, opt => opt.MapFrom(src => src.TableName))
                  .AssertConfigurationIsValid(new IntegrityInfoStub());
        }

        public static IIntegrityInfo ToIntegrityInfo(this IntegrityInfo info)
        {
            // Maps onto a new IntegrityInfoStub, which serves as the concrete object behind the
            // interface.
            return Mapper.Map<IntegrityInfo, IIntegrityInfo>(info, new IntegrityInfoStub());
        }
    }
}
