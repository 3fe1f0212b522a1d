// Stand-in for Android starting the app: finds the activity marked [Activity(MainLauncher = true)],
// creates it and calls its OnCreate with no saved state. The game runs inside OnCreate until its
// window closes.
using System;
using System.Linq;
using System.Reflection;

namespace Android.App
{
    static class Launcher
    {
        static void Main()
        {
            var type = Assembly.GetExecutingAssembly().GetTypes()
                .Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            var activity = (Activity)Activator.CreateInstance(type);
            activity.PerformCreate(null);
        }
    }
}
