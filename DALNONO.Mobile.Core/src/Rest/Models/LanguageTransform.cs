/*
 * Converts between country codes, language codes and English language names using two fixed
 * tables. Every lookup returns its input unchanged when no entry matches.
 */
namespace DALNONO.Mobile.Core.Rest.Models
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Language transform.
    /// </summary>
    public static class LanguageTransform
    {
        /// <summary>
        /// Cuntrytos the language.
        /// </summary>
        /// <returns>The language.</returns>
        /// <param name="val">Value.</param>
        public static string GetCuntrytoLanguage(string val)
        {
            // Keys are upper-case and matched exactly, so "SE" gives "sv" while "se" comes back as
            // "se".
            if (CuntrytoLanguageMapping.ContainsKey(val))
            {
                return CuntrytoLanguageMapping[val];
            }

            return val;
        }
        public static string GetName(string val)
        {
            // Looks up by language code, so "fi" gives "Finnish"; any unknown code is returned
            // unchanged.
            if (LanguageMapping.ContainsKey(val))
            {
                return LanguageMapping[val];
            }

            return val;
        }

        public static string GetValue(string val)
        {
            // ContainsValue compares exactly but First ignores case, so "Swedish" gives "sv" while
            // "swedish" fails the check and is returned unchanged.
            if (LanguageMapping.ContainsValue(val))
            {
                return LanguageMapping.First(d => d.Value.Equals(val, System.StringComparison.InvariantCultureIgnoreCase)).Key;
            }

            return val;
        }
        static private Dictionary<string, string> LanguageMapping = new Dictionary<string, string>()
        {
            {"sv", "Swedish"},
            {"fi", "Finnish"},
            {"en", "English"},
            {"da", "Danish"},
            {"nb", "Norwegian"}
        };

        /// <summary>
        /// Denmark maps to "da" and Norway to "nb". No country maps to "en", so English is
        /// reachable only by code or name.
        /// </summary>
        static private Dictionary<string, string> CuntrytoLanguageMapping = new Dictionary<string, string>()
        {
            {"SE", "sv"},
            {"FI", "fi"},
            {"DK", "da"},
            {"NO", "nb"}
        };
    }
}
