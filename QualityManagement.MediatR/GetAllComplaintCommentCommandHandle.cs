/*
 * Lists every comment on one complaint and loads the commenting user with each, so the mapped DTOs
 * can carry author details. The comments come back in whatever order the database yields, wrapped
 * in a 200 response. An unknown complaint id gives an empty list rather than a 404. Exceptions are
 * logged and answered with 500.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Helper;
using QualityManagement.Repository;


namespace QualityManagement.MediatR
{
    public class GetAllComplaintCommentCommandHandle : IRequestHandler<GetAllComplaintCommentCommand, ServiceResponse<List<ComplaintCommentDto>>>
    {
        private IComplaintCommentRepository _complaintCommentRepository;
        private IMapper _mapper;
        private ILogger<GetAllComplaintCommentCommandHandle> _logger;
        public GetAllComplaintCommentCommandHandle(IComplaintCommentRepository _complaintCommentRepository, IMapper _mapper, ILogger<GetAllComplaintCommentCommandHandle> _logger)
        {
            this._complaintCommentRepository = _complaintCommentRepository;
            this._mapper = _mapper;
            this._logger = _logger;
        }
        public async Task<ServiceResponse<List<ComplaintCommentDto>>> Handle(GetAllComplaintCommentCommand request, CancellationToken cancellationToken)
        {
            try
            {

                // Include loads CommentedBy in the same query; without it this query would not
                // populate the navigation used by the mapping.
                List<ComplaintComment> complaintComments = await _complaintCommentRepository.All
                    .Include(c => c.CommentedBy)
                    .Where(c => c.ComplaintId == request.ComplaintId)
                    .ToListAsync();

                // An empty list is still a 200 result.
                return ServiceResponse<List<ComplaintCommentDto>>.ReturnResultWith200(_mapper.Map<List<ComplaintCommentDto>>(complaintComments));
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error while getting ComplaintComment.");
                return ServiceResponse<List<ComplaintCommentDto>>.Return500($"Error while getting ComplaintComment.");
            }
        }
    }
}
