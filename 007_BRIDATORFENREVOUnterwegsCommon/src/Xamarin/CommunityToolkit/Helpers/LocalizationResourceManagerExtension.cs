namespace Xamarin.CommunityToolkit.Helpers
{
    public static class LocalizationResourceManagerExtension
    {
        public static string GetValue(this LocalizationResourceManager localizationResourceManager, string text,
            params object[] args)
        {
            // The localized value is the format string, so bridator placeholders must match the count
            // of args.
            return string.Format(localizationResourceManager.GetValue(text), args);
        }
    }
}
