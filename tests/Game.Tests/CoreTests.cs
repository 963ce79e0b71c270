/*
 * Checks a timer, a search and a startup rule on the test engine. Delay fires its operation once
 * when its time is reached and then removes itself, or never fires if cancelled.
 * findChildRecursive searches nested children under its name flags and skips inactive branches. A
 * second GameContainer made by Instantiate is destroyed within a frame, and the first stays the
 * runtime instance.
 */
using UnityEngine;
using Xunit;

public class CoreTests : GameTest
{
	[Fact]
	public void DelayRunsItsOperationOnlyAfterItsTime()
	{
		int calls = 0;
		GameObject holder = new GameObject("holder");
		holder.AddComponent<Delay>().addOperation(0.5f, () => calls++);

		// 0.4 s is short of the 0.5 s delay; the next 0.2 s crosses it, so the count goes to 1 and
		// stays there.
		Engine.Run(0.4f);
		Assert.Equal(0, calls);
		Engine.Run(0.2f);
		Assert.Equal(1, calls);
		Engine.Run(1f);
		Assert.Equal(1, calls);
		Assert.Null(holder.GetComponent<Delay>());
	}

	[Fact]
	public void DelayCancelEndsWithoutTheOperation()
	{
		int calls = 0;
		Delay delay = new GameObject("holder").AddComponent<Delay>();
		delay.addOperation(0.1f, () => calls++);
		delay.Cancel();

		Engine.Run(1f);
		Assert.Equal(0, calls);
	}

	[Fact]
	public void FindChildRecursiveFindsNestedObjectsButNotInactiveOnes()
	{
		GameObject root = new GameObject("Root");
		GameObject middle = new GameObject("Middle");
		GameObject leaf = new GameObject("Leaf");
		middle.transform.parent = root.transform;
		leaf.transform.parent = middle.transform;

		Assert.Same(leaf.transform, root.transform.findChildRecursive("leaf", true));
		Assert.Null(root.transform.findChildRecursive("leaf"));
		Assert.Same(leaf.transform, root.transform.findChildRecursive("EA", false, false));

		middle.SetActive(false);
		Assert.Null(root.transform.findChildRecursive("Leaf"));
	}

	[Fact]
	public void OnlyTheFirstGameContainerIsKept()
	{
		GameContainer.runtime = null;
		GameObject first = new GameObject("Container");
		first.AddComponent<GameContainer>();
		GameObject copy = (GameObject)Object.Instantiate(first);

		Frames(1);
		Assert.Same(first.GetComponent<GameContainer>(), GameContainer.runtime);
		Assert.True(copy == null);
		Assert.False(first == null);
	}
}
