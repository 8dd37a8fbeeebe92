/*
 * Exposes the anonymous login endpoint. The posted login command is tagged with the caller's
 * remote IP and passed through MediatR to its handler, and the handler's response goes back with
 * the handler's own status code.
 */
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using Microsoft.IdentityModel.Tokens;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using QualityManagement.MediatR;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;

namespace QualityManagement.API.Controllers.Authentication;
[Route("api/[controller]")]
[ApiController]
[AllowAnonymous]
public class AuthenticationController : BaseController
{
    private IMediator _mediator;
    public AuthenticationController(IMediator _mediator)
	{
        this._mediator = _mediator;
	}


    [HttpPost("login")]
    [Produces("application/json", "application/xml", Type = typeof(UserAuthDto))]
    public async Task<IActionResult> UserLogin(UserLoginCommand userLoginCommand)
    {
        // The IP is set on the server from the connection, overwriting any value bound from the
        // request body, so the handler sees the real connection address.
        userLoginCommand.RemoteIp = Request.HttpContext.Connection.RemoteIpAddress.ToString();
        var response = await _mediator.Send(userLoginCommand);
        // A status other than 200, such as 401, is returned with that code and the response object
        // as the body; only a 200 goes through Ok.
        if(response.StatusCode != StatusCodes.Status200OK)
        {
            return StatusCode(response.StatusCode, response);
        }
        return Ok(response);
    }
}
