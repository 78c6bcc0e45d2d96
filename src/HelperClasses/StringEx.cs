namespace MistaksInHaramin.HelperClasses
{
    public static class StringEx
    {
        /// <summary>
        /// The text without its HTML, cut to length characters and ended with "..." when longer.
        /// </summary>
        public static string CutString(this string text, int length)
        {
            var plainText = text.RemoveHtml();
            if (plainText.Length > length)
                return plainText.Substring(0, length) + "...";
            return plainText;
        }

        public static string RemoveHtml(this string text)
        {
            return DescriptionParser.RemoveHtml(text);
        }
    }
}
