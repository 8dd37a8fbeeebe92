/*
 * Provides the generic repository operations for EmailSMTPSetting rows, bound to the QMS context
 * through the unit of work, with nothing added.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Domain;

namespace QualityManagement.Repository
{
    public class EmailSMTPSettingRepository : GenericRepository<EmailSMTPSetting, QMSDbContext>, IEmailSMTPSettingRepository
    {
        public EmailSMTPSettingRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }
    }
}
