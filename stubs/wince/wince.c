/* Stand-in for the Windows CE shell libraries coredll.dll and aygshell.dll that the runtime's
 * FormEdit calls through DllImport. A desktop has no start icon or SIP to hide, so GetCapture
 * answers "no window" and SHFullScreen reports success without doing anything. */
void *GetCapture(void) { return 0; }
unsigned int SHFullScreen(void *hwndRequester, unsigned int dwState) { return 1; }
