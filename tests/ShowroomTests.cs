/*
 * Tests the showroom (DisplayCurrentCar) and race-select (DisplayTracks) screens. Each test starts
 * the game, loads the screen, takes its first component and calls its button methods or sends
 * keys. It then checks the labels, the stat bars, the coin balance, the saved player data and
 * which scene loads. The coin checks show a starting balance of 2000, and coin changes count up or
 * down across frames instead of all at once.
 */
using System;
using GooglePlayGames;
using Unity.Custom.General;
using UnityEngine;
using Xunit;

public class ShowroomTests
{
    static DisplayCurrentCar Showroom()
    {
        Game.Load(Global.SCENE_SELECTCAR);
        return Host.Components<DisplayCurrentCar>()[0];
    }

    [Fact]
    public void APlayedCarIsUnlockedWithCoinsCountedDownAndSaved()
    {
        Game.Start();
        Global.PlayerData.CarsPlayed.Add(1);
        // Car 1 has been played but not unlocked, while cars 0, 2 and 3 are owned.
        Global.PlayerData.CarsUnlocked.AddRange(new[] { 0, 2, 3 });
        DisplayCurrentCar showroom = Showroom();
        Assert.Equal("Select Car", showroom.PriceText.text);
        showroom.Next();
        // Each stat bar fills as the car's stat divided by the largest stat of any car. For car 1,
        // the speed bar is 26 / MaxCarTopSpeed, checked to 3 decimals.
        Assert.Equal(26f / CarManager.MaxCarTopSpeed, showroom.SpeedBar.fillAmount, 3);
        Assert.Equal(4.5f / CarManager.MaxStearing, showroom.SteeringBar.fillAmount, 3);
        Assert.Equal("Unlock for $1500 Coins", showroom.PriceText.text);

        GoogleServices.Start();
        Global.isMillAddition = true;
        showroom.SelectCar();
        Global.isMillAddition = false;
        GoogleServices.End();
        // Unlocking the car records the FullHouse achievement in the Play Games progress.
        Assert.True(PlayGamesPlatform.Instance.Progress.ContainsKey(Global.Achivement_FullHouse));
        // Escape is pressed mid-countdown. After 10 frames the coins sit between the old and new
        // totals, and the showroom stays loaded.
        Host.Key(KeyCode.Escape);
        Game.Frames(10);
        Assert.InRange(Global.PlayerData.Coins, 501, 1999);
        Assert.Equal(Global.SCENE_SELECTCAR, Application.loadedLevel);
        Game.Frames(500);
        // The final balance is 2000 − 1500 = 500. Reloading the saved data shows both the balance
        // and the unlock were written.
        Assert.Equal(500, Global.PlayerData.Coins);
        Assert.Equal("Select Car", showroom.PriceText.text);
        Global.LoadPlayerData();
        Assert.Equal(500, Global.PlayerData.Coins);
        Assert.Contains(1, Global.PlayerData.CarsUnlocked);

        Host.Key(KeyCode.Escape);
        Game.Frames(1);
        // Once the countdown is done, Escape returns to the menu.
        Assert.Equal(Global.SCENE_MENU, Application.loadedLevel);
    }

    [Fact]
    public void AnUnaffordableCarShowsItsCostAndIsNotBought()
    {
        Game.Start();
        Global.PlayerData.CarsPlayed.Add(3);
        DisplayCurrentCar showroom = Showroom();
        showroom.Next();
        showroom.Next();
        showroom.Next();
        showroom.Next();
        // Four steps reach a car costing 3000, more than the 2000 held. Selecting it spends
        // nothing.
        Assert.Equal("Cost $3000 Coins", showroom.PriceText.text);
        showroom.SelectCar();
        Game.Frames(50);
        Assert.Equal(2000, Global.PlayerData.Coins);
        showroom.Prev();
        Assert.Equal(30f / CarManager.MaxCarTopSpeed, showroom.SpeedBar.fillAmount, 3);
    }

    [Fact]
    public void SelectingAnOwnedCarLoadsARaceOfItsClass()
    {
        Game.Start();
        DisplayCurrentCar showroom = Showroom();
        showroom.Next();
        showroom.Next();
        showroom.SelectCar();
        Game.Frames(1);
        // With no unlocks added, car 2 is still selectable and starts a race of its Air class.
        Assert.Equal(2, Global.PlayerData.CurrentCar);
        Assert.Equal(CarClass.Air, Global.CurrentRaceDetails.RaceClass);
        Assert.Equal(Global.CurrentRaceDetails.SceneNumber, Application.loadedLevel);
    }

