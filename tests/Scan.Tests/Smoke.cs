using Xunit;
public class Smoke { [Fact] public void Runs() { Assert.True(new Scan.Model.Paper().Count == 1); } }
