// Stands in for TinyXamarinFirebase's FirebaseAttribute.
using System;

namespace TinyXamarinFirebase
{
    /// <summary>
    /// Names the store field a property is kept under.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class FirebaseAttribute : Attribute
    {
        public string Name { get; set; }
    }
}
