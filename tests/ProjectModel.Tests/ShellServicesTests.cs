/*
 * Checks ShellServices against this machine's shell: the file type name it gives for an .odx path,
 * and that it gives no associated icon here.
 */
using Vector.ODXStudio.ProjectModel;
using Xunit;

namespace ProjectModel.Tests
{
    /// <summary>
    /// ShellServices on this host's shell.
    /// </summary>
    public class ShellServicesTests
    {
        [Fact]
        public void GetFileType_GivesTheTypeNameOfTheExtension()
        {
            Assert.Equal("ODX File", ShellServices.GetFileType(@"C:\Project\Data\ecu.odx"));
        }

        [Fact]
        public void GetAssociatedIcon_GivesNoIconOnThisHost()
        {
            Assert.Null(ShellServices.GetAssociatedIcon(@"C:\Project\Data\ecu.odx", true, true));
        }
    }
}
