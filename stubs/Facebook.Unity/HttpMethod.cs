// Stand-in for the Facebook SDK's Graph request method (namespace Facebook.Unity).
namespace Facebook.Unity {
    public enum HttpMethod {
        GET,
        POST,
    }
}
