using System.IO;
using System.Linq;
using TELRAVIO.Data.Pattern;
using TELRAVIO.Properties;
using Xunit;

namespace TELRAVIO.Tests
{
    /// <summary>Jobs 5, 6, 8, 9 and 10: what a thumbnail's menu does.</summary>
    public class ThumbnailTests
    {
        [Fact]
        public void DeleteRemovesTheFileAndItsNoteAndRefreshesTheView()
        {
            using (TestFolder folder = new TestFolder())
            {
                string file = folder.Write("PATA.150", PatternTests.AData());
                string note = folder.Write("150_PATA.txt", new byte[] { 65 });
                folder.Write("PATB.450", PatternTests.AData());
                using (Main main = Ui.ShowMain())
                {
                    Ui.SelectFolder(main, folder.Path);
                    PatternBlock block = Ui.Find<PatternBlock>(main).Single(b => "PATA.150" == b.mFullFileName);

                    Ui.MenuItem(block, Resources.Text_PatternDispToolChip_Delete).PerformClick();

                    Assert.False(File.Exists(file));
                    Assert.False(File.Exists(note));
                    Assert.Equal(new[] { "PATB.450" }, Ui.Find<PatternBlock>(main).Select(b => b.mFullFileName));
                }
            }
        }
    }
}
