namespace BRIDATOR.FENREVO.CommonLibraries.ApiClient
{
    /// <summary>
    /// The HTTP methods handed to <see cref="ServiceBase"/> when a request is created
    /// </summary>
    public static class RequestMethod
    {
        public const string GET = "GET";
        public const string POST = "POST";
        public const string PUT = "PUT";
        public const string DELETE = "DELETE";
    }
}
