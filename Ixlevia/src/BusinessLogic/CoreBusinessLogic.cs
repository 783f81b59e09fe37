/*
 * Connects the app to its address search web service and to several Windows features. It builds
 * authentication tokens from local settings, the signed-in Windows user and the device's hardware
 * token, then checks login and registration with the service. Both tokens are static and shared by
 * every instance. CheckLogin, Register, GetUwpUser and error reporting read LoginToken, which only
 * Initialize sets, so Initialize must run first. Calls to the service catch any exception, open an
 * error e-mail to support through SendError and return a fallback value. The class also registers
 * and removes the caller lookup background task that answers phone call origin requests.
 */
namespace Ixlevia.BusinessLogic
{
    using AddressSearch.Uwp.IxleviaService;
    using Ixlevia.AddressSearch.Uwp;
    using Ixlevia.BackgroundTasks;
    using Model;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Windows.ApplicationModel;
    using Windows.ApplicationModel.Background;
    using Windows.ApplicationModel.Calls.Background;
    using Windows.ApplicationModel.Calls.Provider;
    using Windows.ApplicationModel.Chat;
    using Windows.ApplicationModel.Email;
    using Windows.Globalization;
    using Windows.Storage;
    using Windows.Storage.Streams;
    using Windows.System;
    using Windows.System.Profile;
    using Windows.UI.Popups;

    public class CoreBusinessLogic
    {
        #region Properties

        /// <summary>
        /// Set only by Initialize. It holds the locally built identity (e-mail, Windows user names,
        /// hardware id, client version) that is sent with each service call here. Because it is
        /// static, a later Initialize on any instance replaces it for all of them.
        /// </summary>
        public static AuthenticationToken LoginToken { get; private set; }
        /// <summary>
        /// Set only by CheckLogin, after the service answers Ok and returns a non-null user. Until
        /// then it is null, which is why SendUserInfo falls back to LoginToken.
        /// </summary>
        public static AuthenticationToken FullToken { get; private set; }

        private static string SupportEmail => "support@helpdesk.example";

        #endregion Properties

        #region Methods

        #region Init

        /// <summary>
        /// Without an argument, the e-mail comes from the stored app settings, loaded by
        /// settings.Initialize before EmailAddress is read. The resulting LoginToken has a null
        /// language and agent id 0, and CheckLogin fills in both in FullToken.
        /// </summary>
        public async Task Initialize(string emailAddress = null)
        {
            if (emailAddress == null)
            {
                AppSettings settings = new AppSettings();
                settings.Initialize();
                emailAddress = settings.EmailAddress;
            }

            LoginToken = await CreateToken(emailAddress);
        }

        public static string GetClientVersion()
        {
            Package package = Package.Current;
            PackageId packageId = package.Id;

            return $"{packageId.Version.Major}.{packageId.Version.Minor}.{packageId.Version.Build}.{packageId.Version.Revision}";
        }

        /// <summary>
        /// Returns null after opening the error e-mail when the call fails, so callers must accept
        /// a null version.
        /// </summary>
        public async Task<string> GetServerVersion()
        {
            string serverVersion;

            try
            {
                serverVersion = await new AddressSearchServiceClient().GetVersionAsync();
            }
            catch (Exception e)
            {
                await SendError(e);
                return null;
            }

            return serverVersion;
        }

        public string GetServerAddress()
        {
            // Reads the endpoint address from a fresh client without calling the service, so this
            // reflects the configured endpoint.
            return new AddressSearchServiceClient().Endpoint.Address.ToString();
        }

