/*
 * Serves create, update, delete and reads for departments under api/Department, passing each
 * request to MediatR as a command. None of its actions carries a ClaimCheck, so the class-level
 * Authorize is the only gate and any authenticated user may call them.
 */
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using QualityManagement.MediatR;

namespace QualityManagement.API.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class DepartmentController : BaseController
    {
        private IMediator _mediator;
        public DepartmentController(IMediator mediator)
        {
            this._mediator = mediator;
        }

        [HttpPost]
        public async Task<IActionResult> CreateDepartment(AddDepartmentCommand command)
        {
            ServiceResponse<DepartmentDto> response = await _mediator.Send(command);
            return GenerateResponse(response);
        }

        [HttpPut("{id}")]
        public async Task<IActionResult> UpdateDepartment(Guid id, UpdateDepartmentCommand command)
        {
            // The route id overwrites the body's Id, so the URL picks the department to update.
            command.Id = id;
            ServiceResponse<DepartmentDto> response = await _mediator.Send(command);
            return GenerateResponse(response);
        }


        [HttpDelete("{id}")]
        public async Task<IActionResult> DeleteDepartment(Guid id)
        {
            ServiceResponse<bool> response = await _mediator.Send(new DeleteDepartmentCommand { Id = id });
            return GenerateResponse(response);
        }

        [HttpGet]
        public async Task<IActionResult> GetAllDepartment()
        {
            ServiceResponse<List<DepartmentDto>> response = await _mediator.Send(new GetAllDepartmentCommand()
            );
            // Unlike the other actions, the list is returned with Ok on response.Data instead of
            // through GenerateResponse. The client receives the bare list with status 200, and the
            // rest of the ServiceResponse is not sent.
            return Ok(response.Data);
        }

        [HttpGet("{id}")]
        public async Task<IActionResult> GetDepartment(Guid id)
        {
            ServiceResponse<DepartmentDto> response = await _mediator.Send(new GetDepartmentCommand { Id = id });
            return GenerateResponse(response);
        }
    }
}
