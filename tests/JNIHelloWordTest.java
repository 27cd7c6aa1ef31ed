import java.io.File;

// Runs in the JVM that the start creates: dotnet bin/ObjectOrientedJNI_CS.dll JNIHelloWordTest
public class JNIHelloWordTest {
    static int passed, failed;

    static void test(String job, boolean ok) {
        if (ok) passed++; else failed++;
        System.out.println((ok ? "ok   " : "FAIL ") + job);
    }

    public static void main(String[] args) throws Exception {
        File dll = new File(System.getProperty("java.class.path"), "ObjectOrientedJNI_CS.dll");
        Process start = new ProcessBuilder("dotnet", dll.getPath(), "JNIHelloWord", "alpha", "b2")
            .redirectError(ProcessBuilder.Redirect.INHERIT).start();
        String printed = new String(start.getInputStream().readAllBytes());
        JNIHelloWord hello = new JNIHelloWord();

        test("instance natives", printed.startsWith("CSharp-PrintMessage\n") && hello.PrintMessage(7) == 7
            && "x".equals(hello.PrintMessage("x", 1)) && "y".equals(hello.PrintMessage("y", 2L)));
        test("static natives", "CSharp-PrintMessageStatic".equals(JNIHelloWord.PrintMessageStatic())
            && printed.equals(String.join("\n", "CSharp-PrintMessage", "CSharp-PrintMessageStatic(int)",
                "CSharp-PrintMessageStatic", "alpha", "110", "5", "alpha", "alpha", "b2", "110", "2", "b2", "b2", ""))
            && start.waitFor() == 0);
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
