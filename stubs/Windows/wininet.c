/* Stand-in for wininet.dll's InternetGetConnectedState (Windows only): reports a LAN connection (flag 0x02). */
int InternetGetConnectedState(int *flags, int reserved)
{
    (void)reserved;
    if (flags) *flags = 0x02;
    return 1;
}
