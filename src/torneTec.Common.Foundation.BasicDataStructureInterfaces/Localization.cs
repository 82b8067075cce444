using System.Collections.Generic;
using System.Linq;

namespace torneTec.Common.Foundation.BasicDataStructureInterfaces
{
    /// <summary>
    /// Localizes texts by their default text, the static environment (where the text is used) and
    /// the dynamic environment. Translations are registered per default text and environment, and
    /// may be for one kind of text only (a caption, a description); a text with none keeps its
    /// default. Arguments after the environments are appended.
    /// </summary>
    public static class Localization
    {
        static readonly Dictionary<string, string> translations = new Dictionary<string, string>();

        public static void AddTranslation(string defaultText, string staticEnv, string translation, string kind = null)
        {
            lock (translations)
            {
                translations[staticEnv + "\n" + (kind == null ? string.Empty : kind + "\n") + defaultText] = translation;
            }
        }

        public static object Localize(string defaultText, string staticEnv, string dynEnv, string kind)
        {
            lock (translations)
            {
                string t;
                return translations.TryGetValue(staticEnv + "\n" + kind + "\n" + defaultText, out t) || translations.TryGetValue(staticEnv + "\n" + defaultText, out t) ? t : defaultText;
            }
        }

        public static object Localize(object input, string staticEnv, string dynEnv, string kind, params object[] args)
        {
            string t = (string)Localize(input?.ToString(), staticEnv, dynEnv, kind);
            return args == null || args.Length == 0 ? t : t.Contains("{0}") ? string.Format(t, args) : t + string.Concat(args.Select(a => a?.ToString()));
        }

        /// <summary>The localized text of a typed input (a caption, a name), by its text.</summary>
        public static string LocalizeTypedDefault(object input, string type, string staticEnv, string dynEnv)
        {
            return input == null ? null : (string)Localize(input.ToString(), staticEnv, dynEnv, type);
        }

        /// <summary>The localized text of a typed input in a dynamic environment, of the kind given, with its arguments.</summary>
        public static string LocalizeTyped1(object input, string type, string staticEnv, string dynEnv, string kind, params object[] args)
        {
            return input == null ? null : (string)Localize(input, staticEnv, dynEnv, kind, args);
        }

        public static string LocalizeDefault(this string defaultKey, string component, string dynEnv = null, params object[] args)
        {
            string t = (string)Localize(defaultKey, component, dynEnv, "Text");
            return args == null || args.Length == 0 ? t : t + string.Concat(args.Select(a => a?.ToString()));
        }
    }
}
