/*
 * Exposes a dynamic entity's properties as dynamic members, so entity.DynamicProperty().Price
 * reads the field named Price. DynamicEntityProperty resolves a member name against the entity's
 * properties, preferring non-multilingual fields over multilingual ones in the current culture;
 * the typed subclass then converts the found value to T through TypeDescriptor. The overloads
 * without a context resolve the localization context from the object factory. GetPropertyValue
 * reads a named property directly, optionally for a given culture code.
 */
using System;
using System.ComponentModel;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Extensions;
using System.Linq;
using System.Dynamic;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Extensions
{
	public static class DynamicEntityExtensions
	{
		public static dynamic DynamicProperty(this IDynamicEntity entity)
		{
			return entity.DynamicProperty(ObjectFactory.Instance.Resolve<ILocalizationContext>());
		}

		public static dynamic DynamicProperty<T>(this IDynamicEntity entity)
		{
			return new TypeSafeDynamicEntityProperty<T>(entity, ObjectFactory.Instance.Resolve<ILocalizationContext>());
		}

		public static dynamic DynamicProperty(this IDynamicEntity entity, ILocalizationContext localizationContext)
		{
			return new DynamicEntityProperty(entity, localizationContext);
		}
		
		public class DynamicEntityProperty : DynamicObject
		{
			private readonly ILocalizationContext _localizationContext;
			private readonly IDynamicEntity _dynamicEntity;

			public DynamicEntityProperty(IDynamicEntity dynamicEntity, ILocalizationContext localizationContext)
			{
				_localizationContext = localizationContext;
				_dynamicEntity = dynamicEntity;
			}
			
			/// <summary>
			/// Returning false for an unknown name makes the dynamic runtime raise its usual
			/// missing-member error; a property that exists but holds null still returns true with
			/// a null result.
			/// </summary>
			public override bool TryGetMember(GetMemberBinder binder, out object result)
			{
				// find an invariant property, if there is one, it takes presedence over any other culture propertiess
				var property = _dynamicEntity.GetProperties().Where(x => !x.GetDefinitionField().Multilingual).FirstOrDefault(x => x.GetDefinitionField().Name.Equals(binder.Name));

				// no invariant property, find a multilingual property in the current context.
				if (property == null)
					property = _dynamicEntity.GetProperties(_localizationContext.CurrentCultureCode).FirstOrDefault(x => x.GetDefinitionField().Name.Equals(binder.Name));

				if (property == null)
				{
					result = null;
					return false;
				}

				result = property.GetValue();
				return true;
			}
		}

        public class TypeSafeDynamicEntityProperty<T>  : DynamicEntityProperty
        {
            public TypeSafeDynamicEntityProperty(IDynamicEntity dynamicEntity, ILocalizationContext localizationContext) : base(dynamicEntity, localizationContext)
            {
            }

            public override bool TryGetMember(GetMemberBinder binder, out object result)
            {
                const string typeErrorMessage = "DynamicProperty<{2}>().{0} could not convert value '{1}' to type {2} from field '{0}'. Please use a different type with DynamicProperty<T>() or change the definition of field '{0}' to match type {2}.";

                // Unknown names pass false straight through, so conversion only runs for
                // properties that were found.
                if (!base.TryGetMember(binder, out result)) 
                    return false;

                try
                {
                    result = (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFrom(result);
                }
                catch (Exception e)
                {
                    // Conversion failures are wrapped in a message naming the field, the raw value
                    // (or NULL) and the target type, with the original exception kept as inner.
                    throw new InvalidOperationException(typeErrorMessage.FormatWith(binder.Name, result ?? "NULL", typeof(T).Name), e);
                }
                return true;
            }
        }

		#region Long ++

		/// <summary>
		/// Uses the GetValue&lt;T&gt; extension, which returns default(T) when the property or its
		/// value is null.
		/// </summary>
		public static T GetPropertyValue<T>(this IDynamicEntity entity, string propertyName)
		{
			return entity.GetProperty(propertyName).GetValue<T>();
		}

		public static T GetPropertyValue<T>(this IDynamicEntity entity, string propertyName, string cultureCode)
		{
			return entity.GetProperty(propertyName, cultureCode).GetValue<T>();
		}

		#endregion
	}
}
