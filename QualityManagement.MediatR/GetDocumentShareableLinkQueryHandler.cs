/*
 * Fetches the shareable link of a document by DocumentId, maps it to a DTO with AutoMapper and
 * returns the stored password in readable form.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Repository;

using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace QualityManagement.MediatR
{
    public class GetDocumentShareableLinkQueryHandler : IRequestHandler<GetDocumentShareableLinkQuery, DocumentShareableLinkDto>
    {
        private readonly IDocumentShareableLinkRepository _documentShareableLinkRepository;
        private readonly IMapper _mapper;
        public GetDocumentShareableLinkQueryHandler(IDocumentShareableLinkRepository _documentShareableLinkRepository, IMapper _mapper)
        {
            this._documentShareableLinkRepository = _documentShareableLinkRepository;
            this._mapper = _mapper;
        }

        public async Task<DocumentShareableLinkDto> Handle(GetDocumentShareableLinkQuery request, CancellationToken cancellationToken)
        {
            // Here request.Id is a document Id, and FirstOrDefaultAsync takes the first link found
            // for that document.
            var _documentShareableLink = await _documentShareableLinkRepository.All.Where(c => c.DocumentId == request.Id).FirstOrDefaultAsync();
            // When no link exists, the handler returns an empty DTO rather than null, so callers
            // always get an object back.
            if (_documentShareableLink == null) return new DocumentShareableLinkDto();
            var _dataDto = _mapper.Map<DocumentShareableLinkDto>(_documentShareableLink);
            // The stored password is Base64 text and is decoded back to a UTF-8 string, while a
            // null or blank password is left as it is.
            if(!string.IsNullOrWhiteSpace (_dataDto.Password))
            {
                var _bytes = Convert.FromBase64String(_dataDto.Password);
                _dataDto.Password = System.Text.Encoding.UTF8.GetString(_bytes); 
            }
            return _dataDto;
        }


    }
}
