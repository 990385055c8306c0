namespace ScannerWrapper
{
    /// <summary>
    /// Handles data conversion and marshaling between managed C# types and native C++ types.
    /// </summary>
    public class ManagedToNativeMapper
    {

        /// <summary>
        /// Initializes a new instance of the ManagedToNativeMapper class.
        /// </summary>
        public ManagedToNativeMapper()
        {
        }
    }
}
