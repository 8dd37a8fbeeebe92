/*
 * Runs as a MediatR pipeline step before the request handler, checking the request with every
 * registered validator. With no failures it calls the next step. Otherwise it never reaches the
 * handler: it builds a TResponse by reflection, marked with status 422 and carrying the error
 * messages.
 */
using FluentValidation;
using MediatR;

namespace QualityManagement.MediatR
{
    public class ValidationBehavior<TRequest, TResponse> : IPipelineBehavior<TRequest, TResponse> where TRequest : IRequest<TResponse>
    {
        private readonly IEnumerable<IValidator<TRequest>> _validators;
        public ValidationBehavior(IEnumerable<IValidator<TRequest>> validators)
        {
            _validators = validators;
        }
        public async Task<TResponse> Handle(TRequest request, RequestHandlerDelegate<TResponse> next, CancellationToken cancellationToken)
        {
            var responseType = typeof(TResponse);
            var context = new ValidationContext<TRequest>(request);
            // Each validator's failures are flattened into one list and null entries are dropped.
            // With no validators registered, the list is empty and the request passes straight
            // through.
            var errors = _validators
                .Select(v => v.Validate(context))
                .SelectMany(result => result.Errors)
                .Where(f => f != null)
                .ToList();

            if (errors.Count != 0)
            {
                var concat = string.Join(",", errors.Select(c => c.ErrorMessage));

                // Create a new instance of the response type
                var response = (TResponse)Activator.CreateInstance(typeof(TResponse));

                // Set the 'StatusCode' property
                var statusCodePropertyInfo = responseType.GetProperty("StatusCode");
                // UnprocessableEntity is HTTP 422, stored as its integer value.
                statusCodePropertyInfo.SetValue(response, Convert.ToInt32(System.Net.HttpStatusCode.UnprocessableEntity));

                // Set the 'Messages' property to the error messages
                var messagePropertyInfo = responseType.GetProperty("Messages");
                // Messages and Errors are set only when the response type declares them, and both
                // receive the same list of error messages.
                if (messagePropertyInfo != null)
                {
                    messagePropertyInfo.SetValue(response, errors.Select(c => c.ErrorMessage).ToList());
                }
                // Set the 'Errors' property to the error messages
                var errorsPropertyInfo = responseType.GetProperty("Errors");
                if (errorsPropertyInfo != null)
                {
                    errorsPropertyInfo.SetValue(response, errors.Select(c => c.ErrorMessage).ToList());
                }
                return await Task.FromResult(response);
            }
            else
                return await next();
        }
    }
}
