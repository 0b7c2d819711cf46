using Xunit;

// WinForms under Xvfb, the registry files and the tool's static context are shared by the tests:
// they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
