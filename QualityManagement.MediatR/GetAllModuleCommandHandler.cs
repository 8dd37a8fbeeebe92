/*
 * Loads every module together with its pages and each page's actions, sorted by their Order
 * values, and returns them mapped to a list of ModuleDto.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using QualityManagement.Repository;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace QualityManagement.MediatR
{
    public class GetAllModuleCommandHandler : IRequestHandler<GetAllModuleCommand, ServiceResponse<List<ModuleDto>>>
    {
        private readonly IModuleRepository _moduleRepository;
        private readonly IMapper _mapper;
        public GetAllModuleCommandHandler(IModuleRepository _moduleRepository, IMapper _mapper)
        {
            this._moduleRepository = _moduleRepository;
            this._mapper = _mapper;
        }

        public async Task<ServiceResponse<List<ModuleDto>>> Handle(GetAllModuleCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // Modules are sorted by Order, and the actions inside each page are sorted by
                // their own Order through the ordered include. Pages get no explicit ordering, so
                // they come back in whatever order the query yields.
                var modules = await _moduleRepository.All
                    .Include(c => c.Pages)
                    .ThenInclude(c => c.Actions.OrderBy(c => c.Order)).OrderBy(c => c.Order)
                    .ToListAsync();
                return ServiceResponse<List<ModuleDto>>.ReturnResultWith200(_mapper.Map<List<ModuleDto>>(modules));

            }
            catch (Exception)
            {
                // The caught exception is neither logged nor passed on, so every failure produces
                // this same fixed message.
                return ServiceResponse<List<ModuleDto>>.Return500("error while Getting Modules");
            }
        }
    }
}
