/*
 * Validates action arguments before the action runs and answers 400 Bad Request with a JSON error
 * list when anything fails. Each argument not marked DoNotValidate goes to the FluentValidation
 * validator for its parameter type, with all checks started together and awaited as a group. Their
 * failures are joined with failures built for parameters that carry RequiredAttribute. The base
 * filter, and so the action, runs only when the combined list is empty.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;
using ZenvaLix.Headless.API.Infrastructure.Attributes;
using ZenvaLix.Headless.Common.Extensions;
using FluentValidation;
using FluentValidation.Results;
using Newtonsoft.Json;
using ZenvaLix.Headless.API.Models.V1.ViewModels;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Headless.API.Infrastructure.Filters
{
    internal class ValidationFilter : ActionFilterAttribute
    {
        /// <summary>
        /// Resolved from the container on every access rather than held in a field.
        /// </summary>
        private IValidatorFactory ValidatorFactory
        {
            get { return ObjectFactory.Instance.Resolve<IValidatorFactory>(); }
        }

        public override async Task OnActionExecutingAsync(HttpActionContext context, CancellationToken cancellationToken)
        {
            ValidationFailure[][] @do = await context.ActionArguments.Where(pair => this.DoValidation(pair.Key, pair.Value, context.ActionDescriptor.GetParameters().ToArray()))
                .Select(pair => this.PerformValidationAsync(pair.Key, pair.Value, context.ActionDescriptor.GetParameters().ToArray()))
                .WhenAll().ConfigureAwait(false);

            // Each parameter carrying RequiredAttribute yields one failure; the rest yield null
            // and are dropped.
            var failuresFromNull = context.ActionDescriptor.GetParameters()
                                        .Select(RequiredFieldsEmpty)
                                        .Where(x => x != null);

            // Null entries come from arguments with a null name and are skipped before flattening.
            var failures = @do.Where(x => x != null).SelectMany<ValidationFailure[], ValidationFailure>(err => err);
            failures = failures.Concat(failuresFromNull);

            if (failures.Any())
            {
                var errors = new ErrorsViewModel(failures.Select(error => new ErrorViewModel
                {
                    Error = $"Error in {error.PropertyName}",
                    Description = error.ErrorMessage
                }).ToArray());

                // Setting Response here short-circuits the pipeline, so the action never runs.
                context.Response = new System.Net.Http.HttpResponseMessage(System.Net.HttpStatusCode.BadRequest);
                context.Response.Content = new System.Net.Http.StringContent(JsonConvert.SerializeObject(errors), System.Text.Encoding.UTF8, "application/json");
            }
            else
            {
                await base.OnActionExecutingAsync(context, cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// A null value, or one whose runtime type differs from the parameter type, finds no
        /// descriptor; the chain then yields null and the argument is validated. Example: a
        /// parameter of type Order marked DoNotValidate, holding an Order instance, returns false
        /// and is skipped.
        /// </summary>
        private bool DoValidation(string name, object value, HttpParameterDescriptor[] parameters)
        {
            return parameters?
                .Where(param => param != null)
                .FirstOrDefault(param => param.ParameterType == value?.GetType() && param.ParameterName == name)
                ?.GetCustomAttributes<DoNotValidate>().FirstOrDefault() == null;
        }

        private async Task<ValidationFailure[]> PerformValidationAsync(string name, object value, HttpParameterDescriptor[] parameters)
        {
            if (name == null)
            {
                return null;
            }

            // The descriptor is matched by name only, so a null descriptor passes a null type to
            // the factory.
            var descriptor = parameters?.Where(param => param != null).FirstOrDefault(param => param.ParameterName == name);

            var validator = this.ValidatorFactory.GetValidator(descriptor?.ParameterType);

            // The validator is checked before the value, so a null argument counts as missing
            // input only when its type has a validator.
            if (validator == null)
            {
                return Array.Empty<ValidationFailure>();
            }

            if (value == null)
            {
                return new [] { new ValidationFailure("Root", "Missing input") };
            }

            var valRes = await validator.ValidateAsync(new ValidationContext<object>(value)).ConfigureAwait(false);
            return valRes.IsValid ? Array.Empty<ValidationFailure>() : valRes.Errors.ToArray();
        }

        private ValidationFailure RequiredFieldsEmpty(HttpParameterDescriptor param)
        {
            var requiredAttribute = param?.GetCustomAttributes<System.ComponentModel.DataAnnotations.RequiredAttribute>().FirstOrDefault();

            if (requiredAttribute == null)
            {
                return null;
            }

            // The attribute's message is used as a format string, with the parameter name filling
            // the {0} slot.
            return new ValidationFailure(param.ParameterName, string.Format(requiredAttribute.ErrorMessage, param.ParameterName));
        }
    }
}
