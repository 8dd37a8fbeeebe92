/*
 * Exposes client records under api/Client by turning each request into a MediatR command or query
 * and sending it through the injected mediator. The add, update and delete actions carry a
 * ClaimCheck attribute and pass the handler's result to GenerateResponse from BaseController. The
 * two read actions return the result's Data directly with status 200.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using QualityManagement.Data.Dto;
using QualityManagement.MediatR;
using MediatR;

namespace QualityManagement.API.Controllers.Client
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class ClientController : BaseController
    {
        private readonly IMediator _mediator;
        public ClientController(IMediator _mediator)
        {
            this._mediator = _mediator;
        }

        [HttpPost]
        [AuthChecker.ClaimCheck("ADD_CLIENTS")]
        public async Task<IActionResult> AddClient(AddClientCommand command)
        {
            var commandResult = await _mediator.Send(command);
            return GenerateResponse(commandResult);
        }


        [HttpPut("{id}")]
        [Produces("application/json", "application/xml", Type = typeof(WorkflowDto))]
        [AuthChecker.ClaimCheck("EDIT_CLIENTS")]
        public async Task<IActionResult> UpdateClient(Guid id, UpdateClientCommand command)
        {
            // The route id overwrites any Id sent in the request body, so the URL decides which
            // client is updated.
            command.Id = id;
            var commandResult = await _mediator.Send(command);
            return GenerateResponse(commandResult);
        }

        [HttpDelete("{id}")]
        [AuthChecker.ClaimCheck("DELETE_CLIENTS")]
        public async Task<IActionResult> DeleteClient(Guid id)
        {
            // Delete reads only the route id; no request body is used.
            DeleteClientCommand command = new DeleteClientCommand()
            {
                Id = id
            };
            var commandResult = await _mediator.Send(command);

            return GenerateResponse(commandResult);
        }

        /// <summary>
        /// This action has no ClaimCheck attribute, so only the class-level [Authorize] applies.
        /// Data is returned with 200 without checking the result's success flag.
        /// </summary>
        [HttpGet("{id}")]
        public async Task<IActionResult> GetClient(Guid id)
        {
            GetClientQuery query = new GetClientQuery()
            {
                Id = id
            };
            var commandResult = await _mediator.Send(query);
            return Ok(commandResult.Data);
        }

        [HttpGet]
        [Produces("application/json", "application/xml", Type = typeof(List<ClientDto>))]
        public async Task<IActionResult> GetClients()
        {

            GetAllClientQuery query = new GetAllClientQuery();
            var commandResult = await _mediator.Send(query);

            return Ok(commandResult.Data);
        }
    }
}
