/* Stand-in for the display player programs that Utils.RestartApp starts: the build copies it
 * beside the assemblies under each player's name. It writes its name to standard error and
 * waits until it is ended. */
#include <stdio.h>
#include <unistd.h>

int main(int argc, char **argv)
{
    fprintf(stderr, "%s\n", argv[0]);
    for (;;)
        pause();
}
