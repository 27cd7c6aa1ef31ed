// Run through the start: dotnet bin/ObjectOrientedJNI_CS.dll JNIHelloWordTest
public class JNIHelloWordTest {
    static int passed, failed;

    static void test(String job, boolean ok) {
        if (ok) passed++; else { failed++; System.out.println("FAIL " + job); }
    }

    public static void main(String[] args) throws Exception {
        Process start = new ProcessBuilder("dotnet", System.getProperty("java.class.path") + "/ObjectOrientedJNI_CS.dll",
            "JNIHelloWord", "alpha", "b2").redirectError(ProcessBuilder.Redirect.INHERIT).start();
        String printed = new String(start.getInputStream().readAllBytes());
        JNIHelloWord hello = new JNIHelloWord();
        test("instance natives", printed.startsWith("CSharp-PrintMessage\n") && hello.PrintMessage(7) == 7
            && "x".equals(hello.PrintMessage("x", 1)) && "y".equals(hello.PrintMessage("y", 2L)));
        test("static natives", "CSharp-PrintMessageStatic".equals(JNIHelloWord.PrintMessageStatic()) && start.waitFor() == 0
            && printed.equals("CSharp-PrintMessage\nCSharp-PrintMessageStatic(int)\nCSharp-PrintMessageStatic\n"
                + "alpha\n110\n5\nalpha\nalpha\nb2\n110\n2\nb2\nb2\n"));
        String message = null;
        try {
            JNIHelloWord.PrintMessageStatic((String) null);
        } catch (RuntimeException e) {
            message = e.getMessage();
        }
        test("C# exception reaches Java", "Exception in Native Code".equals(message) && hello.PrintMessage(3) == 3);
        System.out.println(passed + " passed, " + failed + " failed");
        if (failed > 0) System.exit(1);
    }
}
