/*
 * MediatR request naming a document by Id, answered with a DocumentDto. IsRetention is false
 * unless it is set.
 */
using System;
using MediatR;
using QualityManagement.Data.Dto;

namespace QualityManagement.MediatR
{
    public class DeleteDocumentCommand : IRequest<DocumentDto>
    {
        public Guid Id { get; set; }

        public bool IsRetention { get; set; } = false;
    }
}
