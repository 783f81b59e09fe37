/*
 * Looks up the incoming caller and reports where the call comes from. The trigger supplies a phone
 * number and a request ID. The number is matched against a JSON contact list read from the app's
 * local cache folder, and the match, or null, is handed to the platform as the call's origin under
 * that request ID. Run holds a deferral so the task stays alive across the asynchronous file read.
 * Any failure in reading, parsing or matching is swallowed and yields no origin.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Windows.ApplicationModel.Background;
using Windows.ApplicationModel.Calls.Background;
using Windows.ApplicationModel.Calls.Provider;
using Windows.Storage;

namespace Ixlevia.BackgroundTasks
{
    public sealed class CallerLookupTask : IBackgroundTask
    {
        /// <summary>
        /// A JSON array of StoredPhoneMetadata in LocalCacheFolder; if the file is absent,
        /// GetFileAsync throws and the lookup returns null.
        /// </summary>
        private const string PHONE_CACHE_FILE = "ixlevia.phones.txt";
        private const string SPACE = " ";

        public async void Run(IBackgroundTaskInstance taskInstance)
        {
            taskInstance.Canceled += OnCanceled;
            var deferral = taskInstance.GetDeferral();

            // This background task will be triggered twice for each phone call: once for querying if the phone number is known, and a second time
            // for matching the request ID that was passed to the PhoneCallOriginDataRequestTriggerDetails object with a call origin object.
            var details = (PhoneCallOriginDataRequestTriggerDetails)taskInstance.TriggerDetails;

            var info = await LocalLookupForCallerData(details.PhoneNumber);
            // info is null when nothing matched or the lookup failed, and is passed on as is.
            PhoneCallOriginManager.SetCallOrigin(details.RequestId, info);

            // Completed only after SetCallOrigin, so the task does not end while the lookup is
            // still pending.
            deferral.Complete();
        }

        private async Task<PhoneCallOrigin> LocalLookupForCallerData(string phoneNumber)
        {
            // Stays null unless GetPhone finds a match, so an exception also leaves the result
            // null.
            PhoneCallOrigin phoneCallOrigin = null;
            try
            {
                var phone = await GetPhone(phoneNumber);
                if (phone != null)
                {
                    phoneCallOrigin = new PhoneCallOrigin()
                    {
                        DisplayName = phone.DisplayName,
                        Location = phone.Location,
                        Category = phone.Category,
                        CategoryDescription = phone.CategoryDescription
                    };
                }
            }
            catch
            {
            }

            return phoneCallOrigin;
        }

        /// <summary>
        /// Cancellation is registered but nothing is done with it.
        /// </summary>
        private void OnCanceled(IBackgroundTaskInstance sender, BackgroundTaskCancellationReason reason)
        {
        }

        private async Task<Phone> GetPhone(string phoneNumber)
        {
            try
            {
                StorageFolder cacheFolder = ApplicationData.Current.LocalCacheFolder;
                var metadataFile = await cacheFolder.GetFileAsync(PHONE_CACHE_FILE);
                var text = await FileIO.ReadTextAsync(metadataFile);
                if (text != null)
                {
                    var phoneList = JsonConvert.DeserializeObject<List<StoredPhoneMetadata>>(text);
                    foreach (var item in phoneList)
                    {
                        // Spaces are stripped on both sides before comparing, so "0123 456"
                        // matches "0123456", while other separators stay. The first matching entry
                        // in list order wins, and an entry whose number is null never matches.
                        if(phoneNumber.Replace(SPACE, string.Empty)==item.PhoneNumberPrimary?.Replace(SPACE, string.Empty) || phoneNumber.Replace(SPACE, string.Empty) == item.PhoneNumberSecondary?.Replace(SPACE, string.Empty))
                        {
                            return new Phone
                            {
                                DisplayName = item.Name,
                                Location=item.Street,
                                CategoryDescription = $"{item.ZipCode} {item.City}, {item.Country}",
                                Category = "Ixlevia"
                            };
                        }
                    }
                }
            }
            catch(Exception)
            {
            }
            return null;
        }
        /// <summary>
        /// Intermediate lookup result, copied field by field into PhoneCallOrigin.
        /// </summary>
        class Phone
        {
            public string DisplayName { get; set; }
            public string Location { get; set; }
            public string Category { get; set; }
            public string CategoryDescription { get; set; }
        }

        /// <summary>
        /// One entry of the cache file, filled by property name on deserialization.
        /// </summary>
        class StoredPhoneMetadata
        {
            public string Name { get; set; }
            public string ErpId { get; set; }
            public string ZipCode { get; set; }
            public string Street { get; set; }
            public string City { get; set; }
            public string Country { get; set; }
            public string PhoneNumberPrimary { get; set; }
            public string PhoneNumberSecondary { get; set; }
            public string InternationVehicleRegistrationCode { get; set; }
        }
    }
}
