/*
 * Checks the push flow: device registration with the service at start, toasts for registration
 * errors, notifications and Latest reloads on incoming messages, and the wake lock held around the
 * push service on boot.
 */
using Android.Preferences;
using Android.Widget;
using AndroidHost;
using com.evrevio.augenatlas.logic.Model;
using valtefen.atlas.android15.phone;

public class PushTests : AppTest
{
  /// <summary>
  /// Prefix for the push broadcasts, completed with "REGISTRATION" or "RECEIVE" plus an extra.
  /// </summary>
  const string Gcm = "broadcast com.google.android.c2dm.intent.";

  [Fact]
  public void StartRegistersTheDeviceWithTheService()
  {
    Start();
    // The id saved in the default preferences must match one registration held by the service.
    var id = PreferenceManager.GetDefaultSharedPreferences(null).GetString("registration_id", null);
    var registration = Service.Registrations.Single(r => r.RegistrationId == id);
    Assert.Equal(("com.evrevio.augenatlas.android", "com.evrevio.augenatlas.android", "Android"), (registration.AppId, registration.DeviceId, registration.Platform));
  }

  [Fact]
  public void RegistrationErrorsShowTheirToasts()
  {
    Start();
    foreach (var error in new[] { "SERVICE_NOT_AVAILABLE", "ACCOUNT_MISSING", "AUTHENTICATION_FAILED", "INVALID_SENDER" })
      Do(Gcm + "REGISTRATION error=" + error);
    // Four error codes are sent, and exactly these three toast lines are expected, in this order.
    Assert.Equal(new[] { "toast: A server error occurred! Push-Service not available.", "toast: There is no Google account on the device!",
      "toast: Authenthication failed! Please check your Google-Account." }, Host.Output.Where(l => l.StartsWith("toast")));
  }

  [Fact]
  public void MessagesNotifyAndReloadLatestOnlyWithPushOn()
  {
    Start();
    // The old adapter is kept so that NotSame can prove the message reloaded Latest.
    var shown = Host.Find<ListView>("listViewLatest").Adapter;
    Do(Gcm + "RECEIVE message=Two new cases");
    Assert.Contains("notification: There are new entries! | Two new cases", Host.Output);
    Assert.NotSame(shown, Host.Find<ListView>("listViewLatest").Adapter);
    // Sending the notification's content intent must bring MainActivity to the front.
    Host.Notifications.Values.Single().ContentIntent.Send();
    Assert.IsType<MainActivity>(Host.Current);
    // Turning push off through the model's settings must suppress the notification for the next
    // message.
    var settings = LocalAtlasModel.Instance.GetSettings();
    settings.PushNotifications = false;
    LocalAtlasModel.Instance.SaveSettings(settings);
    Do(Gcm + "RECEIVE message=More");
    Assert.DoesNotContain(Host.Output, l => l.Contains("| More"));
  }

  [Fact]
  public void BootRunsThePushServiceAndReleasesTheWakeLock()
  {
    Start();
    // Output is cleared so only the wake lock lines from the boot broadcast are compared.
    Host.Output.Clear();
    Do("broadcast android.intent.action.BOOT_COMPLETED");
    Assert.Equal(new[] { "wakelock: acquired My WakeLock Tag", "wakelock: released My WakeLock Tag" }, Host.Output.Where(l => l.StartsWith("wakelock")));
  }
}
