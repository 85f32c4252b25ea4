namespace Galdelio.Activation.Client
{
    /// <summary>
    /// An offline activation code is ten parts of ten characters joined by '-', over the 62
    /// characters 0-9, A-Z, a-z. The last character of each part is its check character; in part
    /// ten the ninth character is the part's check and the tenth is the check of the whole code.
    /// A check character is the position-weighted sum of the characters before it, mod 62, so
    /// that a typing mistake marks its own part.
    /// </summary>
    public static class KeyVerifier
    {
        internal const string Alphabet = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";

        /// <summary>
        /// The check character of the first count characters of text, starting the sum at seed.
        /// -1 when one of them is outside the alphabet.
        /// </summary>
        private static int CheckValue(string text, int count, int seed)
        {
            int sum = seed;
            for (int i = 0; i < count; i++)
            {
                int value = Alphabet.IndexOf(text[i]);
                if (value < 0)
                    return -1;
                sum += (i + 1) * value;
            }
            return sum % 62;
        }

        /// <summary>
        /// Checks the first length characters of part as part number index (1 to 10): the index
        /// starts the sum, so a part typed into another box fails. A shorter part is invalid.
        /// </summary>
        public static bool IsValidKey(string part, int length, int index)
        {
            if (part == null || part.Length < length)
                return false;
            int check = CheckValue(part, length - 1, index);
            return check >= 0 && Alphabet.IndexOf(part[length - 1]) == check;
        }

        /// <summary>
        /// Checks every part and then the whole code: the last character is the check of the 99
        /// characters before it, dashes left out.
        /// </summary>
        public static bool IsValidKeyString(string code)
        {
            if (code == null)
                return false;
            string[] parts = code.Split('-');
            if (parts.Length != 10)
                return false;
            for (int i = 0; i < 9; i++)
            {
                if (parts[i].Length != 10 || !IsValidKey(parts[i], 10, i + 1))
                    return false;
            }
            if (parts[9].Length != 10 || !IsValidKey(parts[9], 9, 10))
                return false;
            string all = string.Join("", parts);
            int check = CheckValue(all, 99, 0);
            return check >= 0 && Alphabet.IndexOf(all[99]) == check;
        }
    }
}
