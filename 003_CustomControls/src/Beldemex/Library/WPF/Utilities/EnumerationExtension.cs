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
            private set
            {
                if (_enumType == value) return;

                // Nullable enum types are accepted: the check runs on the underlying type, but the
                // nullable type itself is stored.
                var enumType = Nullable.GetUnderlyingType(value) ?? value;

                // A non-enum type throws, so EnumType holds either null or an enum (possibly
                // nullable) type.
                if (enumType.IsEnum == false)
                    throw new ArgumentException("Type must be an enumeration.");

                // With the parameterless constructor EnumType is never set, and ProvideValue then
                // fails on a null type.
                _enumType = value;
            }
        }

        public ResourceManager ResourceManager { get; set; }
        public EnumerationExtension()
            : base()
        { }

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
            // For a nullable EnumType, Enum.GetValues throws because the type is not itself an
            // enum.
            var enumValues = Enum.GetValues(EnumType);

            return (from object enumValue in enumValues
                    select new EnumerationMember
                    {
                        Value = enumValue,
                        Description = GetResourceString(enumValue),
                        Index = (int)enumValue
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
