using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DALNONO.Mobile.Core.Services
{
    /// <summary>
    /// Returns a fixed sample message list filtered by time; no network call is made.
    /// </summary>
    public class MessageService
    {
        public MessageService()
        {
        }

        /// <summary>
        /// uses the selected portal id for request
        /// </summary>
        /// <returns></returns>
        public async Task<List<AppMessage>> GetMessagesAsync()
        {

            var messages = await GetMessagesAsync(Helpers.Settings.CurrentPortalName, Helpers.Settings.LastMessageTimeStamp);

            // Saves the newest Sent time so the next parameterless call returns only messages
            // after it.
            var lastMessage = messages.OrderBy(d => d.Sent).LastOrDefault();
            if (lastMessage != null)
            {
                // keep the timestamp to retrieve later
                Helpers.Settings.LastMessageTimeStamp = lastMessage.Sent;
            }
            return messages;
        }

        /// <summary>
        /// uses the selected portal id for request
        /// </summary>
        /// <returns></returns>
        public async Task<List<AppMessage>> GetMessagesAsync(DateTime fromWhen)
        {

            return await GetMessagesAsync(Helpers.Settings.CurrentPortalName, fromWhen);
        }

        /// <summary>
        /// returns sample messages sent after the given time
        /// </summary>
        /// <param name="siteId"></param>
        /// <param name="fromWhen"></param>
        /// <returns></returns>
        public async Task<List<AppMessage>> GetMessagesAsync(string siteId, DateTime fromWhen)
        {
            // DateTime.Parse follows the current culture. Only messages strictly later than
            // fromWhen are kept, so a message exactly at the timestamp is not returned twice.
            var messages = new List<AppMessage>() {
                    new AppMessage(){Message="Test message 1, Find more information in notification center", Sent= DateTime.Parse("2018/08/26 14:00:00")},
                    new AppMessage(){Message="Test message 3, Find more information in notification center", Sent= DateTime.Parse("2018/08/27 08:00:00")},
                    new AppMessage(){Message="Test message 2", Sent= DateTime.Parse("2018/08/26 10:00:00")}
            }.Where(d => d.Sent > fromWhen)
                 .ToList();

            return await Task.FromResult(messages);
        }

    }
}
