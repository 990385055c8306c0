/*
 * Read-only string settings for a file trace listener: file name, header, footer, formatter and
 * listener name. Each CA1720 suppression silences the analysis rule against type names inside
 * identifiers, which the word string in those members triggers.
 */
using System.Diagnostics.CodeAnalysis;

namespace Beldemex.Library.Logging.Configuration
{
    public interface IFileTraceListenerData
    {
        [SuppressMessage("Microsoft.Design", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string")]
        string FileName { get; }

        [SuppressMessage("Microsoft.Design", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string")]
        string Footer { get; }

        [SuppressMessage("Microsoft.Design", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string")]
        string Formatter { get; }

        [SuppressMessage("Microsoft.Design", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string")]
        string Header { get; }

        [SuppressMessage("Microsoft.Design", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string")]
        string Name { get; }
    }
}
