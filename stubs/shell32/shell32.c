/* Stand-in for the Windows shell's ShellExecuteA, which AppLauncher calls through DllImport
   ("shell32"; Mono finds libshell32.so beside the program). There is no Windows shell here:
   it prints the request on standard error and reports success. */
#include <stdio.h>

int ShellExecuteA(int hwnd, const char *operation, const char *file, const char *parameters,
                  const char *directory, int showCmd)
{
    fprintf(stderr, "ShellExecuteA: operation=%s file=%s parameters=%s directory=%s show=%d\n",
            operation ? operation : "(null)", file ? file : "(null)",
            parameters ? parameters : "(null)", directory ? directory : "(null)", showCmd);
    fflush(stderr);
    return 42; /* above 32: success */
}
