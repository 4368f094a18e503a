// Stand-in for the iOS player's "__Internal" native code: the Game assembly's DllImport("__Internal")
// functions resolve to the cloud plug-in stand-in (native/cloudplugin.c, built beside this assembly as
// libcloudplugin.so), whose answers (UnitySendMessage) reach the named active object's scripts on the
// next frame, as in the player. The plug-in keeps its files in PlayerPrefs' folder.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    static class NativePlugin
    {
        delegate void SendMessageFn(string obj, string method, string msg);
        delegate string DataDirFn();
        delegate void RegisterFn(IntPtr send, IntPtr dataDir);
        static readonly SendMessageFn send = UnitySendMessage;
        static readonly DataDirFn dataDir = () => Directory.CreateDirectory(Path.GetDirectoryName(PlayerPrefs.FilePath)).FullName;
        static bool mapped;
        static IntPtr lib;

#pragma warning disable CA2255 // the engine's own start-up: runs before any game script is called
        [ModuleInitializer]
        internal static void Init()
        {
            AppDomain.CurrentDomain.AssemblyLoad += (s, e) => Map(e.LoadedAssembly);
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) Map(a);
        }
#pragma warning restore CA2255

        static void Map(Assembly a)
        {
            lock (send)
            {
                if (mapped || a.GetName().Name != "Game") return;
                mapped = true;
                NativeLibrary.SetDllImportResolver(a, (name, asm, path) => name == "__Internal" ? Load() : IntPtr.Zero);
            }
        }

        static IntPtr Load()
        {
            if (lib == IntPtr.Zero)
            {
                lib = NativeLibrary.Load(Path.Combine(Path.GetDirectoryName(typeof(NativePlugin).Assembly.Location), "libcloudplugin.so"));
                Marshal.GetDelegateForFunctionPointer<RegisterFn>(NativeLibrary.GetExport(lib, "RegisterUnityEngine"))
                    (Marshal.GetFunctionPointerForDelegate(send), Marshal.GetFunctionPointerForDelegate(dataDir));
            }
            return lib;
        }

        static void UnitySendMessage(string obj, string method, string msg)
        {
            FrameLoop.Later(() => {
                GameObject go = GameObject.Find(obj);
                if (go != null) go.SendMessage(method, msg);
                else Debug.LogWarning("SendMessage: object " + obj + " not found!");
            });
        }
    }
}
