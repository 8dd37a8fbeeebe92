/*
 * Carries the fields for updating one audit response, identified by Id, and is answered with a
 * ServiceResponse wrapping an AuditResponseDto.
 */
using MediatR;
using Microsoft.AspNetCore.Http;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;

namespace QualityManagement.MediatR
{
	/// <summary>
	/// Command for Updating AuditResponse into the database.
	/// </summary>	
	public class UpdateAuditResponseCommand : IRequest<ServiceResponse<AuditResponseDto>>
	{
		public Guid Id { get; set; }

		public Guid AuditId { get; set; }

		public Guid QuestionId { get; set; }

		public string Response { get; set; }

		public int Score { get; set; }

		/// <summary>
		/// Left null when no non-conformance is linked.
		/// </summary>
		public Guid? NonConformanceId { get; set; }

		public Guid? CapaRequestId { get; set; }




	}
}
