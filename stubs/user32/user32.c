/* Stand-in for Windows' user32.dll, which Screens calls for monitor power: built as libuser32.so
 * beside the assemblies, it drives no monitor and writes one line per call to standard error. */
#include <stdint.h>
#include <stdio.h>

int SendMessage(intptr_t hWnd, int wMsg, intptr_t wParam, intptr_t lParam)
{
    fprintf(stderr, "SendMessage msg=0x%x wParam=0x%lx lParam=%ld\n", wMsg, (long)wParam, (long)lParam);
    return 0;
}

void mouse_event(int dwFlags, int dx, int dy, int dwData, uintptr_t dwExtraInfo)
{
    fprintf(stderr, "mouse_event flags=0x%x dx=%d dy=%d\n", dwFlags, dx, dy);
}
