/*
 * Exposes C# implementations of the native methods of the Java class JNIHelloWord. Each entry
 * point in JNIHelloWordJNINatives receives raw int handles, wraps them in JObject or JString, and
 * forwards to JNIHelloWordJNINImpl. Instance calls build a fresh implementation object around the
 * receiving Java object on every call, while static calls go straight to static methods. Object
 * results go back to Java through NewNativeRef, and any exception becomes a call to
 * JNIEnvHelper.ThrowNew.
 */
using System;
using ObjectOrientedJNI;
namespace ObjectOrientedJNI_CS {
    public class JNIHelloWord : JObject {
        /// <summary>
        /// Set once by the static constructor, before the type is first used, to the class looked
        /// up by the name "JNIHelloWord".
        /// </summary>
        public static JClass clazz = null;
        static JNIHelloWord() {
            clazz = JNIEnvHelper.FindClass("JNIHelloWord");
        }
        public JNIHelloWord() {}
        /// <summary>
        /// The proxy and implementation classes reach the base class through this constructor,
        /// passing along the received JObject.
        /// </summary>
        public JNIHelloWord(JObject o) : base(o) {}
    }
    public class JNIHelloWordJNINatives {
        /// <summary>
        /// Method names follow JNI long-name mangling: after the double underscore come the
        /// argument types, so "__I" is the int overload and "Ljava_lang_Object_2" stands for
        /// java.lang.Object. Renaming breaks binding.
        /// </summary>
        public static void Java_JNIHelloWord_PrintMessage__(int env, int obj) {
            try {
                new JNIHelloWordJNINImpl(new JObject(obj)).PrintMessage();
            } catch (Exception e) {
                // Any exception ends here. Only the fixed message goes to ThrowNew, and the
                // exception's own details are not passed on.
                JNIEnvHelper.ThrowNew("Exception in Native Code");
            }
        }
        public static int Java_JNIHelloWord_PrintMessage__I(int env, int obj, int p0) {
            try {
                return new JNIHelloWordJNINImpl(new JObject(obj)).PrintMessage(p0);
            } catch (Exception e) {
                JNIEnvHelper.ThrowNew("Exception in Native Code");
                // After reporting, the method returns 0, the same value every int-returning entry
                // point gives on failure.
                return 0;
            }
        }
        public static int Java_JNIHelloWord_PrintMessage__Ljava_lang_Object_2I(int env, int obj, int p0, int p1) {
            try {
                // NewNativeRef turns the JObject result into the int handle that goes back to
                // Java, rather than the C# wrapper itself.
                return new JNIHelloWordJNINImpl(new JObject(obj)).PrintMessage(new JObject(p0), p1).NewNativeRef();
            } catch (Exception e) {
                JNIEnvHelper.ThrowNew("Exception in Native Code");
                return 0;
            }
        }
        public static int Java_JNIHelloWord_PrintMessage__Ljava_lang_Object_2J(int env, int obj, int p0, long p1) {
            try {
                return new JNIHelloWordJNINImpl(new JObject(obj)).PrintMessage(new JObject(p0), p1).NewNativeRef();
            } catch (Exception e) {
                JNIEnvHelper.ThrowNew("Exception in Native Code");
                return 0;
            }
        }
        /// <summary>
        /// Static entry points take the class handle instead of an object handle and create no
        /// implementation instance.
        /// </summary>
        public static int Java_JNIHelloWord_PrintMessageStatic__(int env, int clazz) {
            try {
                return JNIHelloWordJNINImpl.PrintMessageStatic().NewNativeRef();
            } catch (Exception e) {
                JNIEnvHelper.ThrowNew("Exception in Native Code");
                return 0;
            }
        }
        public static void Java_JNIHelloWord_PrintMessageStatic__I(int env, int clazz, int p0) {
            try {
                JNIHelloWordJNINImpl.PrintMessageStatic(p0);
            } catch (Exception e) {
                JNIEnvHelper.ThrowNew("Exception in Native Code");
            }
        }
        public static int Java_JNIHelloWord_PrintMessageStatic__Ljava_lang_String_2(int env, int clazz, int p0) {
            try {
                // The raw handle is wrapped first as a JObject and then as a JString, which
                // selects the string overload.
                return JNIHelloWordJNINImpl.PrintMessageStatic(new JString(new JObject(p0)));
            } catch (Exception e) {
                JNIEnvHelper.ThrowNew("Exception in Native Code");
                return 0;
            }
        }
    }
    /// <summary>
    /// Declares the instance methods that the native entry points forward to, and
    /// JNIHelloWordJNINImpl supplies their bodies.
    /// </summary>
    public abstract class JNIHelloWordJNIProxy : JNIHelloWord {
        public abstract void PrintMessage();
        public abstract int PrintMessage(int p0);
        public abstract JObject PrintMessage(JObject p0, int p1);
        public abstract JObject PrintMessage(JObject p0, long p1);
        public JNIHelloWordJNIProxy(JObject o) : base(o) {}
    }
    public class JNIHelloWordJNINImpl : JNIHelloWordJNIProxy {
        public JNIHelloWordJNINImpl(JObject o) : base(o) {}
        public override void PrintMessage() {
            Console.WriteLine("CSharp-PrintMessage");
        }
        public override int PrintMessage(int p0) {
            // Echoes its argument, so a Java call to PrintMessage(5) gets 5 back.
            return p0;
        }
        public override JObject PrintMessage(JObject p0, int p1) {
            // Returns the first argument wrapped as a JString. The second argument does not affect
            // the result.
            return new JString(p0);
        }
        public override JObject PrintMessage(JObject p0, long p1) {
            return new JString(p0);
        }
        public static JObject PrintMessageStatic() {
            return new JString("CSharp-PrintMessageStatic");
        }
        public static void PrintMessageStatic(int p0) {
            Console.WriteLine("CSharp-PrintMessageStatic(int)");
        }
        public static int PrintMessageStatic(JString p0) {
            // The explicit string cast converts the Java string for printing, and the fixed 110 is
            // then returned to the Java caller.
            Console.WriteLine((string) p0);
            return 110;
        }
    }
}
