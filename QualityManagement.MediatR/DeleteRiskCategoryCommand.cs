/*
 * A request that carries the id of the risk category to delete and expects a boolean service
 * response.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;
using System;

namespace QualityManagement.MediatR;

public class DeleteRiskCategoryCommand : IRequest<ServiceResponse<bool>>
{
    public Guid Id { get; set; }
}
