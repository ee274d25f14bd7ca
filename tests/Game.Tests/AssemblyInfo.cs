using Xunit;

// The game keeps its state in statics (Master.staticMaster, Indexes, the stand-in's scene), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
