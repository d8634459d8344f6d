// Small working replacement of the third-party PlayerPrefsX script: only SetColor and GetColor,
// which keep a Color in PlayerPrefs under the key given.
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX
{
    public static void SetColor(string key, Color color)
    {
        PlayerPrefs.SetString(key, string.Join(";", new[] { color.r, color.g, color.b, color.a }.Select(f => f.ToString("R", CultureInfo.InvariantCulture))));
    }

    public static Color GetColor(string key)
    {
        float[] c = PlayerPrefs.GetString(key).Split(';').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
        return new Color(c[0], c[1], c[2], c[3]);
    }
}
