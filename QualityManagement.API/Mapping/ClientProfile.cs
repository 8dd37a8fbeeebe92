/*
 * AutoMapper profile for clients: entity to DTO, and the add and update commands to the entity,
 * all by matching member names.
 */
using AutoMapper;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.MediatR;

namespace QualityManagement.API.Mapping
{
    public class ClientProfile : Profile
    {
        public ClientProfile()
        {
            CreateMap<Client, ClientDto>();
            CreateMap<AddClientCommand, Client>();
            CreateMap<UpdateClientCommand, Client>();
        }
    }
}
