using System;
using ObjectOrientedJNI;
namespace ObjectOrientedJNI_CS {
    public static class Program {
        // Usage: <Java class> [arguments of its main]
        public static int Main(string[] args) {
            JNIEnvHelper.CreateJavaVM(AppContext.BaseDirectory);
            JNIEnvHelper.RegisterNatives(typeof(JNIHelloWordJNINatives));
            return JNIEnvHelper.RunMain(args[0], args[1..]);
        }
    }
}
