/* A stand-in for the native service engine's MediaProcessor.dll, which can't be had here: the two functions
 * the program imports (MediaController) to place its video windows. The engine stand-in shows no video, so
 * there is no window to place and both return at once. */
#include <windows.h>

__declspec(dllexport) void WINAPI MP_MoveVideoWindow(const char *terminalID, int windowType, int left, int top,
                                                     int width, int height)
{
}

__declspec(dllexport) void WINAPI MP_SetVideoWindowPos(const char *terminalID, int windowType, int bTop)
{
}
