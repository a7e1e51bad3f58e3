/*
 * Discovers, by reflection, the writable public properties of a type that carry a
 * FirebaseAttribute, keyed by the attribute's Name. Results are computed once per type and then
 * served from a static cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace TinyXamarinFirebase.Forms
{
    public static class TypePropertyHelper
    {
        /// <summary>
        /// Filled lazily with one entry per type. The stored dictionaries are returned directly, so
        /// all callers share the same instance.
        /// </summary>
        public static Dictionary<Type, Dictionary<string, (PropertyInfo Field, FirebaseAttribute Attribute)>>
            cache = new Dictionary<Type, Dictionary<string, (PropertyInfo Field, FirebaseAttribute Attribute)>>();

        public static Dictionary<string, (PropertyInfo Field, FirebaseAttribute Attribute)> GetFirebaseProperties<T>()
        {
            return GetFirebaseProperties(typeof(T));
        }

        public static Dictionary<string, (PropertyInfo Field, FirebaseAttribute Attribute)> GetFirebaseProperties(
            System.Type type)
        {
            if (!cache.ContainsKey(type))
            {
                var results = new Dictionary<string, (PropertyInfo Field, FirebaseAttribute Attribute)>();
                // Properties without a setter are skipped even if they carry the attribute.
                foreach (var field in type.GetProperties().Where(d => d.CanWrite))
                {
                    if (field.GetCustomAttribute(typeof(FirebaseAttribute)) is FirebaseAttribute attribute)
                    {
                        // Two properties with the same Name make Add throw, and the type is then
                        // left out of the cache.
                        results.Add(attribute.Name, (field, attribute));
                    }
                }

                cache.Add(type, results);
                return results;
            }

            return cache[type];
        }
    }
}
