using System;
using AntiCheat.GuardedTypes;
using UnityEngine;
using Xunit;

public class AntiCheatTests : SceneTest
{
    [Fact]
    public void GuardedPrefReadsBackAndATamperedOneReadsAsItsDefault()
    {
        GuardedPref.SetString("pBTime", "83456", "pbkey");
        Assert.Equal("83456", GuardedPref.GetString("pBTime", "pbkey", "none"));
        Assert.True(GuardedPref.ValidData("pBTime", "pbkey"));

        string stored = GuardedPref.EncryptKey("pBTime", "pbkey");
        byte[] raw = Convert.FromBase64String(PlayerPrefs.GetString(stored));
        raw[0] ^= 1;
        PlayerPrefs.SetString(stored, Convert.ToBase64String(raw));

        Assert.Equal("none", GuardedPref.GetString("pBTime", "pbkey", "none"));
        Assert.False(GuardedPref.ValidData("pBTime", "pbkey"));
    }
}
