/*
 * Android launcher activity hosting the MAUI app, with a splash theme, portrait only, and the
 * listed configuration changes handled without recreating the activity.
 */
using Android.App;
using Android.Content.PM;

namespace Pinocchio;

[Activity(Theme = "@style/Maui.SplashTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density, ScreenOrientation = ScreenOrientation.Portrait)]
public class MainActivity : MauiAppCompatActivity
{
}
