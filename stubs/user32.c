/* Stand-in for Windows' user32.dll (built as libuser32.so beside the exe so Mono finds it): the four calls Form1 makes, doing nothing and returning 0. */
void *GetSystemMenu(void *hWnd, int bRevert) { return 0; }
int GetMenuItemCount(void *hMenu) { return 0; }
int RemoveMenu(void *hMenu, int nPosition, int wFlags) { return 0; }
int SetWindowPos(void *hWnd, void *hWndInsertAfter, int X, int Y, int cx, int cy, int uFlags) { return 0; }
