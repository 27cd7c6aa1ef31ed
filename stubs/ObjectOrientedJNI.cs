// Stand-in for the ObjectOrientedJNI runtime library, which no registry serves: only the members that
// this project calls. It makes real JNI calls into a JVM created in this process ($JAVA_HOME/lib/server).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
namespace ObjectOrientedJNI {
    public class JObject {
        // The generated code passes references as int handles into this table; 0 is null.
        internal static readonly List<IntPtr> Refs = new List<IntPtr> { 0 };
        internal IntPtr Ref;
        public JObject() {}
        public JObject(int handle) { Ref = Refs[handle]; }
        public JObject(JObject o) { Ref = o.Ref; }
        internal static int Handle(IntPtr r) {
            Refs.Add(r);
            return Refs.Count - 1;
        }
        public int NewNativeRef() => Handle(JNIEnvHelper.Call(25, Ref));
    }
    public class JClass : JObject {}
    public class JString : JObject {
        public JString(JObject o) : base(o) {}
        public JString(string s) { Ref = JNIEnvHelper.Utf8(p => JNIEnvHelper.Call(167, p[0]), s); }
        public static explicit operator string(JString s) {
            if (s.Ref == 0) throw new NullReferenceException("null Java string");
            IntPtr chars = JNIEnvHelper.Call(169, s.Ref);
            try { return Marshal.PtrToStringUTF8(chars); } finally { JNIEnvHelper.Call(170, s.Ref, chars); }
        }
    }
    public static unsafe class JNIEnvHelper {
        delegate IntPtr Native(IntPtr env, IntPtr obj, IntPtr p0, IntPtr p1);
        static readonly List<Native> registered = new List<Native>();
        static IntPtr env;

        // Calls entry i of the JNIEnv function table (indices from jni.h). Unused trailing arguments are
        // ignored by the callee on the 64-bit ABIs here, where each takes one integer register.
        internal static IntPtr Call(int i, IntPtr a = 0, IntPtr b = 0, IntPtr c = 0) =>
            ((delegate* unmanaged<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>)((IntPtr*)*(IntPtr*)env)[i])(env, a, b, c);
        internal static IntPtr Utf8(Func<IntPtr[], IntPtr> call, params string[] s) {
            IntPtr[] p = Array.ConvertAll(s, Marshal.StringToCoTaskMemUTF8);
            try { return call(p); } finally { Array.ForEach(p, Marshal.FreeCoTaskMem); }
        }
        static IntPtr LocalClass(string name) => Utf8(p => Call(6, p[0]), name);

        public static JClass FindClass(string name) => new JClass { Ref = Call(21, LocalClass(name)) };
        public static void ThrowNew(string message) => Utf8(p => Call(14, LocalClass("java/lang/RuntimeException"), p[0]), message);

        public static void CreateJavaVM(string classPath) {
            var create = (delegate* unmanaged<IntPtr*, IntPtr*, long*, int>)NativeLibrary.GetExport(NativeLibrary.Load(
                Environment.GetEnvironmentVariable("JAVA_HOME") + "/lib/server/libjvm.so"), "JNI_CreateJavaVM");
            // JavaVMOption { optionString, extraInfo }; JavaVMInitArgs { JNI_VERSION_1_8, nOptions = 1, options, 0 }
            IntPtr* option = stackalloc IntPtr[] { Marshal.StringToCoTaskMemUTF8("-Djava.class.path=" + classPath), 0 };
            long* args = stackalloc long[] { 0x10008 | 1L << 32, (long)option, 0 };
            IntPtr vm;
            fixed (IntPtr* e = &env) create(&vm, e, args);
        }

        // Binds each public static Java_<Class>_<method>__<args> method as that Java native; the return
        // type is not in the name, so V, I and Object are tried in turn.
        public static void RegisterNatives(Type natives) {
            foreach (var m in natives.GetMethods().Where(m => m.Name.StartsWith("Java_"))) {
                int split = m.Name.IndexOf("__"), dot = m.Name.LastIndexOf('_', split - 1);
                string args = m.Name.Substring(split + 2).Replace("_2", ";").Replace('_', '/');
                string kinds = "IL" + Regex.Replace(args, "L[^;]*;", "L"); // env, this or class, arguments
                IntPtr clazz = LocalClass(m.Name.Substring(5, dot - 5));
                foreach (string ret in new[] { "V", "I", "Ljava/lang/Object;" }) {
                    Native native = (e, obj, p0, p1) => {
                        env = e;
                        int mark = JObject.Refs.Count;
                        IntPtr[] raw = { 0, obj, p0, p1 };
                        object result = m.Invoke(null, kinds.Select((k, i) =>
                            k == 'L' ? JObject.Handle(raw[i]) : k == 'J' ? (long)raw[i] : (object)(int)(long)raw[i]).ToArray());
                        IntPtr back = ret == "V" ? 0 : ret == "I" ? (int)result : JObject.Refs[(int)result];
                        JObject.Refs.RemoveRange(mark, JObject.Refs.Count - mark);
                        return back;
                    };
                    IntPtr fn = Marshal.GetFunctionPointerForDelegate(native);
                    if ((int)Utf8(p => { IntPtr* method = stackalloc IntPtr[] { p[0], p[1], fn }; return Call(215, clazz, (IntPtr)method, 1); },
                            m.Name.Substring(dot + 1, split - dot - 1), "(" + args + ")" + ret) == 0) {
                        registered.Add(native);
                        break;
                    }
                    Call(17);
                }
            }
        }

        // Runs the static main of a Java class; an uncaught Java exception is printed and gives 1.
        public static int RunMain(string className, string[] args) {
            IntPtr clazz = LocalClass(className), main = clazz == 0 ? 0 : Utf8(p => Call(113, clazz, p[0], p[1]), "main", "([Ljava/lang/String;)V");
            if (main != 0) {
                IntPtr array = Call(172, args.Length, LocalClass("java/lang/String"));
                for (int i = 0; i < args.Length; i++) Call(174, array, i, new JString(args[i]).Ref);
                Call(143, clazz, main, (IntPtr)(&array));
            }
            if ((byte)Call(228) == 0) return 0;
            Call(16);
            return 1;
        }
    }
}
