// Stand-in for the ObjectOrientedJNI runtime library, which no registry serves: only the members that
// this project calls. It makes real JNI calls into a JVM created in this process ($JAVA_HOME/lib/server).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
namespace ObjectOrientedJNI {
    public class JObject {
        // The generated code passes references as int handles; 0 is null.
        static readonly List<IntPtr> refs = new List<IntPtr> { IntPtr.Zero };
        internal IntPtr Ref;
        public JObject() {}
        public JObject(int handle) { Ref = refs[handle]; }
        public JObject(JObject o) { Ref = o.Ref; }
        internal static int Handle(IntPtr r) {
            if (r == IntPtr.Zero) return 0;
            refs.Add(r);
            return refs.Count - 1;
        }
        internal static IntPtr Lookup(int handle) => refs[handle];
        internal static int Mark => refs.Count;
        internal static void Release(int mark) => refs.RemoveRange(mark, refs.Count - mark);
        public int NewNativeRef() => Handle(JNIEnvHelper.Call(25, Ref));
    }
    public class JClass : JObject {}
    public class JString : JObject {
        public JString(JObject o) : base(o) {}
        public JString(string s) { Ref = JNIEnvHelper.Utf8(p => JNIEnvHelper.Call(167, p[0]), s); }
        public static explicit operator string(JString s) {
            if (s.Ref == IntPtr.Zero) throw new NullReferenceException("null Java string");
            IntPtr chars = JNIEnvHelper.Call(169, s.Ref);
            try { return Marshal.PtrToStringUTF8(chars); } finally { JNIEnvHelper.Call(170, s.Ref, chars); }
        }
    }
    public static unsafe class JNIEnvHelper {
        delegate IntPtr Native(IntPtr env, IntPtr obj, IntPtr p0, IntPtr p1);
        static readonly List<Native> registered = new List<Native>();
        static IntPtr env;
        struct VMOption { public IntPtr Text, Extra; }
        struct VMArgs { public int Version, Count; public VMOption* Options; public byte IgnoreUnrecognized; }

        // Calls entry i of the JNIEnv function table (indices from jni.h). Unused trailing arguments are
        // ignored by the callee on the 64-bit ABIs here, where each takes one integer register.
        internal static IntPtr Call(int i, IntPtr a = default, IntPtr b = default, IntPtr c = default) =>
            ((delegate* unmanaged<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>)Marshal.ReadIntPtr(Marshal.ReadIntPtr(env), i * IntPtr.Size))(env, a, b, c);
        internal static IntPtr Utf8(Func<IntPtr[], IntPtr> call, params string[] s) {
            IntPtr[] p = Array.ConvertAll(s, Marshal.StringToCoTaskMemUTF8);
            try { return call(p); } finally { Array.ForEach(p, Marshal.FreeCoTaskMem); }
        }
        static IntPtr LocalClass(string name) => Utf8(p => Call(6, p[0]), name.Replace('.', '/'));
        static bool ExceptionCheck() => (byte)Call(228) != 0;

        public static JClass FindClass(string name) => new JClass { Ref = Call(21, LocalClass(name)) };
        public static void ThrowNew(string message) =>
            Utf8(p => Call(14, LocalClass("java/lang/RuntimeException"), p[0]), message);

        public static void CreateJavaVM(string classPath) {
            string home = Environment.GetEnvironmentVariable("JAVA_HOME") ?? throw new InvalidOperationException("JAVA_HOME is not set");
            var create = (delegate* unmanaged<IntPtr*, IntPtr*, VMArgs*, int>)NativeLibrary.GetExport(
                NativeLibrary.Load(Path.Combine(home, "lib/server/libjvm.so")), "JNI_CreateJavaVM");
            int result = (int)Utf8(p => {
                var option = new VMOption { Text = p[0] };
                var args = new VMArgs { Version = 0x00010008, Count = 1, Options = &option };
                IntPtr vm, e;
                int r = create(&vm, &e, &args);
                env = e;
                return r;
            }, "-Djava.class.path=" + classPath);
            if (result != 0) throw new InvalidOperationException("JNI_CreateJavaVM failed: " + result);
        }

        // Binds each public static Java_<Class>_<method>__<args> method of the type as that Java native.
        public static void RegisterNatives(Type natives) {
            foreach (MethodInfo m in natives.GetMethods(BindingFlags.Public | BindingFlags.Static).Where(m => m.Name.StartsWith("Java_"))) {
                int split = m.Name.IndexOf("__"), dot = m.Name.LastIndexOf('_', split - 1);
                string args = "(" + m.Name.Substring(split + 2).Replace("_2", ";").Replace('_', '/') + ")";
                string kinds = Regex.Replace(args, "L[^;]*;", "L");
                IntPtr clazz = LocalClass(m.Name.Substring(5, dot - 5));
                foreach (string ret in new[] { "V", "I", "Ljava/lang/Object;" }) {
                    Native native = (e, obj, p0, p1) => {
                        env = e;
                        int mark = JObject.Mark;
                        IntPtr[] raw = { obj, p0, p1 };
                        object[] values = new object[m.GetParameters().Length];
                        values[0] = 0;
                        for (int i = 1; i < values.Length; i++)
                            values[i] = i == 1 || kinds[i - 1] == 'L' ? JObject.Handle(raw[i - 1]) : kinds[i - 1] == 'J' ? (long)raw[i - 1] : (object)(int)(long)raw[i - 1];
                        object result = m.Invoke(null, values);
                        IntPtr back = ret == "V" ? IntPtr.Zero : ret == "I" ? (IntPtr)(int)result : JObject.Lookup((int)result);
                        JObject.Release(mark);
                        return back;
                    };
                    IntPtr fn = Marshal.GetFunctionPointerForDelegate(native);
                    if ((int)Utf8(p => { IntPtr* method = stackalloc IntPtr[] { p[0], p[1], fn }; return Call(215, clazz, (IntPtr)method, 1); },
                            m.Name.Substring(dot + 1, split - dot - 1), args + ret) == 0) {
                        registered.Add(native);
                        break;
                    }
                    Call(17);
                }
            }
        }

        // Runs the static main of a Java class; an uncaught Java exception is printed and gives 1.
        public static int RunMain(string className, string[] args) {
            IntPtr clazz = LocalClass(className), main = IntPtr.Zero;
            if (!ExceptionCheck()) main = Utf8(p => Call(113, clazz, p[0], p[1]), "main", "([Ljava/lang/String;)V");
            if (!ExceptionCheck()) {
                IntPtr array = Call(172, args.Length, LocalClass("java/lang/String"));
                for (int i = 0; i < args.Length; i++) Call(174, array, i, new JString(args[i]).Ref);
                Call(143, clazz, main, (IntPtr)(&array));
            }
            if (!ExceptionCheck()) return 0;
            Call(16);
            return 1;
        }
    }
}
