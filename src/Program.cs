/*
 * Starts a JVM on the app directory, binds the C# natives, then runs a Java class's main,
 * returning 0 or 1.
 */
using System;
using ObjectOrientedJNI;
namespace ObjectOrientedJNI_CS {
    public static class Program {
        public static int Main(string[] args) {
            JNIEnvHelper.CreateJavaVM(AppContext.BaseDirectory);
            JNIEnvHelper.RegisterNatives(typeof(JNIHelloWordJNINatives));
            // args[0] names the Java class and the rest go to its main; with no arguments, this
            // throws before Java runs.
            return JNIEnvHelper.RunMain(args[0], args[1..]);
        }
    }
}
