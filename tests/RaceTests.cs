using UnityEngine;
using Xunit;

public class RaceTests : GameTest
{
    Race NewRace()
    {
        var race = Make<Race>();
        race.countdownText = Text();
        race.timerText = Text();
        race.burgersFoundText = Text();
        race.winScreen = new GameObject("win");
        return race;
    }

    [Fact]
    public void CountdownShowsThreeTwoOneGoThenTheTimerCountsUp()
    {
        var race = NewRace();
        Engine.Frame();
        Assert.Equal("3", race.countdownText.text);
        Engine.Run(1);
        Assert.Equal("2", race.countdownText.text);
        Engine.Run(1);
        Assert.Equal("1", race.countdownText.text);
        Engine.Run(1);
        Assert.Equal("Go!", race.countdownText.text);
        Engine.Run(1);
        Assert.Equal("", race.countdownText.text);
        Assert.Equal("Time: 00:00", race.timerText.text);
        Engine.Run(1.02f);
        Assert.Equal("Time: 00:01", race.timerText.text);
    }
}
