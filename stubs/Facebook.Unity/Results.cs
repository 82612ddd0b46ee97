// Stand-in for the Facebook SDK's result types (namespace Facebook.Unity): what a log-in or Graph call answers.
namespace Facebook.Unity {
    public interface IResult {
        string Error { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult {
    }

    public interface IGraphResult : IResult {
    }

    // The only answer the stand-in gives: the request did not happen, with the reason in Error.
    class NotAvailableResult : ILoginResult, IGraphResult {
        public string Error { get; private set; }
        public bool Cancelled { get { return true; } }

        public NotAvailableResult(string error) {
            Error = error;
        }
    }
}
