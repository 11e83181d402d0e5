// Stands in for Java's runtime types that Xamarin.Android maps (Java.Lang, Java.IO): only what the app calls.
namespace Java.Lang
{
  public class Object : IDisposable
  {
    public void Dispose() { }
  }

  public class Class : Object
  {
    public static Class FromType(Type t) => new Class();
  }
}

namespace Java.Lang.Reflect
{
  public class Method : Java.Lang.Object { }
}

namespace Java.IO
{
  public class File : Java.Lang.Object
  {
    public File(string path) => AbsolutePath = path;
    public string AbsolutePath { get; }
  }
}
