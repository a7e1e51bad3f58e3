/*
 * Supplies FAQ entries and conference-room searches from the ICMWWeb FAQ endpoints. FAQ entries go
 * through the cache helper under one fixed key, and the category and question lookups each fetch
 * that cached list again and filter it in memory. Conference rooms bypass the cache helper: they
 * are held in a static list that is filled on first use and then shared by every instance, and
 * Search filters that list by text and category.
 */
using DALNONO.Mobile.Core.Helpers;
using DALNONO.Mobile.Core.Rest;
using DALNONO.Mobile.Core.Rest.Models;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
namespace DALNONO.Mobile.Core.Services
{
    public class FaqService
    {
        private ICacheStorageHelper cacheStorageHelper;
        private const string cacheKey = "faq";

        private readonly ICMWWeb _restService;
        public FaqService(ICMWWeb restService, ICacheStorageHelper cacheStorageHelper)
        {
            this._restService = restService;
            this.cacheStorageHelper = cacheStorageHelper;
        }

        public async Task<IEnumerable<FAQEntity>> GetFaqAsync()
        {
            // The fetch delegate is handed to the cache helper rather than called here, so the
            // REST request happens only when the helper runs it.
            return await cacheStorageHelper.CacheAndGetData(cacheKey, 7, async () =>
                await _restService.FAQ.FAQsAsync());
        }

        public async Task<IEnumerable<string>> GetCategoriesAsync()
        {
            var faq = await GetFaqAsync();
            // Distinct uses the default string comparison, so categories that differ only in case
            // are returned as separate entries.
            return faq.Select(e => e.Category).Distinct();
        }

        public async Task<List<FAQEntity>> GetQuestionsInCategory(string category)
        {
            var faq = await GetFaqAsync();
            // Exact, case-sensitive match on Category.
            return faq.Where(e => e.Category == category).ToList();
        }

        /// <summary>
        /// Static, so rooms loaded by one instance are reused by all others; nothing in this class
        /// clears it once filled.
        /// </summary>
        private static List<ConferenceRoomEntity> _conferenceRooms;

        public async Task<List<ConferenceRoomEntity>> Search(string value, ConferenceRoomCategory category)
        {
            if (null == value)
            {
                value = string.Empty;
            }
            // The text is lowered once here and each room field is lowered in the filter, which
            // makes the match case-insensitive; a value of only whitespace skips the text filter
            // below.
            value = value.ToLower();
            if (_conferenceRooms == null)
            {
                _conferenceRooms = await GetConferenceRooms();
            }
            var results = _conferenceRooms.Select(c => c)
                .AsEnumerable();

            if (!string.IsNullOrWhiteSpace(value))
            {
                results = results.Where(c =>
                    c.Building.ToLower().Contains(value) ||
                    c.Room.ToLower().Contains(value) ||
                    c.Name.ToLower().Contains(value) ||
                    c.Floor.ToLower().Contains(value)
                );
            }

            // Each known category keeps only rooms whose List equals a fixed label; any other
            // category value leaves the results unfiltered.
            switch (category)
            {
                case ConferenceRoomCategory.External:
                    results = results.Where(e => e.List == "External meeting rooms");
                    break;
                case ConferenceRoomCategory.Large:
                    results = results.Where(e => e.List == "Large meeting rooms");
                    break;
                case ConferenceRoomCategory.Telepresence:
                    results = results.Where(e => e.List == "Telepresence rooms");
                    break;
                case ConferenceRoomCategory.Video:
                    results = results.Where(e => e.List == "Video conference rooms");
                    break;
                default:
                    break;
            }

            // Drops rooms with a repeated Name, keeping the first one met: if two rooms in
            // different lists are both named Alpha and no category filter applies, only the
            // earlier one is returned. The check scans the growing list for every item.
            var returnMe = new List<ConferenceRoomEntity>();
            foreach (var item in results)
            {
                if (!returnMe.Any(e => e.Name == item.Name))
                    returnMe.Add(item);
            }

            return returnMe;
        }

        public async Task<List<ConferenceRoomEntity>> GetConferenceRooms()
        {
            // Loads from the REST service on the first call only; later calls, including those
            // made through Search, return the same list object.
            if (_conferenceRooms == null)
            {
                _conferenceRooms =
                    (await _restService.FAQ.ConferenceRoomsAsync())
                    .ToList();
            }
            return _conferenceRooms;
        }
    }
}
