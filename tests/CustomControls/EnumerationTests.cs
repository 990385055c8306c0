/*
 * Checks the members EnumerationExtension provides for a nullable enum type.
 */
using System.Linq;
using Beldemex.Library.RegistryAccess.Scanning;
using Beldemex.Library.WPF.Utilities;
using Xunit;

namespace Beldemex.Tests.CustomControls
{
    public class EnumerationTests
    {
        [Fact]
        public void ListsTheMembersOfANullableEnumWithTheIndexOfEachValue()
        {
            // ImagePacketSize? gives one member for each value of the underlying enum and no null
            // member. Index holds each value's number, such as 65536 for K64 and -1 for FullImage.
            var members = (EnumerationExtension.EnumerationMember[])new EnumerationExtension(typeof(ImagePacketSize?)).ProvideValue(null);

            Assert.Equal(new object[] { ImagePacketSize.K64, ImagePacketSize.K128, ImagePacketSize.K256, ImagePacketSize.K512, ImagePacketSize.MB1, ImagePacketSize.MB1_5, ImagePacketSize.FullImage },
                members.Select(m => m.Value));
            Assert.Equal(new[] { 65536, 131072, 262144, 524288, 1048576, 1572864, -1 }, members.Select(m => m.Index));
        }
    }
}
