// Stand-in for MonoGame's Android layer (AndroidGameActivity, Game.Activity and the game view) on
// top of MonoGame's DesktopGL build. The game view is the phone's screen and touchscreen: the game
// fills the display, the left mouse button is the finger, and the window's focus resumes and pauses
// the activity. Game.Instance and TouchPanel.AddEvent are internal to MonoGame's desktop build, so
// they are reached by reflection here and nowhere else.
using System.Reflection;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Microsoft.Xna.Framework
{
    public class AndroidGameActivity : Android.App.Activity { }

    public static class AndroidGame
    {
        static AndroidGameActivity activity;

        extension(Game)
        {
            public static AndroidGameActivity Activity { get => activity; set => activity = value; }
        }
    }

    public class AndroidGameView : Android.Views.View
    {
        public AndroidGameView(GameWindow window) : base(Game.Activity)
        {
            var game = (Game)typeof(Game).GetProperty("Instance", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);

            var graphics = (GraphicsDeviceManager)game.Services.GetService(typeof(IGraphicsDeviceManager));
            graphics.PreferredBackBufferWidth = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width;
            graphics.PreferredBackBufferHeight = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height;

            TouchPanel.EnableMouseTouchPoint = true;
            game.Components.Add(new MouseTouch(game));

            game.Activated += (sender, args) => Game.Activity.PerformResume();
            game.Deactivated += (sender, args) => Game.Activity.PerformPause();
        }

        /// <summary>Passes the left mouse button into the TouchPanel as touch 0, once a frame.</summary>
        class MouseTouch : GameComponent
        {
            static readonly MethodInfo addEvent = typeof(TouchPanel).GetMethod("AddEvent", BindingFlags.Static | BindingFlags.NonPublic,
                new[] { typeof(int), typeof(TouchLocationState), typeof(Vector2), typeof(bool) });

            bool wasPressed;

            public MouseTouch(Game game) : base(game) { }

            public override void Update(GameTime gameTime)
            {
                var mouse = Mouse.GetState();
                bool pressed = mouse.LeftButton == ButtonState.Pressed;
                if (pressed || wasPressed)
                {
                    var state = !wasPressed ? TouchLocationState.Pressed : pressed ? TouchLocationState.Moved : TouchLocationState.Released;
                    addEvent.Invoke(null, new object[] { 0, state, new Vector2(mouse.X, mouse.Y), true });
                }
                wasPressed = pressed;
            }
        }
    }
}
