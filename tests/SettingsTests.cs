/*
 * Drives the settings page through the shared phone fixture and checks both the stored preferences
 * and the rebuilt screen. The Phone collection shares one app and its preferences across test
 * classes, so the first test undoes its changes in a finally block.
 */
namespace Pinocchio.Tests;

[Collection("Phone")]
public class SettingsTests(PhoneFixture fixture)
{
    [Fact]
    public void SavedSettingsRebuildTheAppInPolishWithTheSoundOff()
    {
        var phone = fixture.Home();
        try
        {
            phone.Tap("Go to settings page");
            phone.Toggle("Sound on");
            phone.Slide(phone.Find("Volume"), 30);
            phone.Tap("English");
            phone.Tap("Polish");
            phone.Tap("Save");

            // Saving returns to a main page rebuilt in Polish, down to the localized logo.
            Assert.StartsWith("MainPage", phone.Screen());
            Assert.True(phone.Shows("Szybka gra"));
            Assert.Contains("image pinocchio_logo_text_pl", phone.Screen());
            Assert.False(Preferences.Get("SoundOn", true));
            // The slider value 30 is stored as the fraction 0.3.
            Assert.Equal(0.3, Preferences.Get("Volume", 0.5));
            Assert.Equal("pl", Preferences.Get("Language", "en"));

            phone.Tap("Go to settings page");
            // Only the newest sound line counts: with sound off, the click is expected to log
            // volume 0 even though the slider reads 30.
            Assert.Contains("[sound] button.wav volume 0", fixture.Output.Split('\n').Last(line => line.Contains("[sound]")));
            Assert.True(phone.Shows("Polski"));
            Assert.True(phone.Shows("Sound on off"));
            Assert.True(phone.Shows("Volume 30"));
        }
        finally
        {
            fixture.Home();
            phone.Tap("Go to settings page");
            phone.Toggle("Sound on");
            phone.Slide(phone.Find("Volume"), 50);
            // The app is still in Polish here, so the picker and save button are found by their
            // Polish labels.
            phone.Tap("Polski");
            phone.Tap("Angielski");
            phone.Tap("Zapisz");
        }
    }

    [Fact]
    public void CancelInTheLanguagePickerKeepsTheLanguage()
    {
        var phone = fixture.Home();
        phone.Tap("Go to settings page");
        phone.Tap("English");
        phone.Tap("Cancel");
        Assert.True(phone.Shows("English"));
        phone.Tap("Save");

        Assert.Equal("en", Preferences.Get("Language", "en"));
        Assert.True(phone.Shows("Fast Game"));
    }
}