    [Fact]
    public void AWatchedAdvertCountsUpTheCoins()
    {
        Game.Start();
        DisplayCurrentCar showroom = Showroom();
        showroom.OnShowAd();
        Game.Frames(10);
        // An advert adds AdWatchValue gradually, so after 10 frames the balance is strictly
        // between 2000 and the full amount.
        Assert.InRange(Global.PlayerData.Coins, 2001, 2000 + Global.AdWatchValue - 1);
        showroom.SelectCar();
        Game.Frames(2);
        Assert.Equal(2000 + Global.AdWatchValue, Global.PlayerData.Coins);

        Global.PlayerData.CarsPlayed.Add(0);
        showroom.SelectCar();
        showroom.OnShowAd();
        Game.Frames(200);
        showroom.SelectCar();
        Game.Frames(2);
        // Unlocking played car 0 costs 1500, which leaves 2000 + 2 × AdWatchValue − 1500 after two
        // adverts.
        Assert.Equal(1500 + 2 * Global.AdWatchValue, Global.PlayerData.Coins);
        Assert.Contains(0, Global.PlayerData.CarsUnlocked);
    }
}

/// <summary>
/// Drives the race-select screen: paging through tracks, the entry message for each, and where
/// SelectTrack leads.
/// </summary>
public class RaceSelectTests
{
    static DisplayTracks RaceSelect()
    {
        Game.Load(Global.SCENE_SELECTRACE);
        return Host.Components<DisplayTracks>()[0];
    }

    [Fact]
    public void ARaceOfAnOwnedClassSwitchesCarThenStarts()
    {
        Game.Start();
        Global.PlayerData.CarsUnlocked.Add(2);
        DisplayTracks raceSelect = RaceSelect();
        Assert.Equal("Harbour Sprint", raceSelect.TrackName.text);
        Assert.Equal("Start Race", raceSelect.Message.text);
        Assert.Equal(string.Format("Prize Money{0}{0}1st: 500{0}2nd: 250{0}3rd: 100", Environment.NewLine), raceSelect.PrizeDetails.text);
        Assert.Equal("5", raceSelect.RaceImage.sprite.name);
        raceSelect.NextTrack();
        raceSelect.NextTrack();
        raceSelect.NextTrack();
        Assert.Equal("Cloud Circuit", raceSelect.TrackName.text);
        // The fourth track is for the Air class, which the current car is not.
        Assert.Equal("Cannot Enter This Race" + Environment.NewLine + "Switch To Differant Car", raceSelect.Message.text);

        raceSelect.SelectTrack();
        // The first select on a race of the wrong class switches to an owned car of that class,
        // here car 2. The second select loads the race scene.
        Assert.Equal(CarClass.Air, Global.theCarManager.GetCarByID(Global.PlayerData.CurrentCar).GetComponent<Car>().Class);
        Assert.Equal("Start Race", raceSelect.Message.text);
        raceSelect.SelectTrack();
        Game.Frames(1);
        Assert.Equal(7, Application.loadedLevel);
    }

    [Fact]
    public void ALockedRaceAndEscapeLeadToTheShowroom()
    {
        Game.Start();
        DisplayTracks raceSelect = RaceSelect();
        raceSelect.NextTrack();
        raceSelect.NextTrack();
        raceSelect.PrevTrack();
        // Paging two forward, one back and one forward lands on the third track, which is locked.
        // Selecting it loads the showroom.
        raceSelect.NextTrack();
        Assert.Equal("Race Locked!" + Environment.NewLine + "Purchase More Cars To Unlock", raceSelect.Message.text);
        raceSelect.SelectTrack();
        Game.Frames(1);
        Assert.Equal(Global.SCENE_SELECTCAR, Application.loadedLevel);

        RaceSelect();
        // Escape from race select also leads to the showroom.
        Host.Key(KeyCode.Escape);
        Game.Frames(1);
        Assert.Equal(Global.SCENE_SELECTCAR, Application.loadedLevel);
    }
}
