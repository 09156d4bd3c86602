/* Stand-in for wininet.dll's InternetGetConnectedState (Windows only): reports a LAN connection (flag 0x02), or no
   connection when the environment variable WININET_CONNECTED is 0. */
#include <stdlib.h>
#include <string.h>

int InternetGetConnectedState(int *flags, int reserved)
{
    const char *connected = getenv("WININET_CONNECTED");
    int lan = connected == NULL || strcmp(connected, "0") != 0;
    (void)reserved;
    if (flags) *flags = lan ? 0x02 : 0;
    return lan;
}
