/*
 * Checks that AutoType reveals a label's text one letter per letterPause of stepped engine time
 * and then disables itself.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EngineTests
{
	public EngineTests()
	{
		Engine.Reset();
	}

	[Fact]
	public void AutoTypeTypesTheLabelOutLetterByLetterThenStops()
	{
		GameObject go = new GameObject("typed");
		UILabel label = go.AddComponent<UILabel>();
		label.text = "Hello";
		AutoType auto = go.AddComponent<AutoType>();
		auto.letterPause = 0.1f;

		Engine.Step(0f);
		Assert.Equal("H", label.text);
		// At 0.04 s the 0.1 s pause has not passed, so only "H" shows; 0.08 s more makes 0.12 s,
		// which passes it and adds "e". Ten more steps of 0.1 s are enough for the rest of
		// "Hello".
		Engine.Step(0.04f);
		Assert.Equal("H", label.text);
		Engine.Step(0.08f);
		Assert.Equal("He", label.text);
		for (int i = 0; i < 10; i++)
			Engine.Step(0.1f);
		Assert.Equal("Hello", label.text);
		Assert.False(auto.enabled);
	}
}
