/*
 * Checks how OdxFileInfo reads an ODX file's head: the MODEL-VERSION, the category tag and
 * LastError. It also checks which malformed or missing files leave IsOdxFile false.
 */
using System.IO;
using Vector.ODXStudio.ProjectModel;
using Xunit;

namespace ProjectModel.Tests
{
    /// <summary>
    /// OdxFileInfo reading an ODX file's head.
    /// </summary>
    public class OdxFileInfoTests : ProjectTest
    {
        [Fact]
        public void AnOdxFile_GivesVersionAndCategory()
        {
            WriteFile("engine.odx", OdxText("DIAG-LAYER-CONTAINER", "Engine"));

            var info = new OdxFileInfo(Path.Combine(mRoot, "engine.odx"));

            Assert.True(info.IsOdxFile);
            Assert.Equal("2.2.0", info.OdxVersion);
            Assert.True(info.HasSupportedOdxVersion());
            Assert.Equal(OdxFileInfo.OdxCategory.DiagLayerContainer, info.Category);
            // On success LastError is the empty string, not null.
            Assert.Equal(string.Empty, info.LastError);
            Assert.Equal(Path.Combine(mRoot, "engine.odx"), info.File);
        }

        [Fact]
        public void ACategoryTag_IsFoundAcrossTheFirstThousandCharacters()
        {
            string head = "<ODX MODEL-VERSION=\"2.0.1\">";
            // The padding makes the COMPARAM-SPEC tag start at index 995: the 27-character head
            // plus 968 spaces. The tag begins inside the first thousand characters but ends after
            // them.
            WriteFile("spec.odx", head + new string(' ', 995 - head.Length) + "<COMPARAM-SPEC ID=\"CS\"/></ODX>");

            var info = new OdxFileInfo(Abs("spec.odx"));

            Assert.True(info.IsOdxFile);
            Assert.Equal(OdxFileInfo.OdxCategory.ComparamSpec, info.Category);
            // Version 2.0.1 is read, but it is not a supported version.
            Assert.False(info.HasSupportedOdxVersion());
        }

        [Theory]
        [InlineData("<XML/>", "ODX Tag not found")]
        [InlineData("<ODX VERSION=\"2.2.0\"><FLASH/></ODX>", "MODEL-VERSION attribute not found")]
        [InlineData("<ODX MODEL-VERSION=2.2.0><FLASH/></ODX>", "No valid MODEL-VERSION")]
        [InlineData("<ODX MODEL-VERSION=\"2.2.0\"></ODX>", "CATEGORY tag nor found")]
        [InlineData(null, "Could not read file")]
        public void AFileWithoutOdxHead_IsRejected(string text, string error)
        {
            // With null text no file is written, so reading fails with "Could not read file".
            if (text != null)
            {
                WriteFile("bad.odx", text);
            }

            var info = new OdxFileInfo(Abs("bad.odx"));

            Assert.False(info.IsOdxFile);
            Assert.Contains(error, info.LastError);
        }
    }
}
