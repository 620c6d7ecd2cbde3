namespace Resource.Utils
{
    /// <summary>
    /// Helpers for strings.
    /// </summary>
    public static class StringUtils
    {
        /// <summary>
        /// aText without the run of aCharacter at its start (e.g. "007" and '0' give "7").
        /// </summary>
        public static string RemoveLeadingCharacters(string aText, char aCharacter)
        {
            return string.IsNullOrEmpty(aText) ? aText : aText.TrimStart(aCharacter);
        }
    }
}
