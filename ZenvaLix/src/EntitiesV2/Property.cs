using System;
using ZenvaLix.EntitiesV2.Definitions;

namespace ZenvaLix.EntitiesV2 {

   /// <summary>
   ///    NHibernate proxy class that represents a Definition Property. 
   /// </summary>
    [Serializable]
    public class Property : IProperty {
        #region Generic Methods, properties and members
        /// <summary>
        /// Readonly, so only the two-argument constructor can set it, and the parameterless one
        /// leaves it null.
        /// </summary>
        private readonly IDefinitionField _Field;
        private object _ValueObject;

        /// <summary>
        /// Initializes a new instance of the <see cref="Property"/>
        /// The object is serializable. 
        /// </summary>
        public Property()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Property"/>
        /// The object is serializable. 
        /// </summary>
        public Property(IDefinitionField field, object value) {
            // Stores the value before the field, though neither step depends on the other.
            SetValue(value);
            _Field = field;
        }

        public IDefinitionField GetDefinitionField() {
            return _Field;
        }

        public void SetValue(object value) {
            _ValueObject = value;
        }

        public object GetValue() {
            return _ValueObject;
        }

        /// <summary>
        /// Not culture-specific: the getter always returns null and the setter discards its value.
        /// </summary>
        public string CultureCode
        {
            get { return null; }
            set { }
        }
        #endregion
    }
}
