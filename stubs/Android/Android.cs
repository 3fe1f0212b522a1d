// Stand-in for the Android framework (Mono.Android): only the members that src/Droid uses. No
// Android build runs here; the launcher (Launcher.cs) does Android's part of starting the activity.
using System;

namespace Android.Content
{
    public class Context { }
}

namespace Android.Content.PM
{
    public enum LaunchMode { Multiple, SingleTop, SingleTask, SingleInstance }

    [Flags]
    public enum ConfigChanges { Keyboard = 0x10, KeyboardHidden = 0x20, Orientation = 0x80, ScreenSize = 0x400 }
}

namespace Android.OS
{
    public class Bundle { }
}

namespace Android.Graphics
{
    public struct Color
    {
        /// <summary>
        /// Gives a default Color in this stub, unlike Android, whose Color.White is opaque white.
        /// </summary>
        public static Color White => new Color();
    }
}

namespace Android.Views
{
    [Flags]
    public enum GravityFlags { Top = 0x30, CenterHorizontal = 0x01 }

    public class View
    {
        public View(Android.Content.Context context) { }

        public void SetBackgroundColor(Android.Graphics.Color color) { }

        /// <summary>The game's window becomes the view of the phone's screen.</summary>
        public static implicit operator View(Microsoft.Xna.Framework.GameWindow window) => new Microsoft.Xna.Framework.AndroidGameView(window);
    }

    public class ViewGroup : View
    {
        public ViewGroup(Android.Content.Context context) : base(context) { }

        /// <summary>
        /// Ignores the child in this stub; Android adds it to the group's children.
        /// </summary>
        public void AddView(View child) { }
    }
}

namespace Android.Widget
{
    public enum Orientation { Horizontal, Vertical }

    public class FrameLayout : Android.Views.ViewGroup
    {
        public FrameLayout(Android.Content.Context context) : base(context) { }
    }

    public class LinearLayout : Android.Views.ViewGroup
    {
        public LinearLayout(Android.Content.Context context) : base(context) { }

        public Orientation Orientation { get; set; }

        public void SetGravity(Android.Views.GravityFlags gravity) { }
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
        public bool AlwaysRetainTaskState { get; set; }
        public Android.Content.PM.LaunchMode LaunchMode { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    public class Activity : Android.Content.Context
    {
        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState) { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }

        /// <summary>
        /// Shows nothing in this stub; Android makes the view the activity's content.
        /// </summary>
        public void SetContentView(Android.Views.View view) { }

        // What Android itself calls on the activity: the launcher and the game view use these.
        internal void PerformCreate(Android.OS.Bundle savedInstanceState) => OnCreate(savedInstanceState);
        internal void PerformResume() => OnResume();
        internal void PerformPause() => OnPause();
    }
}
