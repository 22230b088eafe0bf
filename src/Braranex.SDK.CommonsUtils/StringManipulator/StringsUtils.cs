namespace Braranex.SDK.CommonsUtils
{
    /// <summary>
    /// Contains utility operations relative to strings.
    /// </summary>
    public static class StringsUtils
    {
        /// <summary>
        /// Comapare s1 and s2 and return the index of letter that break the two strings.
        /// If the two string are equal the -1 is returned
        /// If one of thestring is null then returned value is zero
        /// </summary>
        /// <param name="s1"></param>
        /// <param name="s2"></param>
        /// <returns></returns>
        public static int CompareAndGetFirstBreakIndex(string s1, string s2)
        {
            if (s1 == null || s2 == null)
                return 0;

            for (int i = 0; i < s1.Length && i < s2.Length; i++)
            {
                if (s1[i] != s2[i])
                    return i;
            }

            if (s1.Length == s2.Length)
                return -1;

            if (s1.Length >= s2.Length)
                return s2.Length;

            return s1.Length;
        }

    }
}
