// Stand-in for MaterialDesignThemes, which can't be had here: the shadow depth attached property
// the windows set. It only stores the value; nothing draws a shadow.
using System.Windows;

namespace MaterialDesignThemes.Wpf
{
    public enum ShadowDepth
    {
        Depth0
    }

    public static class ShadowAssist
    {
        public static readonly DependencyProperty ShadowDepthProperty = DependencyProperty.RegisterAttached(
            "ShadowDepth", typeof(ShadowDepth), typeof(ShadowAssist), new PropertyMetadata(ShadowDepth.Depth0));

        public static void SetShadowDepth(DependencyObject element, ShadowDepth value) =>
            element.SetValue(ShadowDepthProperty, value);
    }
}
