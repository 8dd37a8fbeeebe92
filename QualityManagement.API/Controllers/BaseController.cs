using Microsoft.AspNetCore.Mvc;
using QualityManagement.Helper;

namespace QualityManagement.API.Controllers
{
    public class BaseController : ControllerBase
    {
        /// <summary>Answers with the response's status code: its data on success, else its errors.</summary>
        public IActionResult GenerateResponse<T>(ServiceResponse<T> result)
        {
            return result.Success
                ? StatusCode(result.StatusCode, result.Data)
                : StatusCode(result.StatusCode, result.Errors);
        }
    }
}
