namespace LordaRix
{
    /// <summary>
    /// The program's own command line. Every switch is case-insensitive and takes the argument
    /// after it as its value where it has one.
    /// </summary>
    internal class Parser
    {
        public static string context = string.Empty;
        public static string search = string.Empty;
        public static bool doNotneedencode = false;
        public static bool IsUsingCCC = false;
        private static string ccc = string.Empty;
        public static bool IsSendingSerialNumber = false;
        public static string serialNumber = string.Empty;
        public static string url = string.Empty;
        public static string redirect = string.Empty;
        public static string guide = string.Empty;

        /// <summary>
        /// The country given with -ccc.
        /// </summary>
        public static string GetCCC()
        {
            return ccc;
        }

        /// <summary>
        /// Sets every value afresh from args. An unknown switch is ignored.
        /// </summary>
        public static void Parse(string[] args)
        {
            context = search = ccc = serialNumber = url = redirect = guide = string.Empty;
            doNotneedencode = IsUsingCCC = IsSendingSerialNumber = false;
            for (int i = 0; i < args.Length; i++)
            {
                string value = (i + 1 < args.Length) ? args[i + 1] : string.Empty;
                switch (args[i].ToLowerInvariant())
                {
                    case "-context": context = value; i++; break;
                    case "-search": search = value; i++; break;
                    case "-noencode": doNotneedencode = true; break;
                    case "-ccc": IsUsingCCC = true; ccc = value; i++; break;
                    case "-serial":
                        IsSendingSerialNumber = true;
                        // The number is optional: a following switch is left for the loop.
                        if (!value.StartsWith("-"))
                        {
                            serialNumber = value;
                            i++;
                        }
                        break;
                    case "-url": url = value; i++; break;
                    case "-redirect": redirect = value; i++; break;
                    case "-guide": guide = value; i++; break;
                }
            }
        }
    }
}
