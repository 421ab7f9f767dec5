/*
 * Runs a callback after a delay as a coroutine on the given MonoBehaviour, which must stay active
 * for the callback to fire.
 */
using System.Collections;
using UnityEngine;

public class Timer
{
	public delegate void Task();
	private static MonoBehaviour behaviour;
	
	public static void Schedule(MonoBehaviour _behaviour,float delay, Task task)
	{
		behaviour = _behaviour;
		behaviour.StartCoroutine(DoTask(task, delay));
	}

	private static IEnumerator DoTask(Task task, float delay)
	{
		// A zero delay still waits one frame.
		if(delay == 0) yield return 0;
		else yield return new WaitForSeconds(delay);
		task();

	}
}
