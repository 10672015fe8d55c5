/*
 * Adds three rule-builder shortcuts that attach the culture-code, URL and GUID validators, each
 * given default(TProperty) for rejecting non-string values equal to their type's default.
 */
using FluentValidation;
using ZenvaLix.Headless.FluentValidation.Validators;

namespace ZenvaLix.Headless.FluentValidation.Extensions
{
    public static class RuleBuilderExtensions
    {
        public static IRuleBuilderOptions<T, TProperty>
            IsCultureCode<T, TProperty>(this IRuleBuilder<T, TProperty> ruleBuilder)
        {
            // For reference types this boxed default is null; for an int property it is 0, so 0
            // fails.
            return ruleBuilder.SetValidator(
                new CultureCodeValidator(default(TProperty)));
        }

        public static IRuleBuilderOptions<T, TProperty>
            IsUrl<T, TProperty>(this IRuleBuilder<T, TProperty> ruleBuilder)
        {
            return ruleBuilder.SetValidator(
                new UrlValidator(default(TProperty)));
        }

        public static IRuleBuilderOptions<T, TProperty> IsValidId<T, TProperty>(this IRuleBuilder<T, TProperty> ruleBuilder)
        {
            return ruleBuilder.SetValidator(
                new GuidValidator(default(TProperty)));
        }
    }
}
