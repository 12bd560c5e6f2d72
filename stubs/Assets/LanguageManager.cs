// Small working replacement for the localization asset's LanguageManager: it reads the game's
// language files, Localization/Language.<code>.txt beside the program, one key=value a line.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

/// <summary>
/// A plain class in this stub, unlike the asset's LanguageManager, which is a MonoBehaviour kept on
/// a game object.
/// </summary>
public class LanguageManager
{
    internal static LanguageManager instance;
    readonly Dictionary<string, string> texts = new Dictionary<string, string>();

    public string language = "";
    public List<string> AvailableLanguages = new List<string>();
    public List<CultureInfo> AvailableLanguagesCultureInfo = new List<CultureInfo>();

    public static LanguageManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LanguageManager();
                instance.ChangeLanguage("en");
            }
            return instance;
        }
    }

    static string Folder { get { return Path.Combine(System.AppContext.BaseDirectory, "Localization"); } }

    LanguageManager()
    {
        foreach (string file in Directory.GetFiles(Folder, "Language.*.txt").OrderBy(f => f))
        {
            string code = Path.GetFileNameWithoutExtension(file).Substring("Language.".Length);
            AvailableLanguages.Add(code);
            AvailableLanguagesCultureInfo.Add(new CultureInfo(code));
        }
    }

    public bool IsLanguageSupported(string code) { return AvailableLanguages.Contains(code); }

    public string GetSystemLanguage() { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName; }

    public void SetDefaultLanguage(string code) { ChangeLanguage(code); }

    public void ChangeLanguage(string code)
    {
        if (!IsLanguageSupported(code))
            return;
        texts.Clear();
        foreach (string line in File.ReadAllLines(Path.Combine(Folder, "Language." + code + ".txt")))
        {
            int split = line.IndexOf('=');
            if (split > 0)
                texts[line.Substring(0, split)] = line.Substring(split + 1);
        }
        language = code;
    }

    // Null for a key the language file lacks.
    public string GetTextValue(string key)
    {
        string text;
        return texts.TryGetValue(key, out text) ? text : null;
    }
}
