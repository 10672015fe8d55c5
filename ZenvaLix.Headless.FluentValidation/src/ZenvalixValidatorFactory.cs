/*
 * Supplies validators from the application's ObjectFactory, returning null for validators over a
 * non-class type and whenever resolution throws or yields something that isn't an IValidator.
 */
using FluentValidation;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Headless.FluentValidation
{
    public class ZenvalixValidatorFactory : ValidatorFactoryBase
    {
        public override IValidator CreateInstance(
            System.Type validatorType)
        {
            try
            {
                // For example, IValidator<int> has one non-class argument.
                if (validatorType.GenericTypeArguments.Length == 1 &&
                    !validatorType.GenericTypeArguments[0].IsClass)
                {
                    return null;
                }

                return ObjectFactory.Instance.Resolve(validatorType) as IValidator;
            }
            catch (System.Exception)
            {
                return null;
            }
        }
    }
}
