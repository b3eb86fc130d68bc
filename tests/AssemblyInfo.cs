using Xunit;

// The WinForms pages run on one thread at a time under Mono and Xvfb.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
