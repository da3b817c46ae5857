/*
 * Checks that a ViewId built from the same name equals the matching ViewIds entry, through the
 * operators and as a dictionary key.
 */
using System.Collections.Generic;
using Veldevik.ExtensibilityStudio.ProjectConverter.UI;
using Veldevik.ExtensibilityStudio.ProjectConverter.UI.Mvvm;
using Xunit;

namespace Veldevik.ExtensibilityStudio.ProjectConverter.Tests
{
    public class ViewIdTests
    {
        [Fact]
        public void ViewIdsWithTheSameIdAreEqualAndServeAsKeys()
        {
            var viewModels = new Dictionary<ViewId, string> { [ViewIds.Parameters] = "parameters" };

            Assert.True(ViewIds.Parameters == new ViewId("Parameters"));
            // This lookup works only if both Equals and GetHashCode follow the id rather than the
            // instance.
            Assert.Equal("parameters", viewModels[new ViewId("Parameters")]);
            Assert.True(ViewIds.Parameters != ViewIds.Progress);
            Assert.False(viewModels.ContainsKey(ViewIds.Progress));
        }
    }
}
