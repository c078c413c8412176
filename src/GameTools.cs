using System;
using UnityEngine;

/// <summary>
/// Text and config-string helpers: the multilanguage table, the current language and the split
/// lists of the config tables.
/// </summary>
public static class GameTools
{
    /// <summary>
    /// Splits "1|2|3" on the separator into ints; null for an empty string.
    /// </summary>
    public static int[] GetIntArrayByString(string text, char separator)
    {
        if (string.IsNullOrEmpty(text))
        {
            return null;
        }
        string[] parts = text.Split(new char[] { separator }, StringSplitOptions.RemoveEmptyEntries);
        int[] result = new int[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            result[i] = int.Parse(parts[i]);
        }
        return result;
    }

    /// <summary>
    /// Splits on every character of separators, so ",|;" splits on ',', '|' and ';'. Empty
    /// entries are dropped.
    /// </summary>
    public static string[] GetStringArrayBySeparator(string text, string separators)
    {
        return text.Split(separators.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>
    /// The multilanguage table's text of that id, with {0}, {1} filled from args; empty when the
    /// table has no such row.
    /// </summary>
    public static string GetText(int id, params object[] args)
    {
        MultilanguageData data = ioo.fileDataManager.GetSystemData(44, id) as MultilanguageData;
        if (data == null)
        {
            return string.Empty;
        }
        return args.Length == 0 ? data.content : string.Format(data.content, args);
    }

    /// <summary>
    /// A row's value for a limit-break level: level 0 reads the field itself, level n the field
    /// with n appended, e.g. "power" at level 2 reads power2.
    /// </summary>
    public static object GetValueByLevel(object data, string propertyName, int level)
    {
        return ClassInstancePropertyVisitor.GetInstancePropertyValue(data, level > 0 ? propertyName + level : propertyName);
    }

    /// <summary>
    /// Puts every label of a new panel, inactive ones too, into the current language.
    /// </summary>
    public static void LanguageUILabel(GameObject root)
    {
        UILabel[] labels = root.GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < labels.Length; i++)
        {
            labels[i].text = ToLanguage(labels[i].text);
        }
    }

    /// <summary>
    /// The text in the current language. The source text is written in the default language,
    /// the only one the game ships, so it comes back as it is.
    /// </summary>
    public static string ToLanguage(string text)
    {
        return text;
    }
}
