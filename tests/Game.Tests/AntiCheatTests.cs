/*
 * Checks the guarded save and value types against the plain PlayerPrefs store. A GuardedPref entry
 * is kept under a derived name and reads back only with the crypto key it was written under.
 * GuardedInt and GuardedString keep their values through new keys and arithmetic, and a stored
 * form changed from outside is reported. WithStored changes a guarded struct's private field
 * through reflection, bypassing its setters.
 */
using System;
using System.Reflection;
using System.Text;
using AntiCheat.Detector;
using AntiCheat.GuardedTypes;
using AntiCheat.Hash;
using UnityEngine;
using Xunit;

public class AntiCheatTests : SceneTest
{
    [Fact]
    public void GuardedPrefReadsBackAndATamperedOneReadsAsItsDefault()
    {
        // The entry is written and read with the same name and crypto key; PlayerPrefs holds it as
        // base64 text under EncryptKey(name, key).
        GuardedPref.SetString("pBTime", "83456", "pbkey");
        Assert.Equal("83456", GuardedPref.GetString("pBTime", "pbkey", "none"));
        Assert.True(GuardedPref.ValidData("pBTime", "pbkey"));

        string stored = GuardedPref.EncryptKey("pBTime", "pbkey");
        byte[] raw = Convert.FromBase64String(PlayerPrefs.GetString(stored));
        // Flipping one bit of the first stored byte is enough: the read falls back to the default
        // and ValidData fails.
        raw[0] ^= 1;
        PlayerPrefs.SetString(stored, Convert.ToBase64String(raw));

        Assert.Equal("none", GuardedPref.GetString("pBTime", "pbkey", "none"));
        Assert.False(GuardedPref.ValidData("pBTime", "pbkey"));

        // Neither the plain value nor a short base64 text placed under the derived name passes as
        // guarded data.
        foreach (string edited in new[] { "83456", "AAA=" })
        {
            PlayerPrefs.SetString(stored, edited);
            Assert.Equal("none", GuardedPref.GetString("pBTime", "pbkey", "none"));
            Assert.False(GuardedPref.ValidData("pBTime", "pbkey"));
        }
    }

    [Fact]
    public void GuardedPrefFindsOnlyItsOwnKeysDeletesThemAndRefusesDataUnderANewDefaultKey()
    {
        Assert.False(GuardedPref.HasKey("level", "k"));
        Assert.Equal("", GuardedPref.GetString("level", "k"));
        Assert.Equal("0", GuardedPref.GetString("level", "k", "0"));
        Assert.Equal("raw", GuardedPref.GetStringRawData("level", "k", "raw"));
        Assert.False(GuardedPref.ValidData("level", "k"));

        GuardedPref.SetString("level", "30000", "k");
        Assert.True(GuardedPref.HasKey("level", "k"));
        // The entry exists only under its derived name: another crypto key finds nothing, and the
        // plain name is absent from PlayerPrefs.
        Assert.False(GuardedPref.HasKey("level", "other") || PlayerPrefs.HasKey("level"));
        string raw = GuardedPref.GetStringRawData("level", "k", "raw");
        Assert.Equal(PlayerPrefs.GetString(GuardedPref.EncryptKey("level", "k")), raw);
        Assert.DoesNotContain("30000", Encoding.UTF8.GetString(Convert.FromBase64String(raw)));

        // The derived name does not depend on the default key, so HasKey still holds, but under a
        // different default the data neither reads nor validates.
        GuardedPref.NewDefaultKey("another default");
        try
        {
            Assert.True(GuardedPref.HasKey("level", "k"));
            Assert.Equal("0", GuardedPref.GetString("level", "k", "0"));
            Assert.False(GuardedPref.ValidData("level", "k"));
        }
        finally
        {
            // This runs in finally so that a failed assertion cannot leave the other default set;
            // once this default is back, the earlier value reads again.
            GuardedPref.NewDefaultKey("<default-crypto-key>");
        }
        Assert.Equal("30000", GuardedPref.GetString("level", "k", "0"));
        GuardedPref.DeleteKey("level", "k");
        Assert.False(GuardedPref.HasKey("level", "k"));
    }

    [Fact]
    public void HashIsTheXxHash32OfTheFirstLenBytes()
    {
        Assert.Equal(0x02CC5D05u, xxHash.CalculateHash(new byte[0], 0, 0));
        Assert.Equal(0x32D153FFu, xxHash.CalculateHash(Encoding.ASCII.GetBytes("abcdef"), 3, 0));
    }

    /// <summary>
    /// Setting the field on the struct parameter would change only a copy, so it is boxed first;
    /// the reflection write then lands on the object that is returned and cast back.
    /// </summary>
    static object WithStored<T>(T guarded, object stored)
    {
        object boxed = guarded;
        typeof(T).GetField("guardedValue", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(boxed, stored);
        return boxed;
    }

    [Fact]
    public void GuardedIntKeepsItsValueAcrossKeysAndStepsAndFailsOnceItsStoredValueChanges()
    {
        GuardedInt value = 41;
        // SetNewKey re-encrypts with the value kept; after ApplyNewDefaultKey, a later change of
        // the default leaves this instance readable.
        value.SetNewKey();
        Assert.Equal(41, (int)value);
        value++;
        Assert.Equal(42, (int)value);
        GuardedInt.SetNewDefaultKey(24680);
        value.ApplyNewDefaultKey();
        GuardedInt.SetNewDefaultKey(167528);
        Assert.Equal(42, (int)value);
        value--;
        Assert.Equal(41, (int)value);
        Assert.True(value.IsValid());
        Assert.True(((GuardedInt)(-5)).IsValid());

        GuardedInt other = 41;
        other.SetNewKey();
        // Equal values under different keys have different encrypted forms, yet they compare
        // equal.
        Assert.NotEqual(other.GetEncrypted(), value.GetEncrypted());
        Assert.True(value.Equals(other));
        Assert.False(value.Equals((GuardedInt)40));

        Assert.False(((GuardedInt)WithStored(value, value.GetEncrypted() ^ 1)).IsValid());
    }

    [Fact]
    public void GuardedStringGivesItsValueBackAndReportsAChangedStoredValue()
    {
        GuardedString text = "Whites Go!";
        Assert.NotEqual("Whites Go!", text.GetEncrypted());
        GuardedString.SetNewDefaultKey("otherkey");
        text.ApplyNewDefaultKey();
        GuardedString.SetNewDefaultKey("1e8of64x");
        Assert.Equal("Whites Go!", (string)text);
        Assert.Equal("Whites Go!", text.ToString());
        Assert.True(text.Equals((GuardedString)"Whites Go!"));
        Assert.False(text.Equals((GuardedString)"Reds Go!"));
        Assert.False(CheatDetecting.CheatStatus());

        // text took the otherkey default, so the replaced field decrypts cleanly to the new text,
        // yet once it is read CheatStatus reports true.
        string changed = (GuardedString)WithStored(text, GuardedString.EncryptDecrypt("Reds Go!", "otherkey"));
        Assert.Equal("Reds Go!", changed);
        Assert.True(CheatDetecting.CheatStatus());
    }
}
