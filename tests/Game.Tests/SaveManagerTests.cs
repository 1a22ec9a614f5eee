/*
 * Round-trips values through the save manager's file: each test saves under Test_ keys and reloads
 * with Load() before checking. The first test covers int, float, bool and string values, plus a
 * removed key and a never-saved key, both of which fall back to the default passed in. The second
 * marks a key as encrypted and expects its value to load back while its text is absent from
 * SaveManager.json.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveManagerTests
{
    [Fact]
    public void ValuesOfEachTypeSurviveTheFileAndRemovedKeysFallBackToDefaults()
    {
        SaveManager save = SaveManager.Instance;
        save.Save("Test_Int", 42);
        save.Save("Test_Float", 12.5f);
        save.Save("Test_Bool", true);
        save.Save("Test_String", "Kitchen");
        save.Save("Test_Removed", 7);
        save.Remove("Test_Removed");

        save.Load();

        Assert.Equal(42, save.Load("Test_Int", 0));
        Assert.Equal(12.5f, save.Load("Test_Float", 0f));
        Assert.True(save.Load("Test_Bool", false));
        Assert.Equal("Kitchen", save.Load("Test_String", string.Empty));
        Assert.False(save.ContainsKey("Test_Removed"));
        Assert.Equal(3, save.Load("Test_Removed", 3));
        Assert.Equal(5, save.Load("Test_NeverSaved", 5));
    }

    [Fact]
    public void EncryptedKeysLoadBackButAreNotWrittenAsPlainText()
    {
        SaveManager save = SaveManager.Instance;
        save.Save("Test_PackSecret", "PackUnlockedSecret");
        save.AddEncryptedKey("Test_PackSecret");

        save.Load();

        Assert.Equal("PackUnlockedSecret", save.Load("Test_PackSecret", string.Empty));
        string file = File.ReadAllText(Path.Combine(Application.persistentDataPath, "SaveManager.json"));
        Assert.DoesNotContain("PackUnlockedSecret", file);
    }
}
