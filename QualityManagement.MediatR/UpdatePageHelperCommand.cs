/*
 * Edits a page helper's name and description, keeping names unique regardless of case. The
 * duplicate check comes first, so an unknown Id whose name clashes with another helper gets 409
 * before the 404 check runs. Fields are assigned directly rather than through the mapper, which is
 * used only for the response. No try block surrounds the work.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace QualityManagement.MediatR
{
    public class UpdatePageHelperCommand : IRequest<ServiceResponse<PageHelperDto>>
    {
        public Guid Id { get; set; }
        public string Name { get; set; } = null!;
        public string? Description { get; set; }
    }

    public class UpdatePageHelperCommandHandler : IRequestHandler<UpdatePageHelperCommand, ServiceResponse<PageHelperDto>>
    {
        private readonly IPageHelperRepository _repository;
        private readonly IUnitOfWork<QMSDbContext> _uow;
        private readonly IMapper _mapper;
        public UpdatePageHelperCommandHandler(IPageHelperRepository _pageHelperRepository,IUnitOfWork<QMSDbContext> _uow, IMapper _mapper)
        {
            this._repository = _pageHelperRepository;
            this._uow = _uow;
            this._mapper = _mapper;

        }
        public async Task<ServiceResponse<PageHelperDto>> Handle(UpdatePageHelperCommand request, CancellationToken cancellationToken)
        {
            // ToUpper on both sides makes the comparison case-insensitive, and the Id filter
            // excludes this helper; for example, "Dashboard" clashes with another helper named
            // "DASHBOARD".
            PageHelper? entityExist=await _repository.All.FirstOrDefaultAsync(c => c.Name.ToUpper() == request.Name.ToUpper() && c.Id!=request.Id);
            if (entityExist!=null)
            {
                return ServiceResponse<PageHelperDto>.Return409("Page Helper with same name already exists.");
            }

            // The variable is reused: after the duplicate check it is known to be null, and now it
            // holds the helper being edited.
            entityExist = await _repository.All.FirstOrDefaultAsync(c => c.Id == request.Id);
            if(entityExist==null)
            {
                return ServiceResponse<PageHelperDto>.Return404("Page Helper does not exists.");
            }

            entityExist.Name= request.Name;
            entityExist.Description=request.Description;

            _repository.Update(entityExist);
            int i=await _uow.SaveAsync();
            // Zero or fewer affected rows returns 500.
            if (i <= 0)
                return ServiceResponse<PageHelperDto>.Return500();

            var ret = _mapper.Map<PageHelperDto>(entityExist);

            return ServiceResponse<PageHelperDto>.ReturnResultWith200(ret);



        }
    }
}
