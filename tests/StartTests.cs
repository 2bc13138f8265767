using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstStartPlaysTheOpeningAndSetsUpTheLobbyAndTheNextStartSignsIn()
    {
        string save = Play.NewSave();
        Program.Start(save);
        Assert.NotNull(Object.FindObjectOfType<OpeningTextController>());
        Assert.False(Social.localUser.authenticated);
        Play.Wait(40);
        Assert.Null(Object.FindObjectOfType<OpeningTextController>());
        Assert.True(SingletonComponent<DataController>.Instance.CheckHireHero(ConstantData.firstHeroId));
        foreach (var skill in LoadSkillData.instance.dicSkills)
            Assert.Equal(skill.Value.type == "basic", SingletonComponent<SkillDataController>.Instance.LoadSkillUnlockInfo(skill.Key));
        Assert.Equal("bgm_lobby", SoundManager.instance.bgmPlayer.clip.name);
        string screen = Play.Show();
        Assert.Contains("Gold", screen);
        Assert.Contains("Level Up", screen);
        Play.Quit();

        Program.Start(save);
        Assert.Null(Object.FindObjectOfType<OpeningTextController>());
        Assert.True(Social.localUser.authenticated);
        Assert.Equal(2, SingletonComponent<DataController>.Instance.RunApplicationCount);
    }
}
