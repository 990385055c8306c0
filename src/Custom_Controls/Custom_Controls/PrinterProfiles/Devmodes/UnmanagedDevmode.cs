using System;

namespace Custom_Controls.PrinterProfiles.Devmodes
{
    /// <summary>
    /// A pointer to the devmode that tracks proper disposing of unmanaged memory.
    /// </summary>
    public class UnmanagedDevmode
    {
        /// <summary>
        /// Size is read from this object on every access, not cached.
        /// </summary>
        private readonly IUnmanagedDevmodeImports _imports;

        /// <summary>
        /// A pointer to the unmanaged devmode.
        /// </summary>
        public IntPtr Pointer { get; }

        /// <summary>
        /// The size of the unmanaged devmode.
        /// </summary>
        public int Size => _imports.GetDevmodeSize(Pointer);

        public UnmanagedDevmode(IntPtr pointer, IUnmanagedDevmodeImports imports)
        {
            Pointer = pointer;
            _imports = imports;
        }

        /// <summary>
        /// The unmanaged memory is freed only when the garbage collector finalizes this object, so
        /// the Pointer must not be used after the object is no longer reachable. A zero Pointer is
        /// still passed to DeleteDevmode.
        /// </summary>
        ~UnmanagedDevmode()
        {
            _imports.DeleteDevmode(Pointer);
        }
    }
}
