namespace ALNOVEX.Mobile.CustomerService.Helpers
{
    /// <summary>
    /// Turns an HTML fragment into a whole page for a StringData web view.
    /// </summary>
    public static class HTMLEx
    {
        public static string GetSource(this string fragment)
        {
            return "<html><head><meta name=\"viewport\" content=\"width=device-width, initial-scale=1\" /></head><body>" + fragment + "</body></html>";
        }
    }
}
