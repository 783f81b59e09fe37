/*
 * Wraps calls to the address search service and keeps a local file cache of phones. Initialize
 * first sets up a CoreBusinessLogic instance and then fills the phone cache. Each service method
 * creates a new client and passes the static CoreBusinessLogic.FullToken. On any exception it
 * reports the error through CoreBusinessLogic.SendError and returns null rather than throwing.
 * GetPhones reads only the JSON file that InitializePhoneCache writes into the app's local cache
 * folder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ixlevia.AddressSearch.Uwp.IxleviaService;
using Ixlevia.Model;
using Windows.Storage;
using System.IO;
using Newtonsoft.Json;

namespace Ixlevia.BusinessLogic
{
    public class AddressBusinessLogic
    {
        /// <summary>
        /// Static, so it is shared by every instance and the phone cache is filled at most once per
        /// process.
        /// </summary>
        private static bool _isPhoneCacheInitialized = false;
        private const string PHONE_CACHE_FILE = "ixlevia.phones.txt";

        private CoreBusinessLogic _coreBusinessLogic;

        /// <summary>
        /// Order matters: the CoreBusinessLogic instance is initialized before the phone cache is
        /// filled with a service call.
        /// </summary>
        public async Task Initialize()
        {
            _coreBusinessLogic = new CoreBusinessLogic();
            await _coreBusinessLogic.Initialize();

            await this.InitializePhoneCache();
        }

        public async Task<ICollection<VisitList>> GetVisitListAsync()
        {
            try
            {
                var proxy = new AddressSearchServiceClient();
                var items = await proxy.GetVisitListsAsync(CoreBusinessLogic.FullToken);
                // Sorted ascending by Date before returning; a null result means the call failed,
                // not that the list is empty.
                return items.OrderBy(i => i.Date).ToList();
            }
            catch (Exception e)
            {
                await CoreBusinessLogic.SendError(e);
                return null;
            }
        }
        public async Task<List<TodoItem>> GetTodoItems()
        {
            try
            {
                var proxy = new AddressSearchServiceClient();
                var items = await proxy.GetTodoItemsAsync(CoreBusinessLogic.FullToken);
                // Sorted ascending by TargetDate; null on failure, like the other service calls.
                return items.OrderBy(i => i.TargetDate).ToList();
            }
            catch (Exception e)
            {
                await CoreBusinessLogic.SendError(e);
                return null;
            }
        }

        /// <summary>
        /// Returns nothing either way, so the caller cannot tell whether marking the item as done
        /// reached the service.
        /// </summary>
        public async Task SetTodoItemToDone(TodoItem item)
        {
            try
            {
                var proxy = new AddressSearchServiceClient();
                await proxy.SetTodoItemToDoneAsync(CoreBusinessLogic.FullToken, item);
            }
            catch (Exception e)
            {
                await CoreBusinessLogic.SendError(e);
            }
        }

        public async Task<ICollection<ContactPerson>> GetContactPersonsAsync(Address searchCriteria)
        {
            try
            {
                var proxy = new AddressSearchServiceClient();
                return await proxy.GetContactPersonsAsync(CoreBusinessLogic.FullToken, searchCriteria);
            }
            catch (Exception e)
            {
                await CoreBusinessLogic.SendError(e);
                return null;
            }
        }

        public async Task<ICollection<Discount>> GetDiscountsAsync(Address address)
        {
            try
            {
                var proxy = new AddressSearchServiceClient();
                return await proxy.GetDiscountsAsync(CoreBusinessLogic.FullToken, address);
            }
            catch (Exception e)
            {
                await CoreBusinessLogic.SendError(e);
                return null;
            }
        }
        private async Task InitializePhoneCache()
        {
            try
            {
                if (_isPhoneCacheInitialized)
                    return;
                
                // The flag is set before the fetch, so a failed fetch or write is reported once
                // and not retried in this process.
                _isPhoneCacheInitialized = true;

                var proxy = new AddressSearchServiceClient();
                // The phone list is materialized here, before any file work, so a failed fetch
                // leaves any existing cache file untouched.
                var phones = (await proxy.GetPhonesAsync(CoreBusinessLogic.FullToken)).ToList();

                var localCache = ApplicationData.Current.LocalCacheFolder;
                StorageFile phoneCacheFile = null;

                // A missing file raises FileNotFoundException, which is swallowed because there is
                // then nothing to delete.
                try
                {
                    phoneCacheFile = await localCache.GetFileAsync(PHONE_CACHE_FILE);
                    if (phoneCacheFile?.IsAvailable == true)
                        await phoneCacheFile.DeleteAsync(StorageDeleteOption.PermanentDelete);
                }
                catch (FileNotFoundException) { }

                
                // With the default collision option, creation throws if a file with this name
                // still exists; the outer catch then reports it.
                phoneCacheFile = await localCache.CreateFileAsync(PHONE_CACHE_FILE);

                await FileIO.WriteTextAsync(phoneCacheFile, JsonConvert.SerializeObject(phones));
            }
            catch (Exception e)
            {
                await CoreBusinessLogic.SendError(e);
            }
        }
        /// <summary>
        /// Falls back to an empty list when the cache file is missing or unreadable, so callers
        /// never get null from a failed read.
        /// </summary>
        public async Task<List<Phone>> GetPhones()
        {
            try
            {
                var localCache = ApplicationData.Current.LocalCacheFolder;
                var phoneCacheFile = await localCache.GetFileAsync(PHONE_CACHE_FILE);
                var phonesJson = await FileIO.ReadTextAsync(phoneCacheFile);

                if (phonesJson != null)
                    return JsonConvert.DeserializeObject<List<Phone>>(phonesJson);
            }
            catch (Exception e)
            {
                await CoreBusinessLogic.SendError(e);
            }

            return new List<Phone>(0);
        }

        /// <summary>
        /// A null criteria is passed through to the service unchanged.
        /// </summary>
        public async Task<ICollection<Address>> GetAddressesAsync(Address searchCriteria = null)
        {
            return await this.SearchAddressesAsync(searchCriteria);
        }

        /// <summary>
        /// Protected, so subclasses can reuse the search directly; it returns null on failure.
        /// </summary>
        protected async Task<ICollection<Address>> SearchAddressesAsync(Address searchCriteria)
        {
            try
            {
                var proxy = new AddressSearchServiceClient();
                return await proxy.GetAddressAsync(CoreBusinessLogic.FullToken, searchCriteria);
            }
            catch (Exception e)
            {
                await CoreBusinessLogic.SendError(e);
                return null;
            }
        }
    }
}
