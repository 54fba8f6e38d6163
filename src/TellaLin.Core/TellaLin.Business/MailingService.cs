/*
 * Builds and sends HTML mail. SendMail resolves user ids to names and emails through the user
 * service, merges them with plain addresses grouped by address type, fills the HTML template and
 * passes the mail to the mail service client together with the registry. The template comes from a
 * custom file named in the registry when that is enabled and the file exists, otherwise from an
 * embedded resource. SaveMailTemplate writes a new custom file and points the registry at it. Two
 * helpers collect manager recipients: leading users filtered by rights, group and email, and a
 * project's owner plus its permission owners.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using MoreLinq;
using TellaLin.Interfaces.UserService;

namespace TellaLin.Business {
    using System.Text;
    using Dao.Mails;
    using Dao.Projects;
    using Dao.Users;
    using Enums;
    using Enums.Groups;
    using Enums.Mails;
    using Enums.Projects;
    using Enums.Users;
    using Interfaces.MailingService;
    using Module.Infrastructure.DatabaseProvider;
    using PrilaVia.Utils.Logging;

    public class MailingService : BusinessServiceBase, IMailingService {

        public static void InitBindings() {

            // When Mapper.TryRegister returns false for this type's full name, nothing is bound.
            if (!PrilaVia.Utils.Mapping.Mapper.TryRegister(typeof(MailingService).FullName)) {
                return;
            }

            // Consumers of IMailingService get the cached wrapper as a singleton, and this class
            // is handed out only when the wrapper itself is being built, so the cache wraps the
            // real service.
            PrilaVia.Utils.IoC.IoC.Kernel.Bind<IMailingService>().To<CachedServices.CachedMailingService>().InSingletonScope();
            PrilaVia.Utils.IoC.IoC.Kernel.Bind<IMailingService>().To<MailingService>().WhenInjectedInto<CachedServices.CachedMailingService>().InSingletonScope();
        }

        public MailingService(DataAccess.IMailServiceClient mailServiceClient, IUserService userService, Interfaces.ProjectService.IProjectService projectService, IMailServiceRegistry mailServiceRegistry, ITechLogService techLogService, Func<ITellaLinConnection, Common.DataAccess.ITransaction> transactionFunc) : base(techLogService, transactionFunc) {
            this.MailServiceClient = mailServiceClient;
            this.MailServiceRegistry = mailServiceRegistry;
            this.UserService = userService;
            this.ProjectService = projectService;
        }

        protected DataAccess.IMailServiceClient MailServiceClient { get; private set; }

        protected IUserService UserService { get; private set; }

        protected Interfaces.ProjectService.IProjectService ProjectService { get; private set; }

        /// <summary>
        /// Supplies the relay permission, template settings and culture, and SaveMailTemplate
        /// changes its template settings.
        /// </summary>
        protected internal IMailServiceRegistry MailServiceRegistry { get; internal set; }

        public void SendMail(ITellaLinConnection connection, string subject, string body, IEnumerable<IUserMailAddress> userMailAddresses, IEnumerable<IPlainMailAddress> plainMailAddresses, IEnumerable<IMailAttachement> mailAttachements = null) {
            if (userMailAddresses == null) {
                userMailAddresses = new IUserMailAddress[0];
            }

            // A List passed in is used as is, and any other sequence is copied into a list once.
            var userMailAddressList = userMailAddresses as List<IUserMailAddress> ?? new List<IUserMailAddress>(userMailAddresses);

            var plainMailAddressList = plainMailAddresses as List<IPlainMailAddress> ?? new List<IPlainMailAddress>(plainMailAddresses ?? new IPlainMailAddress[0]);

            // When every address is Sender or From, the method returns without logging. Two empty
            // inputs also end here, because All is true on an empty sequence.
            var noReceivers =
                userMailAddressList.All(p => p.MailAddressType == MailAddressType.Sender || p.MailAddressType == MailAddressType.From) &&
                plainMailAddressList.All(p => p.MailAddressType == MailAddressType.Sender || p.MailAddressType == MailAddressType.From);


            if (noReceivers) {
                return;
            }
            // LastRow of int.MaxValue asks for every match in one page.
            var search = new UserSearch {
                UserFiltering = UserFiltering.FilteredUserIds,
                FilteredUserIds = userMailAddressList.Select(um => um.UserId).ToArray(),
                FirstRow = 0,
                LastRow = int.MaxValue
            };

            // The search is skipped when no user ids were given, and a null result counts as no
            // users.
            var foundUsers = (search.FilteredUserIds.Any() ? UserService.SearchUsers(connection, search) : null) ?? new List<IUser>();

            // A user address is dropped without notice when its id was not found or the user has a
            // blank email. The ones kept take the user's name and email but keep the requested
            // address type.
            var finalUserMailAddresses =
                userMailAddressList
                    .Select(address => new {
                        address,
                        foundUser = foundUsers.FirstOrDefault(fu => fu.Id == address.UserId)
                    })
                    .Where(a => a.foundUser != null && !String.IsNullOrWhiteSpace(a.foundUser.Email))
                    .Select(a => new PlainMailAddressStub {
                        DisplayName = a.foundUser.UserName,
                        MailAddressType = a.address.MailAddressType,
                        MailAddress = a.foundUser.Email
                    }).ToList();

            // Asking the lookup for a type it lacks gives an empty sequence, so a missing CC or
            // BCC simply becomes an empty string.
            var allPlainMailAddresses = plainMailAddressList.Concat(finalUserMailAddresses).ToLookup(pm => pm.MailAddressType);

            // Reached when user addresses were given but none resolved to a user with an email,
            // and there are no plain addresses.
            if (!allPlainMailAddresses.Any()) {
                this.LogService.LogWarning(this.GetType(), "Send mail failed: 0 receivers [subject:" + subject + "]");
                return;
            }

            // For example, a mail with only CC recipients is logged here and not sent.
            if (!allPlainMailAddresses.Contains(MailAddressType.To)) {
                this.LogService.LogWarning(this.GetType(), "Send mail failed: receivers, but 0 TO Receiver [subject:" + subject + "]");
                return;
            }

            // Each address becomes "Name <address>", or just the address when the display name is
            // blank, and the entries are joined with semicolons.
            var mail = new MailingStub {
                To = string.Join(";", allPlainMailAddresses[MailAddressType.To].Select(pm => string.IsNullOrWhiteSpace(pm.DisplayName) ? pm.MailAddress : pm.DisplayName + " <" + pm.MailAddress + ">")),
                Cc = string.Join(";", allPlainMailAddresses[MailAddressType.CC].Select(pm => string.IsNullOrWhiteSpace(pm.DisplayName) ? pm.MailAddress : pm.DisplayName + " <" + pm.MailAddress + ">")),
                Bcc = string.Join(";", allPlainMailAddresses[MailAddressType.BCC].Select(pm => string.IsNullOrWhiteSpace(pm.DisplayName) ? pm.MailAddress : pm.DisplayName + " <" + pm.MailAddress + ">")),
                Subject = subject
            };

            // With relay permission, the first From entry becomes the From header. Without it, no
            // From is set and the first From display name is put before the subject instead, so
            // "Report" becomes "Ann: Report".
            if (MailServiceRegistry.SmtpRelayPermission) {
                mail.From = allPlainMailAddresses[MailAddressType.From].Select(pm => string.IsNullOrWhiteSpace(pm.DisplayName) ? pm.MailAddress : pm.DisplayName + " <" + pm.MailAddress + ">").FirstOrDefault();
                mail.Sender = null;
            } else {
                var plainFrom = allPlainMailAddresses[MailAddressType.From].FirstOrDefault();
                if (plainFrom?.DisplayName != null) {
                    mail.Subject = plainFrom.DisplayName + ": " + mail.Subject;
                }

                mail.From = null;
                mail.Sender = null;
            }

            // The @RECEIVER value is filled only when exactly one To address has a display name,
            // and is empty otherwise.
            var plainToReceivers = allPlainMailAddresses[MailAddressType.To].Where(pm => !System.String.IsNullOrEmpty(pm.DisplayName)).ToArray();
            var receiver = plainToReceivers.Count() == 1 ? plainToReceivers[0].DisplayName : System.String.Empty;

            // Builds a comma list of the To display names, such as "Ann, Bob, ", and then strips
            // the trailing separator.
            var receivers = allPlainMailAddresses[MailAddressType.To].Where(pm => !System.String.IsNullOrEmpty(pm.DisplayName)).Aggregate(System.String.Empty, (current, receiverAddress) => current + receiverAddress.DisplayName + ", ");
            receivers = receivers.RemoveSuffix(", ");

            // Each sender name is followed by a line break, including the last one.
            var sender = allPlainMailAddresses[MailAddressType.From].Where(pm => !System.String.IsNullOrEmpty(pm.DisplayName)).Aggregate(System.String.Empty, (current, senderAddress) => current + senderAddress.DisplayName + "<br/>");


            var template = LoadMailTemplate();

            // @RECEIVERS must be replaced before @RECEIVER, or the shorter placeholder would match
            // the start of the longer one and leave a stray "S". The unprefixed subject goes into
            // the template.
            template = template.Replace("@SUBJECT", subject).Replace("@RECEIVERS", receivers).Replace("@RECEIVER", receiver).Replace("@CONTENT", body).Replace("@SENDER", sender);
            mail.Content = template;

            if (mailAttachements != null) {
                mail.MailAttachements = new List<IMailAttachement>(mailAttachements);
            }

            this.MailServiceClient.SendMail(this.MailServiceRegistry, mail);
        }

        /// <summary>
        /// Custom file needs a registry, the flag set, a non-empty path and an existing file;
        /// anything else falls back to the embedded resource. With translate set, the text is
        /// translated using the registry's culture.
        /// </summary>
        public string LoadMailTemplate(bool translate = true) {

            if (MailServiceRegistry != null && MailServiceRegistry.UseCustomMailTemplate && !String.IsNullOrEmpty(MailServiceRegistry.MailTemplatePath) && File.Exists(MailServiceRegistry.MailTemplatePath)) {
                var custom = File.ReadAllText(MailServiceRegistry.MailTemplatePath, Encoding.UTF8);

                if (translate) {
                    custom = custom.Translate(MailServiceRegistry.CultureInfo);
                }

                return custom;
            }

            // The resource is looked up in the assembly that holds Factory.
            var templateStream = typeof(Factory).Assembly.GetManifestResourceStream("TellaLin.Business.Resources.MailTemplate.html");

            if (templateStream == null) {
                throw new InvalidDataException("TellaLin.Business.Resources.MailTemplate.html not found.");
            }

            // The whole resource is read into a buffer of the stream's length with a single Read
            // call, then decoded as UTF-8.
            var data = new Byte[templateStream.Length];

            // ReSharper disable once MustUseReturnValue
            templateStream.Read(data, 0, (Int32)templateStream.Length);

            var output = System.Text.Encoding.UTF8.GetString(data);

            if (!translate) {
                return output;
            }

            return output.Translate(MailServiceRegistry.CultureInfo);
        }

        /// <summary>
        /// Does nothing without a registry. Files go to CommonApplicationData under
        /// TellaLin\Templates, named by the current time to the minute, so two saves in the same
        /// minute overwrite one file. Turning the flag off keeps the stored path and the file.
        /// </summary>
        public void SaveMailTemplate(bool useCustomMailTemplate, string customMailTemplate) {
            if (MailServiceRegistry == null) {
                return;
            }

            var templateFolder = Path.Combine(Environment.GetFolderPath(
                                                      Environment.SpecialFolder.CommonApplicationData), @"TellaLin\Templates");

            if (!Directory.Exists(templateFolder)) {
                Directory.CreateDirectory(templateFolder);
            }

            if (useCustomMailTemplate) {
                var path = Path.Combine(templateFolder, "Mail_" + PrilaVia.Utils.TimeHelper.Now().ToString("yyyyMMdd_HHmm") + ".html");

                File.WriteAllText(path, customMailTemplate, Encoding.UTF8);
                MailServiceRegistry.MailTemplatePath = path;
            }

            MailServiceRegistry.UseCustomMailTemplate = useCustomMailTemplate;
        }

        public List<ILeadingUser> GetManagersForMailing(ITellaLinConnection connection, List<Guid> userIds, Boolean onlyDirectManagers) {
            // An empty id list returns an empty result without asking the user service.
            if (!userIds.Any()) {
                return new List<ILeadingUser>();
            }
            // Get the ILeadingUsers depending on the given UserIds
            var allLeadingUsers = this.UserService.GetLeadingUsers(connection, userIds, new List<GroupType> {
                GroupType.Customer,
                GroupType.Group,
                GroupType.User
            });

            // Keeps leaders whose rights are Manager, Proxy or Employee and who have both a group
            // name and an email.
            var filteredLeadingUsers = allLeadingUsers.Where(l => l.LeadingUser.Rights == UserRights.Manager || l.LeadingUser.Rights == UserRights.Proxy || l.LeadingUser.Rights == UserRights.Employee).Where(l => !String.IsNullOrEmpty(l.Group?.GroupName)).Where(l => !String.IsNullOrEmpty(l.LeadingUser.Email)).ToList();

            // Sorts by group type, then leader type, and keeps the first leader for each covered
            // user, so each covered user gets one leader.
            if (onlyDirectManagers) {
                filteredLeadingUsers = filteredLeadingUsers.OrderBy(l => l.Group?.GroupType).ThenBy(l => l.LeaderType).DistinctBy(l => l.CoveredUser.UserId).ToList();
            }

            return filteredLeadingUsers;
        }

        public List<Guid> GetProjectManagersForMailing(ITellaLinConnection connection, Boolean onlyDirectManagers, Guid projectId) {
            var projectManagers = new List<Guid>();

            // An empty project id returns an empty list before any project is loaded.
            if (projectId.IsEmpty()) {
                return new List<Guid>();
            }

            // get the project
            var projectOwnerId = this.ProjectService.LoadProject(connection, projectId, TaskLifeCycle.Active).ProjectOwnerId;
            // An owner id of Guid.Empty is not added.
            if (projectOwnerId != Guid.Empty) {
                projectManagers.Add(projectOwnerId);
            }

            // Loads the project a second time and appends its permission owners.
            if (!onlyDirectManagers) {
                IProject project = this.ProjectService.LoadProject(connection, projectId, TaskLifeCycle.Active);

                if (project.IsNotNull() && project.UserRelations.Count > 0) {
                    // get the managers
                    projectManagers.AddRange(project.UserRelations.Where(pu => pu.MemberType == ProjectMemberType.PermissionOwner).Select(pa => pa.UserId).ToList());
                }
            }

            // Distinct drops the owner when it is also a permission owner, and the owner stays
            // first.
            return projectManagers.Distinct().ToList();
        }
    }
}
