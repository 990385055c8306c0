/*
 * Checks that ErrorsViewModel returns every recorded message, in insertion order, for a null
 * property name, and only that property's messages for a named one.
 */
using System.Linq;
using Beldemex.Library;
using Xunit;

namespace Beldemex.Tests.Library
{
    public class ErrorsTests
    {
        [Fact]
        public void AllErrorsAreTheMessagesOfEveryProperty()
        {
            var errors = new ErrorsViewModel();
            errors.AddError("Name is required", "Name");
            errors.AddError("Port must be a number", "Port");

            Assert.Equal(new[] { "Name is required", "Port must be a number" }, errors.GetErrors(null).Cast<object>());
            Assert.Equal(new[] { "Port must be a number" }, errors.GetErrors("Port").Cast<object>());
        }
    }
}
