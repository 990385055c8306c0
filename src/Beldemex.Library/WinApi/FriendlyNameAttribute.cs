using System;

namespace Beldemex.Library.WinApi
{
    /// <summary>
    /// A readable name for an enum value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class FriendlyNameAttribute : Attribute
    {
        public FriendlyNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
