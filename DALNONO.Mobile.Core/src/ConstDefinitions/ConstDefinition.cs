/*
 * Static endpoints and keys shared by the app; GRAPH_QL_URL is built from BackendUri, with the Uri
 * turned into text by ToString().
 */
using System;
using DALNONO.Mobile.Core.Helpers;

namespace DALNONO.Mobile.Core.ConstDefinitions
{
    public class ConstDefinition
    {
        /// <summary>
        /// Keep this above GRAPH_QL_URL. Static initializers run top to bottom, so if it were
        /// declared later it would be null and GRAPH_QL_URL would be just "graphql". Its address
        /// also needs a trailing slash for the join to work.
        /// </summary>
        public static Uri BackendUri = new Uri(BackendAddress.Resolve("https://workplaceapi.example/"));

        public static string ServicePortalAPIKey = "YOUR_SERVICE_PORTAL_API_KEY";

        public static Uri ServicePortalUri = new Uri(BackendAddress.Resolve("https://serviceportal.example/api/service-portal/"));

        /// <summary>
        /// url for GraphQL
        /// </summary>
        public static string GRAPH_QL_URL = BackendUri + "graphql";

        public static string ApiManagementService = "https://apimanagement.example";
        public static string ApiManagementServiceHeaderKey = "YOUR_API_MANAGEMENT_HEADER_KEY";

        public static string Auth0domain = "identity.example";
        public static string PeopleAtObterexSubscriptionKey = "YOUR_PEOPLE_SUBSCRIPTION_KEY";
    }
}