        /// <summary>
        /// Always starts from the Windows user's names and fills in the hardware id and client
        /// version. E-mail and language are set only when an e-mail is given, and the agent id
        /// defaults to 0.
        /// </summary>
        private async Task<AuthenticationToken> CreateToken(string eMailAddress = null, string language = null, int agentId = 0)
        {
            AuthenticationToken token = new AuthenticationToken();

            if (eMailAddress == null)
            {
                // GetPlatformUser returns null when no locally authenticated user exists. In that
                // case the token gets a user without names, here and in the else branch.
                token.User = await GetPlatformUser() ?? new UwpUser();
            }
            else
            {
                token.User = await GetPlatformUser() ?? new UwpUser();
                token.User.Email = eMailAddress;
                token.User.Language = language;
            }

            token.AgentId = agentId;
            token.Ashwid = GetAshwid();
            token.ClientVersion = GetClientVersion();

            return token;
        }

        public async Task<AuthenticationToken.LoginResult> CheckLogin()
        {
            AuthenticationToken.LoginResult result;

            try
            {
                // The check sends LoginToken, the local identity. FullToken is built only when the
                // service answers Ok.
                result = await new AddressSearchServiceClient().CheckLoginAsync(LoginToken);

                if (result == AuthenticationToken.LoginResult.Ok)
                {
                    // get latest language and agent id
                    UwpUser user = await new AddressSearchServiceClient().GetUserAsync(LoginToken);

                    if (user != null)
                    {
                        // get new token with new language and agent id
                        FullToken = await CreateToken(CoreBusinessLogic.LoginToken.User.Email, user.Language, user.AgentId);
                        FullToken.User = await GetUwpUser(); // get full user
                    }
                }
            }
            catch (Exception e)
            {
                await SendError(e);
                // Any exception, network errors included, counts as no connection after the
                // support e-mail has been opened.
                result = AuthenticationToken.LoginResult.NoConnection;
            }

            return result;
        }

        /// <summary>
        /// Fetches the user record for LoginToken from the service. On any failure it opens the
        /// error e-mail and returns null.
        /// </summary>
        public async Task<UwpUser> GetUwpUser()
        {
            try
            {
                AddressSearchServiceClient service = new AddressSearchServiceClient();

                return await service.GetUserAsync(LoginToken);
            }
            catch (Exception e)
            {
                await SendError(e);
            }

            return null;
        }

        public async Task<AuthenticationToken.RegisterResult> Register(string eMail)
        {
            AuthenticationToken.RegisterResult result;

            try
            {
                // Changes the shared LoginToken in place, so the new address also appears in later
                // calls, in tokens built by CheckLogin and in error e-mails.
                LoginToken.User.Email = eMail;

                AddressSearchServiceClient service = new AddressSearchServiceClient();

                result = await service.RegisterAsync(LoginToken);
            }
            catch (Exception e)
            {
                await SendError(e);
                // Service failures are reported as Failed, so callers cannot tell them apart
                // from a real refusal.
                result = AuthenticationToken.RegisterResult.Failed;
            }

            return result;
        }

        public async Task ChangeLanguage(UwpUser user = null)
        {
            try
            {
                if (user == null)
                {
                    user = await new AddressSearchServiceClient().GetUserAsync(LoginToken);
                }

                // Sets the app-wide language override to the user's language; when no user is
                // given, the record for LoginToken is fetched first. A null reply makes this
                // access throw, which lands in the catch and opens the error e-mail.
                ApplicationLanguages.PrimaryLanguageOverride = user.Language;
            }
            catch (Exception e)
            {
                await SendError(e);
            }
        }

        /// <summary>
        /// Only opens the system compose window with the message filled in, and the user still
        /// decides whether to send it. fileName names a file inside the installed package folder,
        /// which is attached under its own file name.
        /// </summary>
        public static async Task SendEmail(string recipient, string messageBody, string subject = null, string fileName = null)
        {
            EmailMessage message = new EmailMessage();

            // Attach file
            if (fileName != null)
            {
                StorageFolder package = Package.Current.InstalledLocation;

                // GetFileAsync throws when the file is not in the package folder, so a wrong
                // fileName ends this method before the compose window opens.
                StorageFile file = await package.GetFileAsync(fileName);

                if (file != null)
                {
                    RandomAccessStreamReference imageStreamRef = RandomAccessStreamReference.CreateFromFile(file);
                    EmailAttachment attachment = new EmailAttachment(file.Name, imageStreamRef);
                    message.Attachments.Add(attachment);
                }
            }

            message.To.Add(new EmailRecipient(recipient));
            message.Body = messageBody;


            if (subject != null)
            { 
                message.Subject = subject;
            }

            await EmailManager.ShowComposeNewEmailAsync(message);
        }

