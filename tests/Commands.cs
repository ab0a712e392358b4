using Xunit;

static class Commands
{
    // Runs lines as the example reads them from standard input; each must be accepted.
    public static void Run(params string[] lines)
    {
        foreach (string line in lines)
            Assert.True(Program.Run(line), line);
    }
}
