/*
 * Every answer is built by one of these factory methods. The success methods set Success to true
 * with status 200, 201 or 204. Every failure method funnels into ReturnFailed(int, List<string>),
 * which sets Success to false and stores the given errors.
 */
namespace QualityManagement.Helper
{
    /// <summary>
    /// What a handler answers: the data on success, else the error messages, with the HTTP status
    /// code that BaseController.GenerateResponse gives back.
    /// </summary>
    public class ServiceResponse<T>
    {
        public T Data { get; set; }
        public bool Success { get; set; }
        public int StatusCode { get; set; }
        /// <summary>
        /// Starts as an empty list, so success responses carry an empty list rather than null. Only
        /// the list overload of ReturnFailed puts another list here.
        /// </summary>
        public List<string> Errors { get; set; } = new();

        public static ServiceResponse<T> ReturnResultWith200(T data) => new() { Data = data, Success = true, StatusCode = 200 };

        public static ServiceResponse<T> ReturnResultWith201(T data) => new() { Data = data, Success = true, StatusCode = 201 };

        /// <summary>
        /// Both this and ReturnSuccess leave Data at default(T), which is null for reference types.
        /// They differ only in the status code, 204 or 200.
        /// </summary>
        public static ServiceResponse<T> ReturnResultWith204() => new() { Success = true, StatusCode = 204 };

        public static ServiceResponse<T> ReturnSuccess() => new() { Success = true, StatusCode = 200 };

        /// <summary>
        /// Stores the caller's list itself, not a copy, so later changes to that list show in the
        /// response.
        /// </summary>
        public static ServiceResponse<T> ReturnFailed(int statusCode, List<string> errors) => new() { Success = false, StatusCode = statusCode, Errors = errors };

        public static ServiceResponse<T> ReturnFailed(int statusCode, string errorMessage) => ReturnFailed(statusCode, new List<string> { errorMessage });

        /// <summary>
        /// The exception's message becomes the only error, with status 500.
        /// </summary>
        public static ServiceResponse<T> ReturnException(Exception ex) => ReturnFailed(500, ex.Message);

        public static ServiceResponse<T> Return500(string message = "An unexpected fault happened. Try again later.") => ReturnFailed(500, message);

        public static ServiceResponse<T> Return404(string message = "Not Found") => ReturnFailed(404, message);

        public static ServiceResponse<T> Return409(string message) => ReturnFailed(409, message);

        public static ServiceResponse<T> Return422(string message) => ReturnFailed(422, message);
    }
}
