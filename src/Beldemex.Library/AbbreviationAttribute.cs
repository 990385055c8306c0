/*
 * Attaches a short text to individual enum members and reads it back for a given enum value.
 * GetAttribute maps the value to its member name, then to that field's metadata, and returns the
 * attribute it finds there.
 */
using System;
using System.Reflection;
using System.Xml.Schema;

namespace Beldemex.Library
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public class AbbreviationAttribute : Attribute
    {
        private string _abbr;
        public string Abbreviation
        {
            get
            {
                return _abbr;
            }
            set
            {
                _abbr = value;
            }
        }
        public AbbreviationAttribute(string abbreviation) : base()
        {
            Abbreviation = abbreviation;
        }

        public static AbbreviationAttribute GetAttribute(Object value)
        {
            // value must be a non-null enum value, because Enum.IsDefined throws for other types.
            // An undefined value, such as an unnamed combination of flags, returns null, as does a
            // member without the attribute.
            Type type = value.GetType();

            if (!Enum.IsDefined(type, value))
            {
                return null;
            }
            else
            {
                FieldInfo fi = type.GetField(Enum.GetName(type, value));
                AbbreviationAttribute[] attrs = (AbbreviationAttribute[])fi.GetCustomAttributes(typeof(AbbreviationAttribute), false);

                if (attrs.Length == 0)
                    return null;

                return attrs[0];
            }
        }
    }

}