        /// <summary>
        /// Opens the SMS compose window with only the recipient filled in; nothing is sent without
        /// the user.
        /// </summary>
        public static async Task SendSms(string recipient)
        {
            ChatMessage message = new ChatMessage();
            message.Recipients.Add(recipient);

            await ChatMessageManager.ShowComposeSmsMessageAsync(message);
        }

        /// <summary>
        /// Reads the package-specific hardware token id, requested without a nonce, into a byte
        /// array. For example, bytes 0x0A and 0xFF give "0A-FF" by default or "Cv8=" as Base64.
        /// Tokens use the hyphenated form.
        /// </summary>
        public static string GetAshwid(bool asBase64String = false)
        {
            HardwareToken hardwareToken = HardwareIdentification.GetPackageSpecificToken(null);
            IBuffer id = hardwareToken.Id;
            DataReader dataReader = DataReader.FromBuffer(id);
            byte[] buffer = new byte[id.Length];
            dataReader.ReadBytes(buffer);

            return asBase64String ? Convert.ToBase64String(buffer) : BitConverter.ToString(buffer);
        }

        /// <summary>
        /// Takes the first locally authenticated local user, if there is one, and copies its four
        /// name properties. A property that comes back null stays null on the result.
        /// </summary>
        public async Task<UwpUser> GetPlatformUser()
        {
            IReadOnlyList<User> users = await User.FindAllAsync(UserType.LocalUser, UserAuthenticationStatus.LocallyAuthenticated);

            if (users.Count >= 1)
            {
                UwpUser user = new UwpUser();
                User foundUser = users[0];

                user.FirstName = (await foundUser.GetPropertyAsync(KnownUserProperties.FirstName))?.ToString();
                user.LastName = (await foundUser.GetPropertyAsync(KnownUserProperties.LastName))?.ToString();
                user.AccountName = (await foundUser.GetPropertyAsync(KnownUserProperties.AccountName))?.ToString();
                user.DomainName = (await foundUser.GetPropertyAsync(KnownUserProperties.DomainName))?.ToString();

                return user;
            }

            return null;
        }

        /// <summary>
        /// Communication exceptions from the service stack get a "Server not available" subject and
        /// anything else gets "Error occurred". Both subjects add a UTC time stamp in
        /// year-month-day, hour.minute.second:millisecond form.
        /// </summary>
        public static async Task SendError(Exception e)
        {
            string subject = (e is System.ServiceModel.CommunicationException) ? "Server not available" : "Error occurred";

            await SendEmail(SupportEmail, _getErrorMessageEmailBody(e), $@"{subject} [UTC: {DateTime.Now.ToUniversalTime():yyyy-MM-dd, HH.mm.ss:fff}]");
        }

