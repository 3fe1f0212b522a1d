/*
 * Runs MainGame inside an Android activity with a banner ad on top of it. OnCreate registers the
 * activity with Game, records the ad height for GameMechanics, stacks the game view and a centered
 * ad row in one FrameLayout, then starts the game loop. The resume and pause overrides pass
 * lifecycle events to the banner.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using SantaRaiser.Core;
using Microsoft.Xna.Framework;
using Android.Gms.Ads;
using Android.Widget;
using Android.Views;
using Android.Graphics;

namespace SantaRaiser.Droid
{
	/// <summary>
	/// Because the activity handles orientation and keyboard changes itself, Android does not
	/// recreate it on rotation, so OnCreate does not rerun.
	/// </summary>
	[Activity (Label = "Santa Raiser"
		, MainLauncher = true
		, Icon = "@drawable/santa_icon_512"
		, AlwaysRetainTaskState = true
		, LaunchMode = LaunchMode.SingleInstance
		, ConfigurationChanges = (ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden))]
	public class MainActivity : AndroidGameActivity
	{
		MainGame game;

		const string AD_UNIT_ID = "ca-app-pub-0000000000000000/0000000000";

		AdView adView;
		AdView _bannerad;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			Game.Activity = this;

			game = new MainGame();

			// AdSize.Banner is 50 dp tall, so AdHeight becomes 100.
			GameMechanics.AdHeight = AdSize.Banner.Height * 2;

			_bannerad = AdWrapper.ConstructStandardBanner(this, AdSize.Banner, AD_UNIT_ID);
            AdWrapper.CustomBuild(_bannerad);

            FrameLayout main = new FrameLayout(this);

            LinearLayout layout = new LinearLayout(this);
            layout.Orientation = Orientation.Horizontal;
			layout.SetGravity(GravityFlags.Top | GravityFlags.CenterHorizontal);

			_bannerad.SetBackgroundColor(Android.Graphics.Color.White);

            // The game view is added first, so the ad layout added after it draws over the game.
            main.AddView(game.Window);
            layout.AddView(_bannerad);
            main.AddView(layout);

			SetContentView(main);

            game.Run();
		}

		protected override void OnResume()
		{
			if (_bannerad != null)
			{
				_bannerad.Resume();
			}
			base.OnResume();
		}

		protected override void OnPause()
		{
			if (_bannerad != null)
			{
				_bannerad.Pause();
			}
			base.OnPause();
		}
	}
}
