using System.ComponentModel;

namespace ObveVan.DALROTO.ObjectModel.Themes
{
    /// <summary>
    /// The keys of the brushes a theme defines, with the names the theme editor shows for them.
    /// </summary>
    public enum ThemeColorKeys
    {
        [Description("Accent")]
        ThemeAccentColor,
        [Description("Dark Background")]
        ThemeDarkBackgroundBrush,
        [Description("EQ Popup Background")]
        ThemeEQPopupBackgroundBrush,
    }
}
