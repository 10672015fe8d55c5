/*
 * Decides whether a campaign's product selection matches a targeting context or an order line, and
 * wraps repository access for the entity. The Skus string is parsed into a map from sku to a set
 * of variant skus, in which an empty string marks the whole product family. Both IsSatisfiedBy
 * overloads build that map first and then look skus up in it. The static query, save and delete
 * methods each go through GetRepo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Licensing;
using ZenvaLix.Transactions;
using ZenvaLix.Marketing.Targets;
using ZenvaLix.Marketing;
using IoC = ZenvaLix.Infrastructure.ObjectFactory;


namespace ZenvaLix.EntitiesV2
{
    /// <summary>Encapsulates a ProductTarget.</summary>		
    [XmlConfigurable]
    public class ProductTarget : Target, IEntity, IDisplayTarget, IOrderLineTarget, IOrderLineQualifier
    {

        /// <summary>
        /// Caches the first hash computed, so an instance hashed while still unsaved keeps the hash
        /// of Id 0 after it receives an Id, and it stays in the same bucket of any hash set it was
        /// already added to.
        /// </summary>
        private int? _hashCode;

        public virtual int Id
        {
            get
            {
                return ProductTargetId;
            }
        }

        public override int GetHashCode()
        {
            if (!_hashCode.HasValue)
            {
                _hashCode = Id.GetHashCode();
            }

            return _hashCode.Value;
        }

        public override bool Equals(object obj)
        {
            ProductTarget item = obj as ProductTarget;
            if (item == null)
            {
                return false;
            }

            // Unsaved instances all have Id 0, so two of them are equal only when they are the
            // same object; otherwise equality is by Id alone.
            bool bothAreTransientWithSameId = object.Equals(item.Id, 0) && object.Equals(this.Id, 0);
            if (bothAreTransientWithSameId)
            {
                return object.ReferenceEquals(this, obj);
            }

            return this.Id.Equals(item.Id);
        }

        public static bool operator ==(ProductTarget x, ProductTarget y)
        {
            // The casts to object force a reference comparison; without them these checks would
            // call this operator again and recurse.
            if ((object)x == (object)y)
            {
                return true;
            }

            if ((object)x == null || (object)y == null)
            {
                return false;
            }
            return x.Equals(y);
        }

        public static bool operator !=(ProductTarget x, ProductTarget y)
        {
            return !(x == y);
        }


        /// <summary>Gets or sets the product target id.</summary>
        public virtual int ProductTargetId { get; protected set; }

        /// <summary>Products selected in the campaign, semicolon separated, with an optional pipe separated variant sku. FORMAT: SKU1|VARIANT-SKU1;SKU2|VARIANT-SKU2</summary>
        public virtual string Skus { get; set; }

        internal static IRepository<ProductTarget> _repo;

        internal static IRepository<ProductTarget> GetRepo()
        {
            // An assigned _repo skips the license check. The resolved repository is not stored, so
            // each call without one repeats the license check and the container lookup.
            if (_repo != null)
                return _repo;

            LicensingService.AuthenticateLicense();

            return IoC.Instance.Resolve<IRepository<ProductTarget>>();
        }

        /// <summary>Generic method for getting any product target object.</summary>
        /// <returns>A product target object</returns>
        public static ProductTarget Get(object id)
        {
            return GetRepo().Get(id);
        }

        /// <summary>Gets a product target object.</summary>
        /// <returns>A product target object</returns>
        public static ProductTarget SingleOrDefault(System.Linq.Expressions.Expression<Func<ProductTarget, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
        }

        public static ProductTarget FirstOrDefault(System.Linq.Expressions.Expression<Func<ProductTarget, bool>> expression)
        {
            return GetRepo().Select(expression).FirstOrDefault();
        }

        public static bool Exists(System.Linq.Expressions.Expression<Func<ProductTarget, bool>> expression)
        {
            return ProductTarget.All().Any(expression);
        }

        /// <summary>Finds product target objects from a query object.</summary>
        public static IList<ProductTarget> Find(System.Linq.Expressions.Expression<Func<ProductTarget, bool>> expression)
        {
            return GetRepo().Select(expression).ToList();
        }


        /// <summary>Returns a list of all available product target objects.</summary>
        /// <returns>A list of product target objects.</returns>
        public static IQueryable<ProductTarget> All()
        {
            return GetRepo().Select();
        }

        public virtual void Save()
        {
            GetRepo().Save(this);
        }

        public virtual void Delete()
        {
            GetRepo().Delete(this);
        }

        public static void Delete(System.Linq.Expressions.Expression<Func<ProductTarget, bool>> expression)
        {
            GetRepo().DeleteMany(expression);
        }

        public virtual bool IsSatisfiedBy(TargetingContext targetingContext)
        {
            // This call has to come first, because _configuredSkus stays null until it runs.
            SetupConfiguredSkus();

            // Matches when any product has a configured sku and its variant is in that sku's set.
            // A product without a variant is looked up as the empty string, which is the family
            // marker. A product with a variant matches only its exact configured variant; unlike
            // the order line overload, there is no family fallback.
            return targetingContext.Products.Any(x => _configuredSkus.ContainsKey(x.Sku) && ProductVariantIsTargetted(x.Sku, x.VariantSku ?? string.Empty));
        }

        public virtual bool IsSatisfiedBy(OrderLine orderLine)
        {
            SetupConfiguredSkus();

            // The sku must be configured; the line then matches on its exact variant or on the
            // family marker. With Skus "A;B|X", line A with variant V1 matches through the family,
            // B with no variant fails, and B with variant X matches. Dictionary lookups throw on a
            // null Sku.
            if (_configuredSkus.ContainsKey(orderLine.Sku))
                return ProductVariantIsTargetted(orderLine.Sku, orderLine.VariantSku ?? string.Empty) || ProductFamilyIsTargetted(orderLine.Sku);

            return false;
        }

        /// <summary>
        /// Built once per instance, on first use; later changes to Skus on the same instance are
        /// not reparsed.
        /// </summary>
        Dictionary<string, HashSet<string>> _configuredSkus;

        private void SetupConfiguredSkus()
        {
            if (_configuredSkus != null)
                return;

            _configuredSkus = new Dictionary<string, HashSet<string>>(10);

            // An empty or whitespace Skus leaves an empty map, so both IsSatisfiedBy overloads
            // return false.
            if (String.IsNullOrWhiteSpace(Skus))
                return;

            var split = Skus.Split(';');
            foreach (string configuredSku in split)
            {
                if (configuredSku.Equals(""))
                    continue;

                // Empty pieces around the pipe are dropped, so "A|" targets the family of A and
                // "|X" is read as the family of X. Any part after the second is ignored, and keys
                // match exactly, without trimming or case folding.
                var skuSplit = configuredSku.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                if (skuSplit.Length == 0)
                    continue;

                PrepareTargettingOfProduct(skuSplit[0]);
                if (skuSplit.Length == 1)
                    TargetProductFamily(skuSplit[0]);
                else
                    TargetProductVariant(skuSplit[0], skuSplit[1]);
            }
        }

        private void PrepareTargettingOfProduct(string sku)
        {
            if (!_configuredSkus.ContainsKey(sku))
                _configuredSkus[sku] = new HashSet<string>();
        }

        private void TargetProductFamily(string sku)
        {
            _configuredSkus[sku].Add(String.Empty);
        }

        private void TargetProductVariant(string sku, string variantSku)
        {
            _configuredSkus[sku].Add(variantSku);
        }

        private bool ProductFamilyIsTargetted(string sku)
        {
            return _configuredSkus[sku].Contains(String.Empty);
        }

        private bool ProductVariantIsTargetted(string sku, string variantSku)
        {
            return _configuredSkus[sku].Contains(variantSku);
        }

        public virtual Guid Guid { get; set; } = System.Guid.NewGuid();

    }
}