        /// <summary>
        /// Does nothing for a null address. The body starts with blank lines for the user's note,
        /// above a fixed block of the address's fields, so support receives both in one e-mail.
        /// </summary>
        public static async Task SendAddressFailure(Address address)
        {
            if (address != null)
            {
                string subject = $@"Address failure report ({address.AdressId} / {address.Name })";

                System.Text.StringBuilder bodyBuilder = new System.Text.StringBuilder();
                bodyBuilder.AppendLine(@"User note: WRITE HERE YOUR NOTES TO THE SUPPORT (eg. what is wrong with this address...)");
                bodyBuilder.AppendLine();
                bodyBuilder.AppendLine();
                bodyBuilder.AppendLine();
                bodyBuilder.AppendLine(@"=====================================");
                bodyBuilder.AppendLine("DO NOT MODIFY THE BELOW SECTION !");
                bodyBuilder.AppendLine(@"Address data:");
                bodyBuilder.AppendLine(@"=====================================");
                bodyBuilder.AppendLine("AddressId: " + address.AdressId);
                bodyBuilder.AppendLine("Name: " + address.Name);
                bodyBuilder.AppendLine("ErpId: " + address.ErpId);
                bodyBuilder.AppendLine("CustomerId: " + address.CustomerId);
                bodyBuilder.AppendLine("ZipCode: " + address.ZipCode);
                bodyBuilder.AppendLine("Location: " + address.Location);
                bodyBuilder.AppendLine("Phone Primary: " + address.PhoneNumberPrimary);
                bodyBuilder.AppendLine("Phone Secondary: " + address.PhoneNumberSecondary);
                bodyBuilder.AppendLine("Email: " + address.Email);
                bodyBuilder.AppendLine("Note: " + address.Note);
                bodyBuilder.AppendLine();
                bodyBuilder.AppendLine();
                bodyBuilder.AppendLine();
                bodyBuilder.AppendLine();

                await SendEmail(SupportEmail, bodyBuilder.ToString(), subject);
            }
        }

        /// <summary>
        /// Builds the body from the shared LoginToken, the client version, the configured endpoint
        /// address and the exception's stack trace. The exception message itself is not part of it.
        /// </summary>
        private static string _getErrorMessageEmailBody(Exception e)
        {
            // Reads LoginToken.User directly, so this throws if an error is reported before
            // Initialize has completed.
            string message =
                $@"User: [Ashwid: {LoginToken.Ashwid}; Name: {LoginToken.User.FirstName} {LoginToken.User.LastName}; eMail: {LoginToken.User.Email}]{Environment.NewLine}{Environment.NewLine}";

            message +=
                $@"Client Version: {GetClientVersion()}{Environment.NewLine}{Environment.NewLine}";

            message +=
                $@"Server address: {new AddressSearchServiceClient().Endpoint.Address}{Environment.NewLine}{Environment.NewLine}";

            message += $@"Exception:{Environment.NewLine}{e.StackTrace}";

            return message;
        }

        /// <summary>
        /// Runs a fresh Initialize, which rebuilds the shared LoginToken from app settings, and
        /// then asks the service for its version. If that call fails, an error e-mail opens first
        /// and the body shows an empty "Server Version=". FullToken is preferred when an earlier
        /// CheckLogin has set it.
        /// </summary>
        public static async Task SendUserInfo()
        {
            CoreBusinessLogic core = new CoreBusinessLogic();
            await core.Initialize();
            string serverVersion = await core.GetServerVersion();

            string tokenInfo = _formatToken(FullToken ?? LoginToken, serverVersion);

            await SendEmail(SupportEmail, tokenInfo, $"User Info [UTC: {DateTime.Now.ToUniversalTime():yyyy-MM-dd, HH.mm.ss:fff}]");
        }

        /// <summary>
        /// Writes one "Name=value" line per field, in groups separated by blank lines. Privileges
        /// appear as the enum name followed by its integer value in parentheses. token.User must be
        /// non-null here.
        /// </summary>
        private static string _formatToken(AuthenticationToken token, string serverVersion)
        {
            return
                $@"Client Version={token.ClientVersion}{Environment.NewLine}Server Version={serverVersion}{Environment.NewLine}Server address={new AddressSearchServiceClient().Endpoint.Address}{Environment.NewLine}{Environment.NewLine}e-Mail={token.User.Email}{Environment.NewLine}Hardware Id={token.Ashwid}{Environment.NewLine}Agent Id={token.User.AgentId}{Environment.NewLine}{Environment.NewLine}Foreign source={token.User.ForeignSource}{Environment.NewLine}Privilege={token.User.Privileges} ({(int)token.User.Privileges}){Environment.NewLine}Language={token.User.Language}{Environment.NewLine}{Environment.NewLine}Firstname={token.User.FirstName}{Environment.NewLine}Lastname={token.User.LastName}{Environment.NewLine}Account name={token.User.AccountName}{Environment.NewLine}Domain={token.User.DomainName}{Environment.NewLine}{Environment.NewLine}";
        }

