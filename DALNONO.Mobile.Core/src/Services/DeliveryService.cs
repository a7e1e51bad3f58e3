/*
 * Talks to a GraphQL backend for deliveries, notifications, service users and substitutes, reusing
 * the request and response handling of GraphQLBase. Each public method pairs one of the stored
 * query or mutation texts with a variables object, wraps them with MakeQuery or MakeMutation, and
 * posts them through GetType, naming the response field under data to deserialize. Queries read
 * below the default viewer field, while mutations and the substitute search name their own
 * top-level field. Every request carries the token from Settings.SmartFlowToken as a bearer
 * header, and a non-success status or a missing data field yields null.
 */
using DALNONO.Mobile.Core.Helpers;
using DALNONO.Mobile.Core.MyDeliveries;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
namespace DALNONO.Mobile.Core.Services
{
    public class DeliveryService : GraphQLBase
    {
        /// <summary>
        /// Resolved once, when the class is first used, and handed to the base constructor as the
        /// endpoint every request is posted to.
        /// </summary>
        private static readonly string GRAPH_QL_URL = BackendAddress.Resolve("https://graphapi.example/graph");
        /// <summary>
        /// Asks for at most 50 notifications of the viewer, each with its service user, event date
        /// and consignment, including the consignment's delivery and current locations;
        /// GetNotificationsAsync reads the viewer object into DeliveryNotifications.
        /// </summary>
        string notificationQueryContent = @"{
            viewer {
                notifications(first:50) {
                    totalCount
                    items {
                        id,
                        type,
                        status,
                        serviceUser {
                            id,
                            firstName,
                            lastName,
                            phoneNumber,
                            referenceId,
                            status,
                            email
                        }
                        eventDate,
                        consignment {
                            id,
                            type,
                            url,
                            registeredDate,
                            status,
                            forwarder,
                            consignmentNumber,
                            customFields,
                            requirePin,
                            referenceNumber,
                            deliveryLocation {
                                id,
                                description,
                                referenceId,
                                requiredPin,
                                enablePinCodes
                                name
                            }
                            currentLocation {
                                id,
                                name
                            },
                        deliveryLocation {
                            id,
                            description,
                            referenceId,
                            requiredPin,
                            enablePinCodes
                            name
                        }
                        }
                    }
                }
            }
        }";

