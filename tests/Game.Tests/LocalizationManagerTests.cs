/*
 * Checks the localization manager's lookup chain. It writes a regional and a base JSON file into
 * the resources folder and saves a lower-case regional language, then initialises from that saved
 * choice. It expects one locale change and an upper-case language, with regional strings first,
 * base strings next and the key itself when neither file has it.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class LocalizationManagerTests
{
    [Fact]
    public void MissingStringsFallBackToTheBaseLanguageThenToTheKey()
    {
        string folder = Path.Combine(Resources.Root, "Localization");
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "QQ_ZZ.json"), "{ \"HELLO\": \"regional hello\" }");
        File.WriteAllText(Path.Combine(folder, "QQ.json"), "{ \"HELLO\": \"base hello\", \"BYE\": \"base bye\" }");
        LocalizationManager localization = LocalizationManager.Instance;
        int changes = 0;
        localization.LocaleChanged += () => changes++;

        SaveManager.Instance.Save("LocalizationManager.Language", "qq_zz");
        localization.InitWithSavedLanguage();

        Assert.Equal(1, changes);
        Assert.Equal("QQ_ZZ", localization.Language);
        Assert.Equal("regional hello", localization.GetLocalizedString("HELLO"));
        Assert.Equal("base bye", localization.GetLocalizedString("BYE"));
        Assert.Equal("NO_SUCH_KEY", localization.GetLocalizedString("NO_SUCH_KEY"));
    }
}
