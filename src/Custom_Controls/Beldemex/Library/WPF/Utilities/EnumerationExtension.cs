using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Markup;
using Beldemex.Library.WPF.Properties;

namespace Beldemex.Library.WPF.Utilities
{
    /// <summary>
    /// XAML markup extension that yields one EnumerationMember per value of EnumType, with
    /// localized text, for binding to item lists.
    /// </summary>
    public class EnumerationExtension : MarkupExtension
    {
        private Type _enumType;

        public Type EnumType
        {
            get { return _enumType; }
            set
            {
                if (_enumType == value) return;

                // Nullable enum types are accepted: the check runs on the underlying type, and the
                // underlying type is stored, so its values and fields can be read.
                var enumType = Nullable.GetUnderlyingType(value) ?? value;

                // A non-enum type throws, so EnumType holds either null or an enum type.
                if (!enumType.IsEnum)
                    throw new ArgumentException("Type must be an enumeration.");

                _enumType = enumType;
            }
        }

        public ResourceManager ResourceManager { get; set; }

        /// <summary>
        /// For property syntax: EnumType is set afterwards, and the library's own resources are
        /// used unless another manager is set.
        /// </summary>
        public EnumerationExtension()
            : base()
        {
            ResourceManager = Resources.ResourceManager;
        }

        #region Custom ctors

        /// <summary>
        /// Uses the library's own resources when no manager is given.
        /// </summary>
        public EnumerationExtension(Type enumType)
            : this(enumType, Resources.ResourceManager)
        { }

        public EnumerationExtension(Type enumType, ResourceManager resourceManager)
            : base()
        {
            if (enumType == null)
                throw new ArgumentNullException("enumType");

            EnumType = enumType;
            ResourceManager = resourceManager;
        }

        #endregion

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var enumValues = Enum.GetValues(EnumType);

            return (from object enumValue in enumValues
                    select new EnumerationMember
                    {
                        Value = enumValue,
                        Description = GetResourceString(enumValue),
                        // Read through its own underlying type; a value past int keeps its bits,
                        // as the registry stores it, so 0xFFFFFFFF gives -1.
                        Index = unchecked((int)Convert.ToInt64(enumValue))
                    }).ToArray();
        }

        public string GetResourceString(object enumValue)
        {
            // The key is the Description attribute text when present, otherwise the member name; a
            // missing key yields null, not the name.
            return ResourceManager.GetString(GetDescription(enumValue));
        }
        private string GetDescription(object enumValue)
        {
            // ToString gives no single field name for combined flag values or undefined numbers,
            // so GetField returns null and this line throws.
            DescriptionAttribute descriptionAttribute =
                            EnumType.GetField(enumValue.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false).FirstOrDefault() as DescriptionAttribute;

            return descriptionAttribute != null
                       ? descriptionAttribute.Description
                       : enumValue.ToString();
        }

        public class EnumerationMember
        {
            public string Description { get; set; }
            public int Index { get; set; }
            public object Value { get; set; }
        }
    }
}
