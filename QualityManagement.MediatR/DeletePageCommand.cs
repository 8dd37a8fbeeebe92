/*
 * Removes a page by Id. The handler first loads the page to confirm it exists and returns
 * Return404 when it does not. It then asks the repository to delete by the same Id and saves
 * through the unit of work. A save count of zero or less yields Return500; otherwise ReturnSuccess
 * is returned, carrying no PageDto.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using FluentValidation;
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;


namespace QualityManagement.MediatR
{
    public class DeletePageCommand : IRequest<ServiceResponse<PageDto>>
    {
        public Guid Id { get; set; }


    }

    public class DeletePageCommandHandler : IRequestHandler<DeletePageCommand, ServiceResponse<PageDto>>
    {
        private readonly IPageRepository _repository;
        private readonly IUnitOfWork<QMSDbContext> _uow;

        public DeletePageCommandHandler(IPageRepository pageRepository, IUnitOfWork<QMSDbContext> uow)
        {
            _repository = pageRepository;
            _uow = uow;
        }

        public async Task<ServiceResponse<PageDto>> Handle(DeletePageCommand request, CancellationToken cancellationToken)
        {
            var entity = await _repository.FindAsync(request.Id);
            if (entity == null)
            {
                return ServiceResponse<PageDto>.Return404();
            }

            // Deletion goes by Id, so the entity loaded above serves only as the existence check.
            _repository.Delete(request.Id);

            if (await _uow.SaveAsync(cancellationToken) <= 0)
                return ServiceResponse<PageDto>.Return500();
            return ServiceResponse<PageDto>.ReturnSuccess();
        }


    }
}
