/*
 * Registers two-way mappings between the IAutomatedMails settings interface and AutomatedMailsDto,
 * and exposes extension methods that convert in either direction. Init must run first, because
 * both conversion methods call Mapper.Map with the maps it creates. Going to the DTO produces a
 * new DTO. Going back fills a fresh AutomatedMailsStub, since an interface cannot be instantiated
 * and the mapper needs a concrete destination object.
 */
using PrilaVia.Utils.Mapping;

using TellaLin.Core.Services.ConfigurationService.Dto;
using TellaLin.Dao.Settings;

namespace TellaLin.Core.Services.ConfigurationService.Mappings
{
    public static class AutomatedMailsDtoMapping
    {
        #region Additional methods

        /// <summary>
        /// Builds both maps. Each map sets the same fourteen members explicitly, one ForMember per
        /// member, pairing each setting with its custom mail address member. A member added to the
        /// interface and the DTO needs a matching ForMember in both chains.
        /// </summary>
        public static void Init()
        {
            // When TryRegister returns false for this class's full name, Init returns before
            // either CreateMap call runs. This keeps the map definitions from being built again on
            // a repeated call with the same key.
            if (!Mapper.TryRegister(typeof(AutomatedMailsDtoMapping).FullName))
            {
                return;
            }

            // The forward map copies every member under the same name. The chain ends by checking
            // the configuration against a new AutomatedMailsDto.
            Mapper.CreateMap<IAutomatedMails, AutomatedMailsDto>()
                .ForMember(dto => dto.MailCoreTimeViolation,
                    opt => opt.MapFrom(src => src.MailCoreTimeViolation))
                .ForMember(dto => dto.MailCoreTimeViolationToCustomMailAddress,
                    opt => opt.MapFrom(src => src.MailCoreTimeViolationToCustomMailAddress))
                .ForMember(dto => dto.MailMonthEndClosing,
                    opt => opt.MapFrom(src => src.MailMonthEndClosing))
                .ForMember(dto => dto.MailMonthEndClosingCustomMailAddress,
                    opt => opt.MapFrom(src => src.MailMonthEndClosingCustomMailAddress))
                .ForMember(dto => dto.MailTimeEntryAudit,
                    opt => opt.MapFrom(src => src.MailTimeEntryAudit))
                .ForMember(dto => dto.MailTimeEntryAuditToCustomMailAddress,
                    opt => opt.MapFrom(src => src.MailTimeEntryAuditToCustomMailAddress))
                .ForMember(dto => dto.MailProjectAudit,
                    opt => opt.MapFrom(src => src.MailProjectAudit))
                .ForMember(dto => dto.MailProjectAuditToCustomMailAddress,
                    opt => opt.MapFrom(src => src.MailProjectAuditToCustomMailAddress))
                .ForMember(dto => dto.MailFireAndHire,
                    opt => opt.MapFrom(src => src.MailFireAndHire))
                .ForMember(dto => dto.MailFireAndHireToCustomMailAddress,
                    opt => opt.MapFrom(src => src.MailFireAndHireToCustomMailAddress))
                .ForMember(dto => dto.MailFinishedWork,
                    opt => opt.MapFrom(src => src.MailFinishedWork))
                .ForMember(dto => dto.MailFinishedWorkCustomMailAddress,
                    opt => opt.MapFrom(src => src.MailFinishedWorkCustomMailAddress))
                .ForMember(dto => dto.MailAutomaticallyClosedEntry,
                    opt => opt.MapFrom(src => src.MailAutomaticallyClosedEntry))
                .ForMember(dto => dto.MailAutomaticallyClosedEntryToCustomMailAddress,
                    opt => opt.MapFrom(src => src.MailAutomaticallyClosedEntryToCustomMailAddress))
                .AssertConfigurationIsValid(new AutomatedMailsDto());

            // The reverse map targets the interface, so its configuration check uses an
            // AutomatedMailsStub as the sample destination. Names such as
            // MailMonthEndClosingCustomMailAddress and MailFinishedWorkCustomMailAddress lack "To"
            // on both sides, so renaming one requires changing both types and both maps.
            Mapper.CreateMap<AutomatedMailsDto, IAutomatedMails>()
                .ForMember(dto => dto.MailCoreTimeViolation,
                    opt => opt.MapFrom(src => src.MailCoreTimeViolation))
                .ForMember(dto => dto.MailCoreTimeViolationToCustomMailAddress,
                    opt => opt.MapFrom(src => src.MailCoreTimeViolationToCustomMailAddress))
                .ForMember(dto => dto.MailMonthEndClosing,
                    opt => opt.MapFrom(src => src.MailMonthEndClosing))
                .ForMember(dto => dto.MailMonthEndClosingCustomMailAddress,
                    opt => opt.MapFrom(src => src.MailMonthEndClosingCustomMailAddress))
                .ForMember(dto => dto.MailTimeEntryAudit,
                    opt => opt.MapFrom(src => src.MailTimeEntryAudit))
                .ForMember(dto => dto.MailTimeEntryAuditToCustomMailAddress,
                    opt => opt.MapFrom(src => src.MailTimeEntryAuditToCustomMailAddress))
                .ForMember(dto => dto.MailProjectAudit,
                    opt => opt.MapFrom(src => src.MailProjectAudit))
                .ForMember(dto => dto.MailProjectAuditToCustomMailAddress,
                    opt => opt.MapFrom(src => src.MailProjectAuditToCustomMailAddress))
                .ForMember(dto => dto.MailFireAndHire,
                    opt => opt.MapFrom(src => src.MailFireAndHire))
                .ForMember(dto => dto.MailFireAndHireToCustomMailAddress,
                    opt => opt.MapFrom(src => src.MailFireAndHireToCustomMailAddress))
                .ForMember(dto => dto.MailFinishedWork,
                    opt => opt.MapFrom(src => src.MailFinishedWork))
                .ForMember(dto => dto.MailFinishedWorkCustomMailAddress,
                    opt => opt.MapFrom(src => src.MailFinishedWorkCustomMailAddress))
                .ForMember(dto => dto.MailAutomaticallyClosedEntry,
                    opt => opt.MapFrom(src => src.MailAutomaticallyClosedEntry))
                .ForMember(dto => dto.MailAutomaticallyClosedEntryToCustomMailAddress,
                    opt => opt.MapFrom(src => src.MailAutomaticallyClosedEntryToCustomMailAddress))
                .AssertConfigurationIsValid(new AutomatedMailsStub());
        }

        /// <summary>
        /// Extension method that relies on the map from Init. The mapper creates the DTO, so the
        /// caller's IAutomatedMails instance is only read.
        /// </summary>
        public static AutomatedMailsDto ToAutomatedMailsDto(this IAutomatedMails internals)
        {
            return Mapper.Map<IAutomatedMails, AutomatedMailsDto>(internals);
        }

        /// <summary>
        /// Passes a new AutomatedMailsStub as the destination on every call, so the result is
        /// always a fresh stub. It is never an existing settings object updated in place.
        /// </summary>
        public static IAutomatedMails ToAutomatedMails(this AutomatedMailsDto internals)
        {
            return Mapper.Map<AutomatedMailsDto, IAutomatedMails>(internals, new AutomatedMailsStub());
        }

        #endregion
    }
}
