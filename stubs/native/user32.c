/* Stand-in for the Windows window manager's user32.dll (GetActiveWindow, ShowWindowAsync):
   this machine has no such host, so it answers one fixed window handle and accepts the show
   command. */

void *GetActiveWindow(void) { return (void *)1; }

int ShowWindowAsync(void *window, int command)
{
    return window != 0;
}
