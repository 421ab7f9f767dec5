using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TimerTests
{
    [Fact]
    public void ScheduleRunsTheTaskOnlyAfterTheDelay()
    {
        GameObject host = new GameObject("Timer");
        Func func = host.AddComponent<Func>();
        int runs = 0;

        Timer.Schedule(func, 0.1f, () => runs++);
        for (int i = 0; i < 4; i++)
        {
            Engine.RunFrame();
        }
        Assert.Equal(0, runs);
        Engine.RunFrame();
        Assert.Equal(1, runs);
        Engine.RunFrame();
        Assert.Equal(1, runs);

        Object.Destroy(host);
        Engine.RunFrame();
    }
}