        #endregion Init

        #region PhoneCalls

        /// <summary>
        /// The registration name is nameof(CallerLookupTask), and the same name is used for the
        /// duplicate check, so calling this again after a successful registration changes nothing.
        /// Registration needs one of the four allowed background access statuses; any other status
        /// shows the access denied dialog.
        /// </summary>
        public static async Task RegisterCallerTask()
        {
            // If we already have registered the task, do nothing
            if (BackgroundTaskRegistration.AllTasks.Values.Any(taskRegistration => taskRegistration.Name == nameof(CallerLookupTask)))
            {
                return;
            }

            // Otherwise register the caller id task
            BackgroundAccessStatus status = await BackgroundExecutionManager.RequestAccessAsync();

            if (status == BackgroundAccessStatus.AlwaysAllowed || status == BackgroundAccessStatus.AllowedSubjectToSystemPolicy || status == BackgroundAccessStatus.AllowedMayUseActiveRealTimeConnectivity || status == BackgroundAccessStatus.AllowedWithAlwaysOnRealTimeConnectivity)
            {
                BackgroundTaskBuilder cidTaskBuilder = new BackgroundTaskBuilder();

                // CallOriginDataRequest fires when the system asks for caller origin data. The
                // false argument makes the trigger fire repeatedly rather than once.
                PhoneTrigger phoneTrigger = new PhoneTrigger(PhoneTriggerType.CallOriginDataRequest, false);

                cidTaskBuilder.SetTrigger(phoneTrigger);
                // The entry point is the task class's full name, which the system uses to locate
                // and start the task.
                cidTaskBuilder.TaskEntryPoint = typeof(CallerLookupTask).FullName;
                cidTaskBuilder.Name = nameof(CallerLookupTask);

                try
                {
                    BackgroundTaskRegistration taskRegistration = cidTaskBuilder.Register();

                    if (taskRegistration == null)
                    {
                        // Turns a null registration into an exception, so both failure paths show
                        // the same localized dialog.
                        throw new Exception(@"taskRegistration is null.");
                    }
                }
                catch (Exception)
                {
                    // The dialog has a single OK button, which is also the default, so the user
                    // can only acknowledge the failure.
                    MessageDialog registrationFailedDialog = new MessageDialog(LocalizedStrings.GetString("CallerIdRegistrationFailed"));
                    registrationFailedDialog.Commands.Add(new UICommand(LocalizedStrings.GetString("Ok")) { Id = 0 });
                    registrationFailedDialog.DefaultCommandIndex = 0;

                    await registrationFailedDialog.ShowAsync();
                }
            }
            else
            {
                MessageDialog registrationDeniedDialog = new MessageDialog(LocalizedStrings.GetString("CallerIdAccessDenied"));
                registrationDeniedDialog.Commands.Add(new UICommand(LocalizedStrings.GetString("Ok")) { Id = 0 });
                registrationDeniedDialog.DefaultCommandIndex = 0;

                await registrationDeniedDialog.ShowAsync();
            }
        }

        public static async Task UnregisterCallerTask()
        {
            foreach (IBackgroundTaskRegistration taskRegistration in BackgroundTaskRegistration.AllTasks.Values)
            {
                // Matches on typeof(CallerLookupTask).Name, which equals the nameof value
                // used as the registration name in RegisterCallerTask. Only the first match is
                // removed, and Unregister(true) also cancels a running instance.
                if (taskRegistration.Name == typeof(CallerLookupTask).Name)
                {
                    taskRegistration.Unregister(true);
                    break;
                }
            }
        }

        /// <summary>
        /// Opens the system's phone call origin settings page.
        /// </summary>
        public static async Task ShowPhoneCallOriginSettingsUI()
        {
            PhoneCallOriginManager.ShowPhoneCallOriginSettingsUI();
        }

        #endregion PhoneCalls
        #endregion Methods
    }
}
