public class JNIHelloWord {
    public native void PrintMessage();
    public native int PrintMessage(int p0);
    public native Object PrintMessage(Object p0, int p1);
    public native Object PrintMessage(Object p0, long p1);
    public static native Object PrintMessageStatic();
    public static native void PrintMessageStatic(int p0);
    public static native int PrintMessageStatic(String p0);
    public static void main(String[] args) {
        JNIHelloWord hello = new JNIHelloWord();
        hello.PrintMessage();
        PrintMessageStatic(args.length);
        System.out.println(PrintMessageStatic());
        for (int i = 0; i < args.length; i++) {
            System.out.println(PrintMessageStatic(args[i]));
            System.out.println(hello.PrintMessage(args[i].length()));
            System.out.println(hello.PrintMessage(args[i], i));
            System.out.println(hello.PrintMessage(args[i], (long) i));
        }
    }
}
