using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Veldevik.ExtensibilityStudio.ProjectConverter.Upgrade;
using Veldevik.ExtensibilityStudio.ProjectConverter.Upgrade.Configuration;
using Veldevik.ExtensibilityStudio.ProjectConverter.Upgrade.Footprint;
using Veldevik.ExtensibilityStudio.ProjectConverter.Upgrade.Log;
using Xunit;

namespace Veldevik.ExtensibilityStudio.ProjectConverter.Tests
{
    public class UpgradeServiceTests : IProgress<int>, IDisposable
    {
        /// <summary>
        /// Namespaced project with a versioned component reference that has an old hint path, plus
        /// a System reference that must stay untouched.
        /// </summary>
        private const string ClassicProject = @"<Project xmlns=""http://schemas.microsoft.com/developer/msbuild/2003"">
  <ItemGroup>
    <Reference Include=""Studio.Controls, Version=1.0.0.0, Culture=neutral"">
      <HintPath>..\old\Studio.Controls.dll</HintPath>
    </Reference>
    <Reference Include=""System"" />
  </ItemGroup>
</Project>";

        /// <summary>
        /// Namespace-less project whose component reference has no version, so only adding a hint
        /// path can change it.
        /// </summary>
        private const string SdkProject = @"<Project Sdk=""Microsoft.NET.Sdk""><ItemGroup><Reference Include=""Studio.Controls"" /></ItemGroup></Project>";

        /// <summary>
        /// Projects sits inside a random temporary folder, so its parent can also hold Components
        /// and be deleted as a whole.
        /// </summary>
        private readonly DirectoryInfo root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "Projects"));
        private readonly string component;
        private Task upgradeTask;
        private int progress;

        public UpgradeServiceTests()
        {
            // The DLL lies outside the projects root, so it is never scanned; its content does not
            // matter, because only file names are matched.
            this.component = this.Write("../Components/Studio.Controls.dll", string.Empty);
        }

        public void Dispose() => this.root.Parent.Delete(true);

        void IProgress<int>.Report(int value) => this.progress = value;

        /// <summary>
        /// Case one searches subfolders and rewrites hint paths, so B.vbproj gains one; case two
        /// stays at the top level, so B.vbproj is untouched.
        /// </summary>
        [Theory]
        [InlineData(true, false)]
        [InlineData(false, true)]
        public async Task UpgradeRewritesComponentReferencesAndKeepsTheOriginals(bool processSubfolders, bool removeHintPaths)
        {
            var classicProject = this.Write("A.csproj", ClassicProject);
            var sdkProject = this.Write("Sub/B.vbproj", SdkProject);
            // Lies under the root's Backup folder, which the service skips even when it searches
            // subfolders.
            var backupProject = this.Write("Backup/C.csproj", ClassicProject);

            var footprint = await this.UpgradeAsync(processSubfolders, removeHintPaths);

            var hintPath = $"<HintPath>{this.component}</HintPath>";
            var upgraded = File.ReadAllText(classicProject);
            Assert.Contains(@"<Reference Include=""Studio.Controls, Version=2.0.0.0, Culture=neutral"">", upgraded);
            Assert.Contains(@"<Reference Include=""System"" />", upgraded);
            Assert.DoesNotContain("old", upgraded);
            Assert.Equal(!removeHintPaths, upgraded.Contains(hintPath));
            Assert.Equal(processSubfolders, File.ReadAllText(sdkProject).Contains(hintPath));
            Assert.Equal(ClassicProject, File.ReadAllText(backupProject));
            Assert.Equal(ClassicProject, File.ReadAllText(Path.Combine(footprint.FootprintRootDirectory.FullName, "A.csproj")));
            Assert.Contains("A.csproj: 1 references changed.", File.ReadAllText(footprint.LogFile.FullName));
            Assert.Equal(100, this.progress);
        }

        [Fact]
        public async Task CancelRollsBackTheSavedProjects()
        {
            var first = this.Write("A.csproj", ClassicProject);
            var second = this.Write("B.csproj", ClassicProject);

            // The callback cancels after A.csproj's log line, so A has already been saved and must
            // be restored from its copy.
            await Assert.ThrowsAnyAsync<OperationCanceledException>(() => this.UpgradeAsync(false, false, new CancellationTokenSource()));

            // The task is Canceled rather than Faulted, because the exception carries the same
            // token that was passed to Task.Run.
            Assert.Equal(TaskStatus.Canceled, this.upgradeTask.Status);
            Assert.Equal(ClassicProject, File.ReadAllText(first));
            Assert.Equal(ClassicProject, File.ReadAllText(second));
        }

        [Fact]
        public async Task ErrorRollsBackTheSavedProjectsAndIsRethrown()
        {
            var first = this.Write("A.csproj", ClassicProject);
            // The unclosed root makes XDocument.Load throw after A.csproj has been rewritten.
            this.Write("B.csproj", "<Project>");

            await Assert.ThrowsAsync<XmlException>(() => this.UpgradeAsync(false, false));

            Assert.Equal(ClassicProject, File.ReadAllText(first));
        }

        private string Write(string relativePath, string text)
        {
            var file = new FileInfo(Path.Combine(this.root.FullName, relativePath));
            file.Directory.Create();
            File.WriteAllText(file.FullName, text);
            return file.FullName;
        }

        private async Task<UpgradeFootprint> UpgradeAsync(bool processSubfolders, bool removeHintPaths, CancellationTokenSource cancellation = null)
        {
            var configuration = new UpgradeConfiguration(
                new Version(2, 0, 0, 0), new DirectoryInfo(Path.GetDirectoryName(this.component)), this.root, removeHintPaths, processSubfolders);
            var footprint = new UpgradeFootprintService().CreateFootprint(configuration);

            // Without a token source the callback does nothing; disposing the composite closes the
            // log file so it can be read and deleted.
            using (var logger = new CompositeLogger(new CallbackLogger(x => cancellation?.Cancel()), new FileLogger(footprint.LogFile)))
            {
                await (this.upgradeTask = new UpgradeService().UpgradeAsync(
                    configuration, footprint, logger, this, cancellation?.Token ?? CancellationToken.None));
            }

            return footprint;
        }
    }
}
