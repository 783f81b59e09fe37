namespace Ixlevia.BusinessLogic
{
    using Windows.ApplicationModel.Resources;

    /// <summary>
    /// Texts of Strings/&lt;language&gt;/Resources.resw; arguments fill the text's placeholders.
    /// </summary>
    public static class LocalizedStrings
    {
        public static string GetString(string key, params object[] args)
        {
            string text = ResourceLoader.GetForViewIndependentUse().GetString(key);

            return args.Length == 0 ? text : string.Format(text, args);
        }
    }
}
