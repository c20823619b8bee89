using System;
using System.IO;
using Microsoft.Office.Interop.Word;
using ValuePRO_Office_Plugin_Library.Common;
using ValuePRO_Office_Word_Plugin.Common;
using Xunit;

namespace Tests
{
    /// <summary>The add-in loaded into Word's stand-in as the example host loads it.</summary>
    public class AddInTests
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()) + Path.DirectorySeparatorChar;
        private readonly Application word = new Application();

        public AddInTests()
        {
            Directory.CreateDirectory(root);
            Settings.RootDirectory = root;
            Example.WordHost.Load(word);
        }

        private Document Open(string renderFile)
        {
            File.WriteAllText(root + "render.txt", renderFile);
            return RenderDataSetLoaderMin.LoadRenderFile(root + "render.txt");
        }

        [Fact]
        public void LoadRenderFileOpensANewDocumentWithTheFilesVariablesAndProperties()
        {
            Document doc = Open("variable JobID=42\nproperty Client=Acme\n");

            Assert.Same(doc.ActiveWindow, word.ActiveWindow);
            Assert.Equal("42", DocumentHelper.GetVariable(doc, "JobID"));
            Assert.Equal("Acme", DocumentHelper.ReadDocumentProperty(doc, "Client"));
            Assert.Equal("false", DocumentHelper.ReadDocumentProperty(doc, "RunOpenDocument"));
            Assert.Equal("false", DocumentHelper.ReadDocumentProperty(doc, "IsReOpenDoc"));
        }
    }
}
