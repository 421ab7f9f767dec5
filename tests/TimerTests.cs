/*
 * Checks Timer.Schedule with a 0.1 s delay: no run in four 0.02 s frames, one run on the fifth and
 * none after. The attribute runs all test classes serially because they share the static engine
 * and input.
 */
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TimerTests : LevelTest
{
    [Fact]
    public void ScheduleRunsTheTaskOnlyAfterTheDelay()
    {
        Func func = Make("Timer").AddComponent<Func>();
        int runs = 0;

        Timer.Schedule(func, 0.1f, () => runs++);
        Frames(4);
        Assert.Equal(0, runs);
        Frames(1);
        Assert.Equal(1, runs);
        Frames(1);
        Assert.Equal(1, runs);
    }
}
