using UnityEngine;
using Xunit;

public class WidgetTests : GameTest
{
	static Star MakeStar(float riseTime)
	{
		GameObject go = new GameObject("Star");
		UISprite sprite = go.AddComponent<UISprite>();
		TweenPosition rise = go.AddComponent<TweenPosition>();
		rise.to = new Vector3(0, 30, 0);
		rise.duration = riseTime;
		go.AddComponent<TweenAlpha>().enabled = false;
		go.AddComponent<TweenScale>().enabled = false;
		return go.AddComponent<Star>();
	}

	[Fact]
	public void StarRisesThenGoesThreeSecondsAfterItsTweenEnds()
	{
		Star star = MakeStar(1f);

		Engine.Run(0.5f);
		Assert.InRange(star.transform.localPosition.y, 10f, 20f);
		Engine.Run(3f);
		Assert.False(star == null);
		Assert.Equal(30f, star.transform.localPosition.y, 3);
		Engine.Run(0.7f);
		Assert.True(star == null);
	}

	[Fact]
	public void UncollectedStarFadesAndShrinksAfterSevenSeconds()
	{
		Star star = MakeStar(20f);

		Engine.Run(7f);
		Assert.False(star.GetComponent<TweenAlpha>().enabled);
		Engine.Run(1.7f);
		Assert.InRange(star.GetComponent<UISprite>().alpha, 0f, 0.05f);
		Assert.InRange(star.transform.localScale.x, 0f, 0.05f);
		Assert.False(star.GetComponent<TweenAlpha>().enabled);
	}

	[Fact]
	public void TextCounterCountsItsLabelUpToTheCount()
	{
		GameObject go = new GameObject("Count");
		UILabel label = go.AddComponent<UILabel>();
		TextCounter counter = go.AddComponent<TextCounter>();
		counter.count = 90;

		Frames(2);
		Assert.Equal("6", label.text);
		Frames(40);
		Assert.Equal("90", label.text);

		counter.count = 7;
		counter.Restart();
		Frames(3);
		Assert.Equal("3", label.text);
	}
}
