using UnityEngine;
using Xunit;

public class ShowroomTests
{
    [Fact]
    public void NextShowsTheNextCarsBars()
    {
        Game.Start();
        Game.Load(Global.SCENE_SELECTCAR);
        DisplayCurrentCar showroom = Host.Components<DisplayCurrentCar>()[0];
        showroom.Next();
        Assert.Equal(26f / 50f, showroom.SpeedBar.fillAmount, 3);
    }
}
