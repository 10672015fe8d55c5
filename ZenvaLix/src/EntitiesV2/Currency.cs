/*
 * Currency is a persisted entity identified by CurrencyId, and its static methods send every
 * query, save and delete through the repository returned by GetRepo. GetRepo uses the internal
 * static _repo when it is set. Otherwise it authenticates the license and resolves a repository
 * from ObjectFactory. Equality, hashing and the == and != operators all work from Id, and two
 * unsaved instances (Id 0) are compared by reference. Name is a second view of ISOCode, so setting
 * either one changes both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Licensing;

namespace ZenvaLix.EntitiesV2
{
    public class Currency : ISoftDeletableEntity, INamedEntity
    {
        /// <summary>
        /// Holds the hash once it has been computed, so the hash stays fixed for the object's
        /// lifetime even if CurrencyId changes later.
        /// </summary>
        int? _hashCode = null;

        public virtual int Id
        {
            get { return CurrencyId; }
        }

        public override int GetHashCode()
        {
            // The hash is computed only on the first call. For example, a currency hashed while
            // unsaved (Id 0) keeps hash 0 even after saving gives it Id 7.
            if (!_hashCode.HasValue)
            {
                _hashCode = Id.GetHashCode();
            }
            return _hashCode.Value;
        }

        public override bool Equals(object obj)
        {
            var refObject = obj as Currency;

            if (refObject == null)
                return false;

            // Id 0 marks an unsaved currency, and two unsaved currencies cannot be told apart by
            // Id.
            bool refEqualsToZero = object.Equals(refObject.Id, 0);
            bool idEqualsToZero = object.Equals(Id, 0);

            // this == obj compares a Currency with an object, so the overloaded operator is not
            // chosen and plain reference equality decides.
            if (refEqualsToZero && idEqualsToZero)
                return (this == obj);

            // Two separate instances with the same non-zero Id are equal. A saved currency and an
            // unsaved one are never equal, because their Ids differ.
            return Id.Equals(refObject.Id);
        }

        public static bool operator ==(Currency x, Currency y)
        {
            // This returns true for the same instance and also when both sides are null.
            if (ReferenceEquals(x, y))
                return true;

            // Casting to object makes these null checks use reference comparison instead of
            // calling this operator again recursively.
            if ((object)x == null || (object)y == null)
                return false;

            return x.Equals(y);
        }

        public static bool operator !=(Currency x, Currency y)
        {
            return !(x == y);
        }
        /// <summary>
        /// When this is set, it replaces the resolved repository for every static query and for
        /// instance Save and Delete.
        /// </summary>
        internal static ISoftDeletableRepository<Currency> _repo = null;

        /// <summary>
        /// Gets the repo.
        /// </summary>
        /// <returns></returns>
        internal static ISoftDeletableRepository<Currency> GetRepo()
        {
            if (Currency._repo != null)
                return Currency._repo;

            // The resolved repository is not stored in _repo, so each call made while _repo is
            // null authenticates the license and resolves again.
            LicensingService.AuthenticateLicense();
            return ObjectFactory.Instance.Resolve<ISoftDeletableRepository<Currency>>();
        }

        /// <summary>
        /// Gets the specified id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        public static Currency Get(object id)
        {
            return Currency.GetRepo().Get(id);
        }

        /// <summary>
        /// Sets a unique or null from the expression.
        /// </summary>
        /// <param name="expression">The expression.</param>
        /// <returns></returns>
        public static Currency SingleOrDefault(Expression<Func<Currency, bool>> expression)
        {
            return Currency.GetRepo().SingleOrDefault(expression);
        }

        /// <summary>
        /// Sets the first or null from the expression.
        /// </summary>
        /// <param name="expression">The expression.</param>
        /// <returns></returns>
        public static Currency FirstOrDefault(Expression<Func<Currency, bool>> expression)
        {
            var repository = Currency.GetRepo();
            // IncludeAll is switched on only for this query and is then set to false, not restored
            // to an earlier value. Find, All and Exists leave the flag as it is.
            repository.IncludeAll = true;
            var returnValue = repository.Select(expression).FirstOrDefault();
            repository.IncludeAll = false;
            return returnValue;
        }

        public static bool Exists(Expression<Func<Currency, bool>> expression)
        {
            // Any is applied to the IQueryable that All returns, so the predicate is composed into
            // the query instead of being run over a loaded list.
            return Currency.All().Any(expression);
        }

        /// <summary>
        /// Sets the repository from the expression.
        /// </summary>
        /// <param name="expression">The expression.</param>
        /// <returns></returns>
        public static IList<Currency> Find(Expression<Func<Currency, bool>> expression)
        {
            // ToList runs the query at once and returns a materialised list, unlike All, which
            // returns a deferred IQueryable.
            return Currency.GetRepo().Select(expression).ToList();
        }

        /// <summary>
        /// Sets all.
        /// </summary>
        /// <returns></returns>
        public static IQueryable<Currency> All()
        {
            return Currency.GetRepo().Select();
        }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        public virtual void Save()
        {
            Currency.GetRepo().Save(this);
        }

        /// <summary>
        /// Deletes this instance.
        /// </summary>
        public virtual void Delete()
        {
            Currency.GetRepo().Delete(this);
        }

        /// <summary>
        /// Performs delete many.
        /// </summary>
        /// <param name="expression">The expression.</param>
        public static void Delete(Expression<Func<Currency, bool>> expression)
        {
            // Removes every currency matching the expression in one DeleteMany call, with no
            // instance loaded here.
            Currency.GetRepo().DeleteMany(expression);
        }
        public virtual int CurrencyId { get; protected set; }
        public virtual string ISOCode { get; set; }
        public virtual int ExchangeRate { get; set; }
        public virtual bool Deleted { get; set; }

        #region IReferenceByGuid
        /// <summary>
        /// Each new instance starts with a fresh Guid, which any later assignment replaces.
        /// </summary>
        public virtual Guid Guid { get; set; } = Guid.NewGuid();
        #endregion

        #region INamed

        /// <summary>
        /// Reading or writing Name reads or writes ISOCode, so the two always hold the same value.
        /// </summary>
        public virtual string Name
        {
            get 
            {
                return ISOCode;
            }
            set
            {
                ISOCode = value;
            }
        }


        #endregion
    }
}
