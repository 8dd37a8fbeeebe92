/*
 * Uploads each file of a file request to the storage given by the stored or local setting and
 * records one FileRequestDocument per file. All records are saved with one unit-of-work call. Each
 * file is copied fully into memory and sent under a new GUID name with the original extension, so
 * stored names cannot clash, and the user-facing name lives only in Name. A missing or empty file
 * list is rejected with 409 before storage is touched. Any exception from upload or save is logged
 * and turned into a 500 with a fixed message.
 */
using MediatR;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR;

/// <summary>
/// Stores the uploaded files of a file request in the local storage and records each under the name
/// given at the same index in Names, else under the file's own name.
/// </summary>
public class AddFileRequestDocumentCommandHandler : IRequestHandler<AddFileRequestDocumentCommand, ServiceResponse<List<FileRequestDocumentDto>>>
{
    private readonly IFileRequestDocumentRepository _fileRequestDocumentRepository;
    private readonly IStorageSettingRepository _storageSettingRepository;
    private readonly StorageServiceFactory _storageServiceFactory;
    private readonly IUnitOfWork<QMSDbContext> _uow;
    private readonly ILogger<AddFileRequestDocumentCommandHandler> _logger;

    public AddFileRequestDocumentCommandHandler(IFileRequestDocumentRepository fileRequestDocumentRepository, IStorageSettingRepository storageSettingRepository, StorageServiceFactory storageServiceFactory, IUnitOfWork<QMSDbContext> uow, ILogger<AddFileRequestDocumentCommandHandler> logger)
    {
        _fileRequestDocumentRepository = fileRequestDocumentRepository;
        _storageSettingRepository = storageSettingRepository;
        _storageServiceFactory = storageServiceFactory;
        _uow = uow;
        _logger = logger;
    }

    public async Task<ServiceResponse<List<FileRequestDocumentDto>>> Handle(AddFileRequestDocumentCommand request, CancellationToken cancellationToken)
    {
        if (request.Files == null || request.Files.Count == 0)
        {
            return ServiceResponse<List<FileRequestDocumentDto>>.Return409("Please select the files to upload.");
        }
        try
        {
            // One storage setting is read for the whole batch, so every file in the request goes
            // to the same storage and records the same StorageSettingId.
            var storageSetting = await _storageSettingRepository.GetStorageSettingByIdOrLocal();
            var storageService = _storageServiceFactory.GetStorageService(storageSetting.StorageType);
            var entities = new List<FileRequestDocument>();
            for (int i = 0; i < request.Files.Count; i++)
            {
                var file = request.Files[i];
                // The stream is disposed at the end of each iteration, so the buffered bytes of
                // one file are released before the next file is read.
                using var stream = new MemoryStream();
                await file.CopyToAsync(stream, cancellationToken);
                // For "report.pdf" the name sent is a new GUID followed by ".pdf". The Url stored
                // below is the FileName that the storage service returns, not this argument.
                var response = await storageService.UploadBytesAsync(stream.ToArray(), storageSetting, Guid.NewGuid() + Path.GetExtension(file.FileName));
                // Names is matched by position and may be shorter than Files or hold blanks. With
                // Files [a.pdf, b.pdf] and Names ["Policy"], the first file is named Policy and
                // the second keeps b.pdf.
                var name = request.Names != null && i < request.Names.Count && !string.IsNullOrWhiteSpace(request.Names[i]) ? request.Names[i] : file.FileName;
                entities.Add(new FileRequestDocument
                {
                    Id = Guid.NewGuid(),
                    FileRequestId = request.FileRequestId,
                    Name = name,
                    Url = response.FileName,
                    StorageSettingId = storageSetting.Id,
                    CreatedDate = DateTime.UtcNow
                });
            }
            // Records are handed to the repository only after every upload in the loop has
            // succeeded, so an exception mid-loop adds no records.
            _fileRequestDocumentRepository.AddRange(entities);
            if (await _uow.SaveAsync(cancellationToken) <= 0)
            {
                return ServiceResponse<List<FileRequestDocumentDto>>.Return500();
            }
            // The DTOs are built directly from the entities just saved and carry only id, request
            // id, name and URL.
            return ServiceResponse<List<FileRequestDocumentDto>>.ReturnResultWith201(entities.Select(c => new FileRequestDocumentDto
            {
                Id = c.Id,
                FileRequestId = c.FileRequestId,
                Name = c.Name,
                Url = c.Url
            }).ToList());
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error while saving the file request documents");
            return ServiceResponse<List<FileRequestDocumentDto>>.Return500("Error while saving the file request documents.");
        }
    }
}
