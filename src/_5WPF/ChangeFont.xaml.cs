/*
 * Shows a sample text, using the user name or a fixed fallback when that is empty. It copies the
 * sample's font family, style, stretch and weight into public fields, once at construction and
 * again on closing. Callers read the font in use when the window closed.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using QuateVik.Lib.Auth;
using QuateVik.Lib.CustomMn;

namespace QuateVik._5WPF;

public partial class ChangeFont
{
    private readonly MNConstraint sollevoConstraint = new();
    /// <summary>
    /// These four fields always hold the sample's font as of the last snapshot.
    /// </summary>
    public FontFamily CtFontFamily;
    public FontStyle CtFontStyle;
    public FontStretch CtFontStretch;
    public FontWeight CtFontWeight;

    public ChangeFont()
    {
        InitializeComponent();
        Icon = sollevoConstraint.IconWindow;
        MainWindow.Title = "FONT STYLE - VER: " + InitializeUtils.AssemVersion;
        TextSample.Text = InitializeUtils.UserName;
        // Null or empty user name falls back to "QuateVik Sample".
        if (string.IsNullOrEmpty(TextSample.Text)) TextSample.Text = "QuateVik Sample";
        CtFontFamily = TextSample.FontFamily;
        CtFontStyle = TextSample.FontStyle;
        CtFontStretch = TextSample.FontStretch;
        CtFontWeight = TextSample.FontWeight;
    }

    /// <summary>
    /// Takes the snapshot again at closing, so any font applied to TextSample while the window was
    /// open is what callers see.
    /// </summary>
    private void ChangeFont_OnClosing(object sender, CancelEventArgs e)
    {
        CtFontFamily = TextSample.FontFamily;
        CtFontStyle = TextSample.FontStyle;
        CtFontStretch = TextSample.FontStretch;
        CtFontWeight = TextSample.FontWeight;
    }
}