        /// <summary>
        /// Asks for at most 50 consignments of the viewer with their notifications, receiver,
        /// current location and delivery location; GetDeliveriesAsync reads the viewer object into
        /// Deliveries.
        /// </summary>
        string consignmentQueryContent = @"{
            viewer {
                consignments(first:50) {
                    totalCount
                    items {
                        id,
                        type,
                        url,
                        consignmentNumber,
                        forwarder,
                        requirePin,
                        status,
                        customFields,
                        notifications {
                            items {
                              id
                              status
                              type
                              eventDate
                            }
                        },
                        registeredDate,
                        receiverUser {
                            id,
                            firstName,
                            lastName,
                            phoneNumber,
                            referenceId,
                            status,
                            email
                        }
                        currentLocation {
                            id,
                            name
                        }
                        deliveryLocation {
                            id,
                            description,
                            referenceId,
                            requiredPin,
                            enablePinCodes
                            name
                        }
                    }
                }
            }
        }";

        /// <summary>
        /// Declares the non-null variables $id and $query, so the JSON sent with it must hold
        /// properties named exactly id and query, as SubSearchVariables provides; it returns at
        /// most 20 matching service users of the contract.
        /// </summary>
        string substituteQueryString = @"query ($id:Int!, $query:String!) {
              contract(id: $id) {
                serviceUsers(first: 20, query: $query) {
                  items {
                    firstName
                    lastName
                    id
                  }
                }
              }
            }
            ";

        /// <summary>
        /// Reads the viewer's app and email notification flags together with the viewer's service
        /// users, each with its contract and up to 10 of that contract's service users, its
        /// assignee and the assignment end date.
        /// </summary>
        string serviceUsersQueryContent = @"{
              viewer {
                notifyByApp,
                notifyByEmail,
                serviceUsers {
                  items {
                    contract {
                      id
                      name
                      serviceUsers(first:10) {
                        items {
                          id
                          firstName
                          lastName
                        }
                      }
                    }
                    id,
                    firstName
                    lastName
                    assignee {
                      id
                      firstName
                      lastName
                    }
                    assigneeEndDate
                    isAssignee
                    phoneNumber
                    referenceId        
                    status
                  }
                }
              }
            }";

        /// <summary>
        /// Each mutation text names its operation (archive, removeSub, addSub, setApp, setEmail),
        /// and the same name is passed to MakeMutation as operationName, so renaming one without
        /// the other leaves the server unable to find the operation.
        /// </summary>
        string archiveMutation = @"
            mutation archive($id:Int!) {
              archiveNotification(input:{id:$id}){
                id
              }
            }
        ";


        string removeSubMutation = @"
            mutation removeSub($id:Int!) {
             removeAssignee(input: {serviceUserId:$id}){
               id
             }
            }
        ";

        /// <summary>
        /// Declares two variables, so the object sent with it must serialize to properties named
        /// serviceUserId and userId.
        /// </summary>
        string addSubMutation = @"
            mutation addSub($serviceUserId:Int!, $userId:Int!) {
             
              setAssignee(input: {serviceUserId: $serviceUserId, assigneeId: $userId}){
                id
              }

            }";

        /// <summary>
        /// Both notification mutations return both flags, so the caller sees the current app and
        /// email settings after either change.
        /// </summary>
        string setAppMutation = @"
            mutation setApp($value: Boolean) {
              setAppNotifications(input: {value: $value}) {
                notifyByApp,
                notifyByEmail,
              }
            }";

        string setEmailMutation = @"
            mutation setEmail($value: Boolean) {
              setEmailNotifications(input: {value: $value}) {
                notifyByApp,
                notifyByEmail,
              }
            }";


        public DeliveryService() : base(GRAPH_QL_URL)
        {
        }

        /// <summary>
        /// Replaces the empty token of GraphQLBase; GetType reads it for the Authorization header
        /// of each request, so a token change in Settings applies from the next call on.
        /// </summary>
        public override string GetBearerToken()
        {
            return Settings.SmartFlowToken;
        }

        public async Task<ArchiveVariables> RemoveSubstitute(long contractId)
        {
            // The value passed as contractId is sent as $id, which the mutation uses as
            // serviceUserId; the result is read from the removeAssignee field under data.
            var query = DeliveryService.MakeMutation(removeSubMutation, "removeSub", new ArchiveVariables() { Id = contractId });
            return await GetType<ArchiveVariables>(query, "removeAssignee");
        }

        public async Task<ArchiveVariables> SetSubstitute(long contractId, long id)
        {
            // contractId fills the serviceUserId variable, and id becomes the assignee. Returns
            // null when the response has no data or the HTTP status is not a success.
            var variables = new SubVariables() { ServiceUserId = contractId, SubstituteId = id };
            var query = DeliveryService.MakeMutation(addSubMutation, "addSub", variables);
            return await GetType<ArchiveVariables>(query, "setAssignee");
        }

        public async Task<ArchiveVariables> ArchiveNotificationAsync(long id)
        {
            // ArchiveVariables serves both as the variables sent and as the type the
            // archiveNotification result, holding the archived id, is read into.
            var query = DeliveryService.MakeMutation(archiveMutation, "archive", new ArchiveVariables() { Id = id });
            return await GetType<ArchiveVariables>(query, "archiveNotification");
        }

        public async Task<NotificationResponse> SetNotificationsByEmailAsync(bool value)
        {
            // The field name passed to GetType must equal the mutation's top-level field, here
            // setEmailNotifications, or the result comes back null.
            var query = DeliveryService.MakeMutation(setEmailMutation, "setEmail", new NotificationVariables() { Value = value });
            return await GetType<NotificationResponse>(query, "setEmailNotifications");
        }

        public async Task<NotificationResponse> SetNotificationsByAppAsync(bool value)
        {
            var query = DeliveryService.MakeMutation(setAppMutation, "setApp", new NotificationVariables() { Value = value });
            return await GetType<NotificationResponse>(query, "setAppNotifications");
        }

        public async Task<DeliveryNotifications> GetNotificationsAsync(Action<DeliveryNotifications> onUpdate)
        {
            // Posted with no variables, so the body carries variables as null; data.viewer of the
            // response is what becomes DeliveryNotifications.
            var query = DeliveryService.MakeQuery(notificationQueryContent);
            return await GetType<DeliveryNotifications>(query);
        }

        public async Task<ServiceUsersContainer> GetServiceUsersAsync(Action<ServiceUsersContainer> onUpdate)
        {
            // Same path as the other viewer queries: data.viewer, including the two notification
            // flags, is read into ServiceUsersContainer.
            var query = DeliveryService.MakeQuery(serviceUsersQueryContent);
            return await GetType<ServiceUsersContainer>(query);
        }

        public async Task<Deliveries> GetDeliveriesAsync(Action<Deliveries> onUpdate)
        {
            var query = DeliveryService.MakeQuery(consignmentQueryContent);
            return await GetType<Deliveries>(query);
        }

        public async Task<List<SubstituteUser>> QuerySubstituteUsersAsync(long contractId, string filterText)
        {
            // A null filter becomes an empty string because the query declares $query as a
            // non-null String.
            var variables = new SubSearchVariables() { Id = contractId, Query = filterText ?? "" };
            var query = DeliveryService.MakeQuery(substituteQueryString, variables);
            // Reads data.contract rather than viewer; the null-conditional chain returns null when
            // the response, its result object or the item list is missing.
            var result = await GetType<SubstitutesQueryResult>(query, "contract");
            return result?.Result?.Items;
        }
    }
}
