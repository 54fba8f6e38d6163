/*
 * A navigation frame that hides its navigation UI and animates the content of every navigation. It
 * either fades the content from opacity 0 to 1, or slides it from the right edge to its place,
 * over 300 ms. The mode is read at each navigation, so a change applies from the next page on.
 * FaderFrame only presets Fade.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Navigation;

namespace TellaLin.Metro.Wpf.Frames
{
    /// <summary>
    /// Slide is the enum's default, so a frame whose mode is never set slides.
    /// </summary>
    public enum AnimationMode
    {
        Slide,
        Fade
    }

    /// <summary>Frame without navigation bar that brings each new page in with its <see cref="AnimationMode"/>.</summary>
    public class AnimationFrame : Frame
    {
        public AnimationFrame()
        {
            NavigationUIVisibility = NavigationUIVisibility.Hidden;
            Navigated += OnNavigated;
        }

        public AnimationMode AnimationMode { get; set; }

        private void OnNavigated(object sender, NavigationEventArgs e)
        {
            // Content that is not a UIElement is shown without animation.
            if (!(e.Content is UIElement page))
            {
                return;
            }

            // For a frame 800 pixels wide, a slide runs X from 800 to 0. Before the first layout
            // ActualWidth is 0, so the page then stands still.
            var animation = new DoubleAnimation(AnimationMode == AnimationMode.Fade ? 0 : ActualWidth, AnimationMode == AnimationMode.Fade ? 1 : 0, TimeSpan.FromMilliseconds(300));
            if (AnimationMode == AnimationMode.Fade)
            {
                page.BeginAnimation(OpacityProperty, animation);
                return;
            }

            var transform = new TranslateTransform();
            // This replaces any RenderTransform the page already had.
            page.RenderTransform = transform;
            transform.BeginAnimation(TranslateTransform.XProperty, animation);
        }
    }

    /// <summary>Animation frame that fades each new page in.</summary>
    public class FaderFrame : AnimationFrame
    {
        public FaderFrame()
        {
            AnimationMode = AnimationMode.Fade;
        }
    }
}
