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

    // What the stand-in answers: success (no Error), or the reason the request did not happen.
    class Result : ILoginResult, IGraphResult {
        public string Error { get; private set; }
        public bool Cancelled { get { return Error != null; } }

        public Result(string error) {
            Error = error;
        }
    }
}
