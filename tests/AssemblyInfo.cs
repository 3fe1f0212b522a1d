using Xunit;

// GameMechanics and MainGame.State are static, and the engine works on one thread.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
