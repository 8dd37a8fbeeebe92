/*
 * Defines the response to a non-conformance: its type and description, its responsible and
 * verifying users, its due, completion and verification dates, its effectiveness and its attached
 * files.
 */
using System.ComponentModel.DataAnnotations.Schema;
using QualityManagement.Data.Entities;

namespace QualityManagement.Data
{
    /// <summary>The response to a non-conformance: who acts, by when, and who verified it.</summary>
    public class NonConformanceResponse
    {
        public Guid Id { get; set; }
        public Guid NonConformanceId { get; set; }
        public NonConformance NonConformance { get; set; }
        public string? Title { get; set; }
        public Guid? NonConformanceResponseTypeId { get; set; }
        /// <summary>
        /// Ties ResponseType to NonConformanceResponseTypeId, because the key's name does not
        /// follow the navigation's name.
        /// </summary>
        [ForeignKey(nameof(NonConformanceResponseTypeId))]
        public NonConformanceResponseType? ResponseType { get; set; }
        public string? ResponseDescription { get; set; }
        public Guid? ResponsiblePersonId { get; set; }
        public User? ResponsiblePerson { get; set; }
        public DateTime? DueDate { get; set; }
        public DateTime? CompletionDate { get; set; }
        /// <summary>
        /// Defaults to false until it is set.
        /// </summary>
        public bool IsEffective { get; set; }
        /// <summary>
        /// Both verifier fields are nullable, so a response can exist unverified.
        /// </summary>
        public Guid? VerifiedById { get; set; }
        public User? VerifiedBy { get; set; }
        public DateTime? VerificationDate { get; set; }
        public List<NonConformanceRespAttachment> NonConformanceRespAttachments { get; set; } = new();
    }
}
