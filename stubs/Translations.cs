// Stand-in for the maker's HP.SupportFramework.Localization.Translations, which can't be had.
// It reads the key=value lines of Translations.txt, shipped beside this assembly.
namespace HP.SupportFramework.Localization
{
    using System.Collections.Generic;
    using System.IO;

    public class Translations
    {
        private static Translations instance;
        private readonly Dictionary<string, string> strings = new Dictionary<string, string>();

        private Translations()
        {
            string file = Path.Combine(Path.GetDirectoryName(typeof(Translations).Assembly.Location), "Translations.txt");
            foreach (string line in File.ReadAllLines(file))
            {
                int equals = line.IndexOf('=');
                if (equals > 0)
                {
                    strings[line.Substring(0, equals)] = line.Substring(equals + 1);
                }
            }
        }

        /// <summary>
        /// The strings, read from the file on first use.
        /// </summary>
        public static Translations Instance
        {
            get { return instance ?? (instance = new Translations()); }
        }

        /// <summary>
        /// The text for key. An unknown key throws KeyNotFoundException.
        /// </summary>
        public string GetTranslationFromKey(string key)
        {
            return strings[key];
        }
    }
}
