/*
 * Manages payment method records for settings: paged listing with search, create, fetch by Guid,
 * delete, and the lists of pipelines and payment service ids that a method can use. Entities come
 * from PaymentMethodRepository and are returned as PaymentMethodResponse objects through MapTo,
 * except Create, which returns only the name and Guid. Listing and delete lookups skip rows whose
 * Deleted flag is set. Deletion is handed to DeletePaymentMethodPipeline. GetMany, GetPipelines
 * and GetPaymentMethodServices first require the settings role and throw UnauthorizedException
 * without it.
 */
using System;
using System.Linq;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Exceptions;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Pipelines;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.Transactions.PaymentMethods;
using ZenvaLix.Transactions.PaymentMethods.Models;

namespace ZenvaLix.NHibernate.Impl.Services {
    public class PaymentMethodService : IPaymentMethodService {
        /// <summary>
        /// Set by the container through property injection; all three properties are dereferenced
        /// without null checks.
        /// </summary>
        [Mandatory]
        public ISecurityService SecurityService { get; set; }

        [Mandatory]
        public IRepository<PaymentMethod> PaymentMethodRepository { get; set; }

        /// <summary>
        /// Delete passes the loaded entity to this pipeline, and its tasks do the actual removal.
        /// </summary>
        [Mandatory]
        public IPipeline<PaymentMethod> DeletePaymentMethodPipeline { get; set; }

        /// <summary>
        /// Null maps to null. Definition is the same constant field for every method, built from
        /// Constants rather than read from the entity.
        /// </summary>
        private PaymentMethodResponse MapTo(PaymentMethod method) {
            if (method == null) {
                return null;
            }

            return new PaymentMethodResponse {
                Guid = method.Guid,
                Id = method.Id,
                Name = method.Name,
                FeePercent = method.FeePercent,
                Enabled = method.Enabled,
                ImageMediaId = method.ImageMediaId,
                PaymentMethodServiceName = method.PaymentMethodServiceName,
                Definition = new SelectableField {
                    Guid = new Guid(Constants.FieldIds.PaymentMethod.DefinitionGuid),
                    Name = Constants.FieldIds.PaymentMethod.DefinitionName
                },
                Pipeline = method.Pipeline
            };
        }

        /// <summary>
        /// The query keeps non-deleted rows, applies the optional search term and then pages with
        /// request.Start and request.Limit. The response carries that page mapped through MapTo and
        /// the TotalCount that Paginate reports.
        /// </summary>
        public virtual GetManyPaymentMethodsResponse GetMany(GetManyPaymentMethodsRequest request) {
            if (!SecurityService.UserHasSettingsRole()) {
                throw new UnauthorizedException("Current user cannot access settings");
            }

            var baseQuery = PaymentMethodRepository.Select()
                .Where(x => !x.Deleted);

            // A null or blank term leaves the query unchanged, so every non-deleted method is
            // listed.
            baseQuery = ApplySearchTerm(baseQuery, request.SearchTerm);

            var query = baseQuery.Where(x =>
                    !x.Deleted)
                .Paginate(request.Start, request.Limit);

            return new GetManyPaymentMethodsResponse(query.Items.Select(MapTo).ToArray(), query.TotalCount);
        }

        /// <summary>
        /// A null name, pipeline or service name is stored as an empty string. The Guid returned is
        /// read from pm after Save, so it is whatever the entity holds once saved.
        /// </summary>
        public CreatePaymentMethodResponse Create(CreatePaymentMethodRequest request) {
            var pm = new PaymentMethod() {
                Name = request.PaymentMethodName ?? "",
                Pipeline = request.Pipeline ?? "",
                PaymentMethodServiceName = request.PaymentMethodServiceName ?? ""
            };

            PaymentMethodRepository.Save(pm);

            return new CreatePaymentMethodResponse {
                Name = pm.Name,
                Guid = pm.Guid
            };
        }

        public PaymentMethodResponse Get(GetPaymentMethodRequest getPaymentMethodRequest) {
            // An unknown Guid throws NotFoundException with the Guid in the message instead of
            // returning null.
            var method = PaymentMethodRepository.SingleOrDefault(x => x.Guid == getPaymentMethodRequest.Guid);

            if (method == null) {
                throw new NotFoundException($"The payment method was not found. PaymentMethodGuid: {getPaymentMethodRequest.Guid}");
            }

            return MapTo(method);
        }

        public void Delete(DeletePaymentMethodRequest deletePaymentMethodRequest) {
            // Only a method not yet marked Deleted is found, so deleting the same Guid a second
            // time throws NotFoundException.
            var paymentMethod = PaymentMethodRepository.SingleOrDefault(x =>
                x.Guid == deletePaymentMethodRequest.Guid &&
                !x.Deleted);

            if (paymentMethod == null) {
                throw new NotFoundException($"The payment method was not found. PaymentMethodGuid: {deletePaymentMethodRequest.Guid}");
            }

            DeletePaymentMethodPipeline.Execute(paymentMethod);
        }

        public GetPaymentMethodPipelinesResponse GetPipelines() {
            if (!SecurityService.UserHasSettingsRole()) {
                throw new UnauthorizedException("Current user cannot access settings");
            }

            // The names are whatever PipelineFactory reports as available for PurchaseOrder,
            // copied into a new list.
            var pipelines = PipelineFactory.AvailablePipelinesFor<PurchaseOrder>().Select(x => x).ToList();
            return new GetPaymentMethodPipelinesResponse {
                Pipelines = pipelines
            };
        }

        public GetPaymentMethodServicesResponse GetPaymentMethodServices() {
            if (!SecurityService.UserHasSettingsRole()) {
                throw new UnauthorizedException("Current user cannot access settings");
            }

            // These are the ids registered for Transactions.Payments.IPaymentMethodService, a
            // different interface from the IPaymentMethodService this class implements. They are
            // sorted with the default string ordering.
            var pipelines = ObjectFactory.Instance
                .GetServiceIdsFor<Transactions.Payments.IPaymentMethodService>()
                .OrderBy(x => x)
                .Select(x => x)
                .ToList();
            return new GetPaymentMethodServicesResponse {
                PaymentMethodServices = pipelines
            };
        }

        /// <summary>
        /// Both sides are lower-cased so that matching ignores case, and the Guid's string form is
        /// searched too. Example: the term "Card" becomes "card" and matches the Name "Credit
        /// Card", while a term such as "3f2a" matches any Guid that contains those characters.
        /// </summary>
        private IQueryable<PaymentMethod> ApplySearchTerm(IQueryable<PaymentMethod> query, string searchTerm) {
            if (string.IsNullOrWhiteSpace(searchTerm)) {
                return query;
            }

            var lowerSearchTerm = searchTerm.ToLowerInvariant();
            
            return query.Where(x =>
                x.Name.ToLowerInvariant().Contains(lowerSearchTerm) ||
                x.Guid.ToString().ToLowerInvariant().Contains(lowerSearchTerm));
        }
    }
}
