/*
 * Adds content lookups to EmailProfile: they query EmailContent and EmailProfileInformation rows
 * by this profile's key and filter by email type and culture code.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using SubSonic.Repository;
using SubSonic.Schema;

namespace ZenvaLix.Entities
{
    public partial class EmailProfile : IActiveRecord
    {
        public IQueryable<EmailContent> EmailContents {
            get
            {
                IRepository<EmailContent> repo = EmailContent.GetRepo();
                return repo.GetAll().Where(items => items.EmailProfileId == this._EmailProfileId);
            }
        }

        /// <summary>
        /// Returns the one matching content, or an unsaved EmailContent prefilled with the culture,
        /// type and key; LINQ SingleOrDefault throws if two rows match.
        /// </summary>
        public EmailContent GetContent(int emailTypeId, string cultureCode)
        {
            return EmailContents.SingleOrDefault(e => e.CultureCode.Equals(cultureCode) && e.EmailTypeId == emailTypeId) ?? GetNewContent(cultureCode, emailTypeId);
        }

        public EmailProfileInformation GetProfileInformation(EmailType type)
        {
            IList<EmailProfileInformation> emailProfileInformations = EmailProfileInformation.Find(x => x.EmailProfileId == EmailProfileId && x.EmailTypeId == type.EmailTypeId);
            return emailProfileInformations.FirstOrDefault();
        }

        /// <summary>
        /// Unlike the id overload, this returns null when nothing matches and creates no default.
        /// </summary>
        public EmailContent GetContent(string emailTypeName, string cultureCode)
        {
            return EmailContents.SingleOrDefault(c => c.CultureCode.Equals(cultureCode) && c.EmailType.Name == emailTypeName);
        }

        /// <summary>
        /// The object is only built in memory; nothing is saved until the caller saves it.
        /// </summary>
        private EmailContent GetNewContent(string cultureCode, int emailTypeId)
        {
            return new EmailContent
                       {
                           CultureCode = cultureCode,
                           EmailProfileId = this.EmailProfileId,
                           EmailTypeId = emailTypeId
                       };
        }
    }

}
