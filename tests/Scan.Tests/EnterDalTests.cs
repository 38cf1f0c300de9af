using System.Collections.Generic;
using System.IO;
using System.Linq;
using Scan.Core;
using Xunit;

[Collection("localdal")]
public class EnterDalTests
{
    [Fact]
    public void FolderFilesAreGroupedIntoSheetsInScanOrder()
    {
        var root = Path.Combine(Path.GetTempPath(), "localdal_group");
        if (Directory.Exists(root)) Directory.Delete(root, true);
        var bag = new Dictionary<string, List<string>>();
        Directory.CreateDirectory(root);
        Assert.False(Common.FileStrings(root, 2, ref bag, false));

        foreach (var name in new[] { "b/2.tif", "b/1.tif", "a/3.png", "a/1.jpg", "a/2.jpeg", "a/note.txt" })
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(root, name)));
            File.WriteAllText(Path.Combine(root, name), "");
        }
        Assert.False(root.FileStrings(2, ref bag, false));

        File.Delete(Path.Combine(root, "a/3.png"));
        bag = new Dictionary<string, List<string>>();
        Assert.True(Common.FileStrings(root, 2, ref bag, false));
        var files = bag.Values.SelectMany(x => x).Select(x => x.Substring(root.Length + 1)).ToList();
        Assert.Equal(new[] { "a/1.jpg", "a/2.jpeg", "b/1.tif", "b/2.tif" }, files);

        files.Add("c/1.tif");
        var sheets = files.FilterImageBag(2);
        Assert.Equal(new[] { -3, -2, -1 }, sheets.Keys.OrderBy(x => x));
        Assert.Equal(new[] { "b/1.tif", "b/2.tif" }, sheets[-2]);
        Assert.Equal(new[] { "c/1.tif" }, Common.FilterImageBag(files, 2)[-3]);
    }
}
