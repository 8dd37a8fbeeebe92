/*
 * Adds a comment to an existing complaint and wraps the outcome in a ServiceResponse with
 * HTTP-style status codes. The handler first confirms that the complaint exists. It then maps the
 * request onto a new ComplaintComment, stamps the time and the current user from UserInfoToken,
 * and saves through the unit of work. After the save it loads the commenting user so the returned
 * DTO can carry that user's details. Any exception is logged and answered with 500.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;


namespace QualityManagement.MediatR
{
    public class AddComplaintCommentCommandHandler : IRequestHandler<AddComplaintCommentCommand, ServiceResponse<ComplaintCommentDto>>
    {
        private IComplaintCommentRepository _complaintCommentRepository;
        private IComplaintRepository _complaintRepository;
        private IUserRepository _userRepository;
        private IMapper _mapper;
        private IUnitOfWork<QMSDbContext> _uow;
        private ILogger<AddComplaintCommentCommandHandler> _logger;
        private UserInfoToken _userInfoToken;
        public AddComplaintCommentCommandHandler(IComplaintCommentRepository _complaintCommentRepository, IComplaintRepository _complaintRepository, IUserRepository _userRepository,
            IMapper _mapper, IUnitOfWork<QMSDbContext> _uow, ILogger<AddComplaintCommentCommandHandler> _logger,
            UserInfoToken _userInfoToken)
        {
            this._complaintCommentRepository = _complaintCommentRepository;
            this._complaintRepository = _complaintRepository;
            this._userRepository = _userRepository;
            this._mapper = _mapper;
            this._uow = _uow;
            this._logger = _logger;
            this._userInfoToken = _userInfoToken;
        }
        public async Task<ServiceResponse<ComplaintCommentDto>> Handle(AddComplaintCommentCommand request, CancellationToken cancellationToken)
        {
            try
            {

                // A missing complaint answers 404 before anything is added, so no comment row is
                // created for an unknown complaint.
                if (await _complaintRepository.All.Where(c => c.Id == request.ComplaintId).FirstOrDefaultAsync() == null)
                {
                    return ServiceResponse<ComplaintCommentDto>.Return404($"Complaint not found");
                }



                ComplaintComment entity = _mapper.Map<ComplaintComment>(request);

                // The timestamp and author are set here rather than taken from the request: the
                // UTC time and the id of the caller in UserInfoToken.
                entity.CommentedAt = DateTime.UtcNow;
                entity.CommentedById = _userInfoToken.Id;
                _complaintCommentRepository.Add(entity);

                // Only a negative count from SaveAsync is treated as failure, so a result of zero
                // still continues to the 201 response.
                if (await _uow.SaveAsync(cancellationToken) < 0) { return ServiceResponse<ComplaintCommentDto>.Return500(); }

                // The new entity has only CommentedById set, so the user is loaded and attached
                // here for the DTO mapping to include the commenter's details. If no user matches,
                // the DTO is built without them.
                User? user = await _userRepository.All.FirstOrDefaultAsync(c => c.Id == entity.CommentedById);
                if (user != null) { entity.CommentedBy = user; }


                return ServiceResponse<ComplaintCommentDto>.ReturnResultWith201(_mapper.Map<ComplaintCommentDto>(entity));
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error while saving Complaint Comment");
                return ServiceResponse<ComplaintCommentDto>.Return500("Error while saving Complaint Comment");
            }
        }
    }
}
