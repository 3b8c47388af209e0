/*
 * Stand-in for the few Windows system calls that the setup's code reaches in the tests on Linux.
 * The test project compiles it into libshell32.dll.so and libkernel32.dll.so, where .NET looks
 * for DllImport("shell32.dll") and DllImport("kernel32.dll").
 *
 * CommandLineToArgvW: splits at blanks; double quotes group blanks into an argument and are
 * dropped. The array and its strings are one block, freed by LocalFree.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef uint16_t WCHAR;

static int is_blank(WCHAR c)
{
    return c == ' ' || c == '\t';
}

WCHAR **CommandLineToArgvW(const WCHAR *cmdLine, int *numArgs)
{
    size_t length = 0;
    while (cmdLine && cmdLine[length])
        length++;

    /* At most length / 2 + 1 arguments; each takes its characters and a terminator. */
    size_t maxArgs = length / 2 + 1;
    char *block = malloc(sizeof(WCHAR *) * (maxArgs + 1) + sizeof(WCHAR) * (length + maxArgs));
    if (!block)
        return NULL;

    WCHAR **argv = (WCHAR **)block;
    WCHAR *out = (WCHAR *)(block + sizeof(WCHAR *) * (maxArgs + 1));
    int count = 0;
    size_t i = 0;
    while (i < length)
    {
        while (i < length && is_blank(cmdLine[i]))
            i++;
        if (i == length)
            break;

        argv[count++] = out;
        int quoted = 0;
        for (; i < length && (quoted || !is_blank(cmdLine[i])); i++)
        {
            if (cmdLine[i] == '"')
                quoted = !quoted;
            else
                *out++ = cmdLine[i];
        }
        *out++ = 0;
    }
    argv[count] = NULL;
    *numArgs = count;
    return argv;
}

void *LocalFree(void *memory)
{
    free(memory);
    return NULL;
}

/* An English (United States) user. */
uint16_t GetUserDefaultUILanguage(void)
{
    return 0x0409;
}
