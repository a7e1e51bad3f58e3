/*
 * Node in a tree of service points. Parent links upward one step, and ParentTrail holds a list of
 * ServicePoint objects. It carries a type, a contract, properties and an optional QR code. Every
 * field may be null, because the constructor defaults all arguments to null.
 */
using System.Collections.Generic;
using System.Collections;
using Newtonsoft.Json;

namespace DALNONO.Mobile.Core.Rest.Models
{
    public class ServicePoint
    {
        public ServicePoint() { }
        public ServicePoint(int? id = null, string name = null, Contract contract = null, ServicePointType type = null, IList<Property> properties = null, QrCode qrCode = null, ServicePoint parent = null, IList<ServicePoint> parentTrail = null)
        {
            Id = id;
            Name = name;
            Contract = contract;
            Type = type;
            Properties = properties;
            QrCode = qrCode;
            Parent = parent;
            ParentTrail = parentTrail;
        }

        /// <summary>
        /// Nullable so an absent id reads as null rather than 0.
        /// </summary>
        [JsonProperty(PropertyName = "Id")]
        public int? Id { get; set; }
        [JsonProperty(PropertyName = "Name")]
        public string Name { get; set; }
        [JsonProperty(PropertyName = "Contract")]
        public Contract Contract { get; set; }
        [JsonProperty(PropertyName = "Type")]
        public ServicePointType Type { get; set; }
        [JsonProperty(PropertyName = "Properties")]
        public IList<Property> Properties { get; set; }
        [JsonProperty(PropertyName = "QrCode")]
        public QrCode QrCode { get; set; }
        /// <summary>
        /// Recursive link; null marks a node with no parent in the received data.
        /// </summary>
        [JsonProperty(PropertyName = "Parent")]
        public ServicePoint Parent { get; set; }
        /// <summary>
        /// The private setter means only the constructor or Json.NET populates this list.
        /// </summary>
        [JsonProperty(PropertyName = "ParentTrail")]
        public IList<ServicePoint> ParentTrail { get; private set; }
    }
}
