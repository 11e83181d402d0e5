// The start command: stands in for a phone's launcher. Starts the app's MainLauncher activity (or the one
// named as the first argument) in the Android stand-in and runs the commands read from standard input.
using AndroidHost;

Host.Start(typeof(valtefen.atlas.android15.phone.MainActivity).Assembly,
  Environment.GetEnvironmentVariable("ANDROID_DATA") ?? Path.Combine(AppContext.BaseDirectory, "data"), args.FirstOrDefault());
while (Console.ReadLine() is string line && line.Trim() != "quit") Host.Exec(line);
Host.Stop();
